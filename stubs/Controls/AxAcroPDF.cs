// STAND-IN: the Adobe PDF reader ActiveX control (AxAcroPDFLib.AxAcroPDF), which can't be had here.
// A PDF renderer is not rebuilt: this plain control shows the path of the PDF it was given.
namespace AxAcroPDFLib
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Stand-in for the PDF viewer control.
	/// </summary>
	public class AxAcroPDF : System.Windows.Forms.Control
	{
		private string pdfFile = "";

		public AxAcroPDF()
		{
			this.BackColor = System.Drawing.SystemColors.Window;
		}

		/// <summary>
		/// The PDF shown.
		/// </summary>
		public string src
		{
			get { return this.pdfFile; }
			set
			{
				this.pdfFile = value;
				this.Text = "PDF: " + value;
				this.Invalidate();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			TextRenderer.DrawText(e.Graphics, this.Text, this.Font, new Rectangle(10, 30, this.Width - 20, this.Height - 40), this.ForeColor, TextFormatFlags.WordBreak);
		}
	}
}
