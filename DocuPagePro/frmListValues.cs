/*
 * Collects list values in a multiline box and, once the dialog has closed, hands them back through
 * pGetListValues as one pipe-joined string; no accept button is set, so Enter adds a line instead
 * of closing the form.
 */
namespace DocuPagePro
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Enters the values of a List property, one a line.
	/// </summary>
	public class frmListValues : System.Windows.Forms.Form
	{
		#region Private Members
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtValues;
		private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.Button cmdCancel;
		#endregion

		#region Constructor
		public frmListValues()
		{
			InitializeComponent();
		}
		#endregion

		#region Properties
		/// <summary>
		/// The values joined with "|", as frmMain's InitializeTemplate splits them; "" after Cancel.
		/// </summary>
		public string pGetListValues
		{
			get
			{
				if (this.DialogResult != System.Windows.Forms.DialogResult.OK)
				{
					return "";
				}
				// Blank lines are dropped and the others are not trimmed: "Red\r\n\r\nBlue" gives
				// "Red|Blue".
				return String.Join("|", this.txtValues.Text.Split(new string[] {"\r\n", "\n"}, StringSplitOptions.RemoveEmptyEntries));
			}
		}
		#endregion

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.txtValues = new System.Windows.Forms.TextBox();
			this.cmdOK = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(272, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "List values, one a line:";
			// 
			// txtValues
			// 
			this.txtValues.AcceptsReturn = true;
			this.txtValues.Location = new System.Drawing.Point(8, 28);
			this.txtValues.Multiline = true;
			this.txtValues.Name = "txtValues";
			this.txtValues.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtValues.Size = new System.Drawing.Size(272, 160);
			this.txtValues.TabIndex = 1;
			// 
			// cmdOK
			// 
			this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.cmdOK.Location = new System.Drawing.Point(112, 196);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size(80, 24);
			this.cmdOK.TabIndex = 2;
			this.cmdOK.Text = "OK";
			// 
			// cmdCancel
			// 
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.Location = new System.Drawing.Point(200, 196);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size(80, 24);
			this.cmdCancel.TabIndex = 3;
			this.cmdCancel.Text = "Cancel";
			// 
			// frmListValues
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size(288, 228);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.cmdCancel,
																		  this.cmdOK,
																		  this.txtValues,
																		  this.label1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmListValues";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "List Values";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
