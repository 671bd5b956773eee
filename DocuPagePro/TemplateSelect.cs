/*
 * Fills a sorted list with the startup folder's .xml file names at construction. OK or a
 * double-click stores the selected name and closes the dialog with OK, and the caller then reads
 * the name through pTemplate.
 */
namespace DocuPagePro
{
	using System;
	using System.Drawing;
	using System.IO;
	using System.Windows.Forms;

	/// <summary>
	/// Lists the templates, the *.xml files in the program's folder, to pick one.
	/// </summary>
	public class TemplateSelect : System.Windows.Forms.Form
	{
		#region Private Members
		private System.Windows.Forms.ListBox lstTemplates;
		private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.Button cmdCancel;
		private string strTemplate = "";
		#endregion

		#region Constructor
		public TemplateSelect()
		{
			InitializeComponent();
			// Only files directly in the startup folder are listed, not those in subfolders.
			foreach (string f in Directory.GetFiles(Application.StartupPath, "*.xml"))
			{
				this.lstTemplates.Items.Add(Path.GetFileNameWithoutExtension(f));
			}
		}
		#endregion

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lstTemplates = new System.Windows.Forms.ListBox();
			this.cmdOK = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lstTemplates
			// 
			this.lstTemplates.Location = new System.Drawing.Point(8, 8);
			this.lstTemplates.Name = "lstTemplates";
			this.lstTemplates.Size = new System.Drawing.Size(276, 173);
			this.lstTemplates.Sorted = true;
			this.lstTemplates.TabIndex = 0;
			this.lstTemplates.DoubleClick += new System.EventHandler(this.cmdOK_Click);
			// 
			// cmdOK
			// 
			this.cmdOK.Location = new System.Drawing.Point(116, 192);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size(80, 24);
			this.cmdOK.TabIndex = 1;
			this.cmdOK.Text = "OK";
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// cmdCancel
			// 
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.Location = new System.Drawing.Point(204, 192);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size(80, 24);
			this.cmdCancel.TabIndex = 2;
			this.cmdCancel.Text = "Cancel";
			// 
			// TemplateSelect
			// 
			this.AcceptButton = this.cmdOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size(292, 224);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.cmdCancel,
																		  this.cmdOK,
																		  this.lstTemplates});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TemplateSelect";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
		#endregion

		#region Events
		/// <summary>
		/// cmdOK has no DialogResult of its own, so with nothing selected the click returns and the
		/// dialog stays open; setting DialogResult after storing the name is what closes it.
		/// </summary>
		private void cmdOK_Click(object sender, System.EventArgs e)
		{
			if (this.lstTemplates.SelectedIndex == -1)
			{
				return;
			}
			this.strTemplate = this.lstTemplates.SelectedItem.ToString();
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
		}
		#endregion

		#region Properties
		/// <summary>
		/// The dialog's caption.
		/// </summary>
		public string pTitle
		{
			set
			{
				this.Text = value;
			}
		}

		/// <summary>
		/// The chosen template's name without .xml; "" on Cancel.
		/// </summary>
		public string pTemplate
		{
			get
			{
				return this.strTemplate;
			}
		}
		#endregion
	}
}
