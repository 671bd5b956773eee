/*
 * Sends batches to the loader executable beside the tests, with a fresh store folder as the
 * server. Each test writes a template whose hierarchy files each document under a collection named
 * by its summary. It then enters a title and summary for every file, sends, and answers the
 * dialogs in the order they appear: an optional data report, the load question, then the result
 * message or load report. The assertions read the stored files, their .properties files and the
 * batch log.
 */
namespace DocuPagePro.Tests
{
	using System;
	using System.IO;
	using System.Text;
	using System.Windows.Forms;
	using Xunit;

	/// <summary>
	/// Sending a batch through the loader, and checking a login, against the loader's
	/// stand-in and its store folder.
	/// </summary>
	public class SendTests
	{
		/// <summary>
		/// The same executable also serves the login checks, both through the editor and directly
		/// through the library.
		/// </summary>
		private static readonly string Loader = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DsAxess.exe");

		/// <summary>
		/// A store folder holding the root collection c868 and the collection c900.
		/// </summary>
		private static string Store()
		{
			string store = Batch.Folder();
			Directory.CreateDirectory(Path.Combine(store, "c868"));
			Directory.CreateDirectory(Path.Combine(store, "c900"));
			return store;
		}

		private static TemplateFile Template(string store)
		{
			// Rename stores each file under its title, which is why a.tif arrives as Ta.tif.
			// Expiration 5 appears in the properties as a date five years ahead.
			return new TemplateFile
			{
				Server = store, Loader = Loader, Rename = true, Expiration = 5,
				Nodes = "<node><title>&lt;summary&gt;</title><nodes><node><title>&lt;FileName&gt;</title></node></nodes></node>"
			};
		}

		/// <summary>
		/// Opens the folder and enters a title and summary for each file.
		/// </summary>
		private static frmMain Entered(TemplateFile t, string dir, params string[] files)
		{
			frmMain main = Batch.Start();
			Batch.Open(main, t, Path.Combine(dir, files[0]));
			foreach (string f in files)
			{
				Batch.Choose(main, f);
				// The title is T plus the first letter of the file name, so a.tif gets Ta and
				// b.tif gets Tb.
				Batch.Field(main, "Title").Text = "T" + f.Substring(0, 1);
				Batch.Field(main, "Summary").Text = "Dept";
				Ui.Call(main, "DataEntry_Handler", Batch.Field(main, "Summary"), EventArgs.Empty);
			}
			Batch.Choose(main, files[0]);
			return main;
		}

		private static Dialogs Send(frmMain main, params Action<Form>[] answers)
		{
			// The object is returned after its using block has disposed it. Callers only read what
			// it recorded in Seen and All.
			using (Dialogs d = new Dialogs(answers))
			{
				Ui.Click(main, "cmdSend_Click");
				return d;
			}
		}

		private static string Props(string file)
		{
			return File.ReadAllText(file + ".properties");
		}

		[Fact]
		public void SendLoadsTheFilesWithTheirPropertiesUnderTheHierarchy()
		{
			string store = Store();
			TemplateFile t = Template(store);
			t.ShowReport = true;
			t.Write();
			string dir = Batch.Folder("a.tif", "b.tif", "c.tif");
			Ui.Run(() =>
			{
				frmMain main = Entered(t, dir, "a.tif", "b.tif", "c.tif");
				string report = null;
				// The first answer reads the report window's second control and closes it. Yes
				// then answers the load question (Seen[1]) and OK the result (Seen[2]).
				Dialogs d = Send(main, Dialogs.Do(f => { report = f.Controls[1].Text; f.Close(); }), Dialogs.Press("Yes"), Dialogs.Press("OK"));
				Assert.Contains("Send Data Report", report);
				Assert.Contains("Load files to Docushare?", d.Seen[1]);
				Assert.Contains("Loading completed without errors...", d.Seen[2]);
				string dept = Path.Combine(store, "c868", "Dept");
				// The expected date is built without zero padding: month 3 and day 7 give
				// year+5/3/7.
				DateTime now = DateTime.Now;
				foreach (string n in new[] {"Ta", "Tb", "Tc"})
				{
					string props = Props(Path.Combine(dept, n + ".tif"));
					Assert.Contains("title=" + n, props);
					Assert.Contains("summary=Dept", props);
					Assert.Contains("expiration_date=" + (now.Year + 5) + "/" + now.Month + "/" + now.Day, props);
				}
				// Files are loaded from a temp folder beside the batch, as the failure report
				// shows, and that folder must be gone afterwards.
				Assert.False(Directory.Exists(Path.Combine(dir, "temp")));
				// A second send finds the collection and loads new files
				Send(main, Dialogs.Do(f => f.Close()), Dialogs.Press("Yes"), Dialogs.Press("OK"));
				// Without Versions, the second send must reuse the Dept collection and add three
				// more files, giving one folder and 6 files.
				Assert.Single(Directory.GetDirectories(Path.Combine(store, "c868")));
				Assert.Equal(6, Directory.GetFiles(dept, "*.tif").Length);
				Batch.Stop(main);
			});
		}

