/*
 * Modal dialog for a collection's title and handle, reached only through the static Show: it
 * pre-fills both boxes from the caller's values, shows the form, writes the trimmed text back
 * through the ref parameters on OK and then disposes the form.
 */
namespace DocuPagePro
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Asks a collection's title and handle (like c868), for the Root and Default nodes of the
	/// hierarchy tree.
	/// </summary>
	public class CollectionFrm : System.Windows.Forms.Form
	{
		#region Private Members
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtTitle;
		private System.Windows.Forms.TextBox txtHandle;
		private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.Button cmdCancel;
		#endregion

		#region Constructor
		/// <summary>
		/// Private, so every instance is created and disposed inside Show.
		/// </summary>
		private CollectionFrm()
		{
			InitializeComponent();
		}
		#endregion

		/// <summary>
		/// Shows the dialog starting from the values passed. Cancel gives both back empty.
		/// </summary>
		public static void Show(ref string title, ref string handle)
		{
			CollectionFrm fr = new CollectionFrm();
			fr.txtTitle.Text = title;
			fr.txtHandle.Text = handle;
			// Cancel, Escape and the close box all give a result other than OK, so both values
			// come back empty and a caller can test for "" to see a cancel.
			if (fr.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				title = fr.txtTitle.Text.Trim();
				handle = fr.txtHandle.Text.Trim();
			}
			else
			{
				title = "";
				handle = "";
			}
			fr.Dispose();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.txtTitle = new System.Windows.Forms.TextBox();
			this.txtHandle = new System.Windows.Forms.TextBox();
			this.cmdOK = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(100, 20);
			this.label1.TabIndex = 0;
			this.label1.Text = "Collection Title:";
			// 
			// txtTitle
			// 
			this.txtTitle.Location = new System.Drawing.Point(112, 8);
			this.txtTitle.Name = "txtTitle";
			this.txtTitle.Size = new System.Drawing.Size(200, 20);
			this.txtTitle.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 40);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(100, 20);
			this.label2.TabIndex = 2;
			this.label2.Text = "Handle (cXXX):";
			// 
			// txtHandle
			// 
			this.txtHandle.Location = new System.Drawing.Point(112, 36);
			this.txtHandle.Name = "txtHandle";
			this.txtHandle.Size = new System.Drawing.Size(200, 20);
			this.txtHandle.TabIndex = 3;
			// 
			// cmdOK
			// 
			this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.cmdOK.Location = new System.Drawing.Point(144, 68);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size(80, 24);
			this.cmdOK.TabIndex = 4;
			this.cmdOK.Text = "OK";
			// 
			// cmdCancel
			// 
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.Location = new System.Drawing.Point(232, 68);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size(80, 24);
			this.cmdCancel.TabIndex = 5;
			this.cmdCancel.Text = "Cancel";
			// 
			// CollectionFrm
			// 
			this.AcceptButton = this.cmdOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size(322, 100);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.cmdCancel,
																		  this.cmdOK,
																		  this.txtHandle,
																		  this.label2,
																		  this.txtTitle,
																		  this.label1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CollectionFrm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Collection";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
