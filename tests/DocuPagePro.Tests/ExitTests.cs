/*
 * Makes the Exit test run after every other test collection, since the Exit menu closes every
 * window. ExitLast sorts collections so that a collection whose display name ends in .ExitTests
 * comes last. The one test stores a Title value, takes the Exit menu, and then checks three
 * things: the connection is closed, the window is gone, and the value reached the database.
 */
[assembly: Xunit.TestCollectionOrderer("DocuPagePro.Tests.ExitLast", "DocuPagePro.Tests")]

namespace DocuPagePro.Tests
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.IO;
	using System.Linq;
	using System.Windows.Forms;
	using Xunit;
	using Xunit.Abstractions;

	/// <summary>
	/// Template > Exit. Exit ends the UI thread's message loop and closes every window, so it runs last.
	/// </summary>
	public class ExitTests
	{
		[Fact]
		public void ExitSavesTheValuesAndEnds()
		{
			TemplateFile t = new TemplateFile().Write();
			string dir = Batch.Folder("a.tif");
			Ui.Run(() =>
			{
				frmMain main = Batch.Start();
				Batch.Open(main, t, Path.Combine(dir, "a.tif"));
				Batch.Choose(main, "a.tif");
				Batch.Field(main, "Title").Text = "Saved on exit";
				Ui.Click(main, "menuItem16_Click");
				Assert.Equal(ConnectionState.Closed, Ui.Get<System.Data.Odbc.OdbcConnection>(main, "con").State);
				Assert.True(main.IsDisposed || !main.Visible);
				// A new connection is built from the form's connection string because the form's
				// own connection is now closed.
				using (System.Data.Odbc.OdbcConnection con = new System.Data.Odbc.OdbcConnection(Ui.Get<System.Data.Odbc.OdbcConnection>(main, "con").ConnectionString))
				using (System.Data.Odbc.OdbcCommand c = new System.Data.Odbc.OdbcCommand("select Property_Value from [File Property Data] where Property_Label='Title'", con))
				{
					con.Open();
					Assert.Equal("Saved on exit", c.ExecuteScalar());
				}
			});
		}
	}

	/// <summary>
	/// Runs the tests of ExitTests after all others.
	/// </summary>
	public class ExitLast : ITestCollectionOrderer
	{
		public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> collections)
		{
			// Others get key 0 and ExitTests gets key 1, and OrderBy is a stable sort, so
			// [ExitTests, HelpTests, SendTests] becomes [HelpTests, SendTests, ExitTests].
			return collections.OrderBy(c => c.DisplayName.EndsWith(".ExitTests") ? 1 : 0);
		}
	}
}
