/*
 * Displays a report file's whole text in a read-only, non-wrapping text box that grows with the
 * window, with the file path as caption and Close as accept button.
 */
namespace DocuPagePro
{
	using System;
	using System.Drawing;
	using System.IO;
	using System.Windows.Forms;

	/// <summary>
	/// Shows a report file (proof, send and load reports). The browser control renders nothing
	/// under Mono, so the file's text is shown, read-only and scrollable.
	/// </summary>
	public class HTMLBrowser : System.Windows.Forms.Form
	{
		#region Private Members
		private System.Windows.Forms.TextBox txtReport;
		private System.Windows.Forms.Button cmdClose;
		#endregion

		#region Constructor
		public HTMLBrowser(string file)
		{
			InitializeComponent();
			this.Text = file;
			// Bare LF and CRLF both end up as CRLF; the first Replace keeps an existing CRLF from
			// turning into CR CR LF.
			this.txtReport.Text = File.ReadAllText(file).Replace("\r\n", "\n").Replace("\n", "\r\n");
			this.txtReport.Select(0, 0);
		}
		#endregion

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.txtReport = new System.Windows.Forms.TextBox();
			this.cmdClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// txtReport
			// 
			this.txtReport.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtReport.Location = new System.Drawing.Point(8, 8);
			this.txtReport.Multiline = true;
			this.txtReport.Name = "txtReport";
			this.txtReport.ReadOnly = true;
			this.txtReport.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.txtReport.Size = new System.Drawing.Size(676, 420);
			this.txtReport.TabIndex = 0;
			this.txtReport.WordWrap = false;
			// 
			// cmdClose
			// 
			this.cmdClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdClose.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.cmdClose.Location = new System.Drawing.Point(604, 436);
			this.cmdClose.Name = "cmdClose";
			this.cmdClose.Size = new System.Drawing.Size(80, 24);
			this.cmdClose.TabIndex = 1;
			this.cmdClose.Text = "Close";
			// 
			// HTMLBrowser
			// 
			this.AcceptButton = this.cmdClose;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(692, 468);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.cmdClose,
																		  this.txtReport});
			this.Name = "HTMLBrowser";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
		#endregion
	}
}
