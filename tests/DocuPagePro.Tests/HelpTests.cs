/*
 * Checks Help > Contents twice. With the help PDF copied beside the program, no dialog may appear
 * and a viewer process must start. After the file is deleted, a message must name the missing
 * file.
 */
namespace DocuPagePro.Tests
{
	using System;
	using System.Diagnostics;
	using System.IO;
	using System.Threading;
	using System.Windows.Forms;
	using Xunit;

	/// <summary>
	/// Help > Contents opens the help document beside the program.
	/// </summary>
	public class HelpTests
	{
		private static bool IsViewer(Process p)
		{
			// Reading ProcessName throws InvalidOperationException for a process that exited after
			// it was listed, so such a process counts as not a viewer.
			try
			{
				return p.ProcessName.StartsWith("mupdf");
			}
			catch (InvalidOperationException)
			{
				return false;
			}
		}

		[Fact]
		public void ContentsOpensTheHelpDocumentOrSaysItIsMissing()
		{
			string help = Path.Combine(Application.StartupPath, "DocuPagePro.pdf");
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DocuPagePro.pdf"), help, true);
			frmMain main = null;
			Ui.Run(() =>
			{
				main = Batch.Start();
				using (Dialogs d = new Dialogs())
				{
					Ui.Click(main, "menuItem4_Click");
					Assert.Empty(d.Seen);
				}
			});
			Process viewer = null;
			// Polls up to 100 times at 100 ms each, about ten seconds, before giving up.
			for (int i = 0; i < 100 && viewer == null; i++)
			{
				Thread.Sleep(100);
				viewer = Array.Find(Process.GetProcesses(), IsViewer);
			}
			Assert.NotNull(viewer);
			viewer.Kill();
			File.Delete(help);
			Ui.Run(() =>
			{
				using (Dialogs d = new Dialogs(Dialogs.Press("OK")))
				{
					Ui.Click(main, "menuItem4_Click");
					Assert.Contains("DocuPagePro.pdf does not exist", d.All);
				}
				Batch.Stop(main);
			});
		}
	}
}
