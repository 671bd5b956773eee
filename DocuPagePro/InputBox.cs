/*
 * Modal prompt with one input control: the text overload uses the text box, and the property
 * overload hides it and shows a drop-down list of the given names instead. Both hand the control
 * in use to Ask, which shows the dialog, reads that control's Text on OK and disposes the form.
 */
namespace DocuPagePro
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Asks for a text, or for one of the template's properties. Cancel gives "" back.
	/// </summary>
	public class InputBox : System.Windows.Forms.Form
	{
		#region Private Members
		private System.Windows.Forms.Label lblPrompt;
		private System.Windows.Forms.TextBox txtValue;
		private System.Windows.Forms.ComboBox cmbValue;
		private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.Button cmdCancel;
		#endregion

		#region Constructor
		private InputBox()
		{
			InitializeComponent();
		}
		#endregion

		/// <summary>
		/// Asks for a text; the two strings are shown as caption and prompt.
		/// </summary>
		public static void Show(string caption, string prompt, ref string value)
		{
			InputBox fr = new InputBox();
			fr.Text = caption;
			fr.lblPrompt.Text = prompt;
			fr.txtValue.Text = value;
			value = fr.Ask(fr.txtValue);
		}

		/// <summary>
		/// The user picks one of the properties.
		/// </summary>
		public static void Show(string[] properties, string prompt, ref string value)
		{
			InputBox fr = new InputBox();
			fr.Text = "Select Property";
			fr.lblPrompt.Text = prompt;
			fr.cmbValue.Items.AddRange(properties);
			// IndexOf gives -1 when the current value is not listed, which leaves nothing
			// selected; with DropDownList the user can only pick a listed name.
			fr.cmbValue.SelectedIndex = fr.cmbValue.Items.IndexOf(value);
			fr.txtValue.Visible = false;
			fr.cmbValue.Visible = true;
			value = fr.Ask(fr.cmbValue);
		}

		/// <summary>
		/// Returns "" unless the dialog ends with OK, and disposes the form itself, so an instance
		/// serves exactly one call.
		/// </summary>
		private string Ask(System.Windows.Forms.Control input)
		{
			string ret = "";
			if (this.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				ret = input.Text;
			}
			this.Dispose();
			return ret;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblPrompt = new System.Windows.Forms.Label();
			this.txtValue = new System.Windows.Forms.TextBox();
			this.cmbValue = new System.Windows.Forms.ComboBox();
			this.cmdOK = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblPrompt
			// 
			this.lblPrompt.Location = new System.Drawing.Point(8, 8);
			this.lblPrompt.Name = "lblPrompt";
			this.lblPrompt.Size = new System.Drawing.Size(360, 44);
			this.lblPrompt.TabIndex = 0;
			// 
			// txtValue
			// 
			this.txtValue.Location = new System.Drawing.Point(8, 56);
			this.txtValue.Name = "txtValue";
			this.txtValue.Size = new System.Drawing.Size(360, 20);
			this.txtValue.TabIndex = 1;
			// 
			// cmbValue
			// 
			this.cmbValue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbValue.Location = new System.Drawing.Point(8, 56);
			this.cmbValue.Name = "cmbValue";
			this.cmbValue.Size = new System.Drawing.Size(360, 21);
			this.cmbValue.TabIndex = 2;
			this.cmbValue.Visible = false;
			// 
			// cmdOK
			// 
			this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.cmdOK.Location = new System.Drawing.Point(200, 88);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size(80, 24);
			this.cmdOK.TabIndex = 3;
			this.cmdOK.Text = "OK";
			// 
			// cmdCancel
			// 
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.Location = new System.Drawing.Point(288, 88);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size(80, 24);
			this.cmdCancel.TabIndex = 4;
			this.cmdCancel.Text = "Cancel";
			// 
			// InputBox
			// 
			this.AcceptButton = this.cmdOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size(376, 120);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.cmdCancel,
																		  this.cmdOK,
																		  this.cmbValue,
																		  this.txtValue,
																		  this.lblPrompt});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "InputBox";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
		#endregion
	}
}
