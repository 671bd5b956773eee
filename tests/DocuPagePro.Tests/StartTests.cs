/*
 * Turns off parallel test runs for the whole assembly, so the tests drive the forms one after
 * another. The tests start the main window and check its zoom, viewer and connection. They also
 * check that Template > Edit opens the chosen template in the editor, that Close clears the
 * window, and that About names the program and version.
 */
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace DocuPagePro.Tests
{
	using System;
	using System.Data;
	using System.Windows.Forms;
	using Xunit;

	/// <summary>
	/// The window and its Template and Help menus.
	/// </summary>
	public class StartTests
	{
		[Fact]
		public void StartOpensWindowAtBestFitWithDatabaseConnected()
		{
			Ui.Run(() =>
			{
				frmMain main = Batch.Start();
				Assert.Equal("Best Fit", Ui.Get<ComboBox>(main, "cmbZoom").Text);
				Assert.Equal(10, Ui.Get<AxSCRIBBLELib.AxImageViewer>(main, "axImageViewer1").View);
				Assert.Equal(ConnectionState.Open, Ui.Get<System.Data.Odbc.OdbcConnection>(main, "con").State);
				Batch.Stop(main);
			});
		}

		[Fact]
		public void EditOpensTheEditorOnTheChosenTemplate()
		{
			TemplateFile t = new TemplateFile { Server = "/srv/store" }.Write();
			Ui.Run(() =>
			{
				frmMain main = Batch.Start();
				string server = null;
				// Answers in order: pick the template in the chooser, then read pServer inside the
				// editor and take its menuItem8_Click close item, then press Yes on the prompt
				// that follows.
				using (Dialogs d = new Dialogs(Dialogs.Pick(t.Name), Dialogs.Do(f => { server = ((frmTemplate) f).pServer; Ui.Click(f, "menuItem8_Click"); }), Dialogs.Press("Yes")))
				{
					Ui.Click(main, "menuItem7_Click");
					Assert.Contains("Select Template to Edit", d.Seen[0]);
				}
				// The server written to the template must reach the editor opened from the
				// chooser.
				Assert.Equal("/srv/store", server);
				Batch.Stop(main);
			});
		}

		[Fact]
		public void CloseClearsTheWindow()
		{
			TemplateFile t = new TemplateFile().Write();
			string dir = Batch.Folder("a.tif");
			Ui.Run(() =>
			{
				frmMain main = Batch.Start();
				Batch.Open(main, t, dir + "/a.tif");
				Assert.Equal(1, Ui.Get<CheckedListBox>(main, "listFiles").Items.Count);
				// After menuItem14_Click, the file list, template name and property panel must all
				// be empty.
				Ui.Click(main, "menuItem14_Click");
				Assert.Equal(0, Ui.Get<CheckedListBox>(main, "listFiles").Items.Count);
				Assert.Equal("", Ui.Get<TextBox>(main, "txtTemplateName").Text);
				Assert.Equal(0, Ui.Get<Panel>(main, "pnlProps").Controls.Count);
				Batch.Stop(main);
			});
		}

		[Fact]
		public void AboutShowsNameAndVersion()
		{
			Ui.Run(() =>
			{
				frmMain main = Batch.Start();
				using (Dialogs d = new Dialogs(Dialogs.Press("OK")))
				{
					Ui.Click(main, "menuItem6_Click");
					Assert.Contains("DocuPagePro | Version ", d.All);
				}
				Batch.Stop(main);
			});
		}
	}
}