		[Fact]
		public void WithVersionsASecondSendMakesNewVersions()
		{
			string store = Store();
			TemplateFile t = Template(store);
			// With Versions, resending the same titles keeps 2 files, and Ta.tif's properties
			// carry version=2 instead of a second copy.
			t.Versions = true;
			t.Write();
			string dir = Batch.Folder("a.tif", "b.tif");
			Ui.Run(() =>
			{
				frmMain main = Entered(t, dir, "a.tif", "b.tif");
				Send(main, Dialogs.Press("Yes"), Dialogs.Press("OK"));
				Dialogs d = Send(main, Dialogs.Press("Yes"), Dialogs.Press("OK"));
				Assert.Contains("Loading completed without errors...", d.All);
				string dept = Path.Combine(store, "c868", "Dept");
				Assert.Equal(2, Directory.GetFiles(dept, "*.tif").Length);
				Assert.Contains("version=2", Props(Path.Combine(dept, "Ta.tif")));
				Batch.Stop(main);
			});
		}

		[Fact]
		public void WithoutHierarchyAMissingCollectionLoadsToTheDefault()
		{
			string store = Store();
			TemplateFile t = Template(store);
			t.CreateHierarchy = false;
			// The Default node names collection c900. The Missing collection does not exist and
			// CreateHierarchy is false, so the file must go to c900, with a warning logged.
			t.Nodes = "<node><title>Misc (c900) &lt;Default&gt;</title></node><node><title>Missing</title><nodes><node><title>&lt;FileName&gt;</title></node></nodes></node>";
			t.Write();
			string dir = Batch.Folder("a.tif");
			Ui.Run(() =>
			{
				frmMain main = Entered(t, dir, "a.tif");
				Dialogs d = Send(main, Dialogs.Press("Yes"), Dialogs.Press("OK"));
				Assert.Contains("Loading completed without errors...", d.All);
				Assert.True(File.Exists(Path.Combine(store, "c900", "Ta.tif")));
				Assert.False(Directory.Exists(Path.Combine(store, "c868", "Missing")));
				// The log is read as UTF-16, and the warning must follow a newline.
				string log = File.ReadAllText(Directory.GetFiles(dir, "*.log")[0], Encoding.Unicode);
				Assert.Contains("\nWARNING! Could Not find Missing collection. Loading to Default collection", log);
				Batch.Stop(main);
			});
		}

		[Fact]
		public void WithTheStoreGoneTheLoadReportListsTheFailures()
		{
			string store = Store();
			TemplateFile t = Template(store).Write();
			string dir = Batch.Folder("a.tif");
			Ui.Run(() =>
			{
				frmMain main = Entered(t, dir, "a.tif");
				// Deleting the store after data entry makes every load fail. Only the load report
				// then follows the Yes answer.
				Directory.Delete(store, true);
				string report = null;
				Send(main, Dialogs.Press("Yes"), Dialogs.Do(f => { report = f.Controls[1].Text; f.Close(); }));
				Assert.Contains("Load Report", report);
				Assert.Contains("<li><b>FAILURE! Could Not load temp\\Ta.tif</b></li>", report);
				Assert.DoesNotContain("SUCCESS!", report);
				Batch.Stop(main);
			});
		}

		[Fact]
		public void CheckLoginRefusesEmptyFieldsAndAsksTheLoader()
		{
			string store = Store();
			// Only Server is set, so the first check stops at the empty loader path.
			TemplateFile t = new TemplateFile { Server = store }.Write();
			Ui.Run(() =>
			{
				frmTemplate f = new frmTemplate(t.Path);
				f.Show();
				using (Dialogs d = new Dialogs(Dialogs.Press("OK")))
				{
					Ui.Click(f, "cmdCheckLogin_Click");
					Assert.Contains("Loader Path must not be null", d.All);
				}
				Ui.Get<TextBox>(f, "txtLoaderPath").Text = Loader;
				using (Dialogs d = new Dialogs(Dialogs.Press("OK"), Dialogs.Press("OK")))
				{
					Ui.Click(f, "cmdCheckLogin_Click");
					// A server path that does not exist must turn the second check into a login
					// failure.
					Ui.Get<TextBox>(f, "txtServer").Text = Path.Combine(store, "gone");
					Ui.Click(f, "cmdCheckLogin_Click");
					Assert.Equal("MessageBox: Login successful", d.Seen[0]);
					Assert.StartsWith("MessageBox: Login failed.", d.Seen[1]);
				}
				Ui.Get<TextBox>(f, "txtPassword").Text = "";
				using (Dialogs d = new Dialogs(Dialogs.Press("OK")))
				{
					Ui.Click(f, "cmdCheckLogin_Click");
					Assert.Equal("MessageBox: Password string must not be null", d.All);
				}
				f.Dispose();
			});
			// The library's login check is also constructed directly, outside the window, and must
			// not report a validated login for these arguments.
			Assert.False(new DocuShareLib.ValidateLogin(store, "", "", "user", "secret", Loader, 1).dsp_bLoginValidated);
		}
	}
}
