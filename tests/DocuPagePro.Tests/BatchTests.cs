/*
 * xUnit tests that drive frmMain through helpers: Batch makes temporary folders of files, opens a
 * batch with a TemplateFile, chooses files and reads fields and database values; Ui reaches
 * private controls and handlers by name; Dialogs supplies answers to the dialogs that open, in
 * order, and gathers their text in All. Each test starts the form inside Ui.Run, opens a batch,
 * acts on controls, asserts on control state and SQL results, and stops the form.
 */
namespace DocuPagePro.Tests
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.IO;
	using System.Linq;
	using System.Windows.Forms;
	using Xunit;

	/// <summary>
	/// A batch folder opened with a template, browsed, viewed, entered, checked, cleared and proofed.
	/// </summary>
	public class BatchTests
	{
		/// <summary>
		/// The last of the eight fields holds the list values "Red|Blue" here, and an expression in
		/// the tests further down.
		/// </summary>
		private static TemplateFile WithList()
		{
			TemplateFile t = new TemplateFile();
			t.Properties.Add(new[] {"category", "Category", "List", "False", "True", "True", "False", "Red|Blue"});
			return t.Write();
		}

		[Fact]
		public void OpenListsTheFolderChecksItAndBuildsThePanel()
		{
			TemplateFile t = WithList();
			string dir = Batch.Folder("a.tif", "b.tif", "c.tif", "x.pdf");
			string before = Batch.Folder("z.tif");
			Ui.Run(() =>
			{
				frmMain main = Batch.Start();
				// A template without Category open before: the new batch's empty values are this template's.
				Batch.Open(main, new TemplateFile().Write(), Path.Combine(before, "z.tif"));
				Batch.Open(main, t, Path.Combine(dir, "b.tif"));
				// One Category row per listed file, even though the batch opened before used a
				// template without Category.
				Assert.Equal(3L, Convert.ToInt64(Batch.Scalar(main, "select count(*) from [File Property Data] where Property_Label='Category'")));
				CheckedListBox list = Ui.Get<CheckedListBox>(main, "listFiles");
				Assert.Equal(new[] {"a.tif", "b.tif", "c.tif"}, new[] {"a.tif", "b.tif", "c.tif"}.Where(n => list.Items.Contains(n)));
				// Three, not four: x.pdf is in the folder but is not listed, because the default
				// template's extension is not PDF (APdfShowsInThePdfControl sets Ext to PDF to
				// show PDFs).
				Assert.Equal(3, list.Items.Count);
				Assert.Equal(3, list.CheckedItems.Count);
				Assert.Equal(dir, Ui.Get<Label>(main, "lblDirectory").Text);
				Assert.Equal(3L, Convert.ToInt64(Batch.Scalar(main, "select count(*) from [Batch Data] where Batch_Folder=?", dir)));
				// One mapped row per template property: the default template's three plus
				// Category.
				Assert.Equal(4L, Convert.ToInt64(Batch.Scalar(main, "select count(*) from [Mapped Fields]")));
				Panel p = Ui.Get<Panel>(main, "pnlProps");
				Assert.Equal(6, p.Controls.Count);
				Assert.Equal("Title", p.Controls[0].Text);
				// Title, which the proof tests treat as required, has a red label; the third
				// control's label does not.
				Assert.Equal(Color.Red, p.Controls[0].ForeColor);
				Assert.NotEqual(Color.Red, p.Controls[2].ForeColor);
				ComboBox category = (ComboBox) Batch.Field(main, "Category");
				Assert.Equal(new object[] {"Red", "Blue"}, category.Items.Cast<object>().ToArray());
				Batch.Stop(main);
			});
		}

		[Fact]
		public void ChoosingAFileShowsItsPagesOrSaysItIsInvalid()
		{
			TemplateFile t = new TemplateFile().Write();
			string dir = Batch.Folder("a.tif", "multi.tif", "bad.tif");
			Ui.Run(() =>
			{
				frmMain main = Batch.Start();
				Batch.Open(main, t, Path.Combine(dir, "a.tif"));
				CheckedListBox list = Ui.Get<CheckedListBox>(main, "listFiles");
				AxSCRIBBLELib.AxImageViewer viewer = Ui.Get<AxSCRIBBLELib.AxImageViewer>(main, "axImageViewer1");
				Batch.Choose(main, "multi.tif");
				// The page count comes from the chosen file, 3 for multi.tif, and the current page
				// starts at 1.
				Assert.Equal("3", Ui.Get<TextBox>(main, "txtPages").Text);
				Assert.Equal("1", Ui.Get<TextBox>(main, "txtCurPage").Text);
				Assert.EndsWith("multi.tif", viewer.FileName);
				// Each choice of bad.tif says so; OK answers it.
				using (Dialogs d = new Dialogs(Dialogs.Press("OK"), Dialogs.Press("OK"), Dialogs.Press("OK")))
				{
					Batch.Choose(main, "bad.tif");
					Assert.Contains("bad.tif is an invalid file format.", d.All);
					// The file buttons move the list selection: First to 0, Last to the final row,
					// Previous and Next one row at a time.
					Ui.Click(main, "cmdFileFirst_Click");
					Assert.Equal(0, list.SelectedIndex);
					Ui.Click(main, "cmdFileLast_Click");
					Assert.Equal(2, list.SelectedIndex);
					Ui.Click(main, "cmdFilePrevious_Click");
					Assert.Equal(1, list.SelectedIndex);
					Ui.Click(main, "cmdFileNext_Click");
					Assert.Equal(2, list.SelectedIndex);
				}
				Batch.Stop(main);
			});
		}

		[Fact]
		public void APdfShowsInThePdfControl()
		{
			TemplateFile t = new TemplateFile { Ext = "PDF" }.Write();
			string dir = Batch.Folder("x.pdf", "y.pdf");
			Ui.Run(() =>
			{
				frmMain main = Batch.Start();
				Batch.Open(main, t, Path.Combine(dir, "x.pdf"));
				Batch.Choose(main, "y.pdf");
				AxAcroPDFLib.AxAcroPDF pdf = Ui.Get<AxAcroPDFLib.AxAcroPDF>(main, "axPdf1");
				// With a PDF template the PDF control is placed on the form and given the file
				// through src, while the image group box is hidden.
				Assert.True(main.Controls.Contains(pdf));
				Assert.EndsWith("y.pdf", pdf.src);
				Assert.False(Ui.Get<GroupBox>(main, "grpImg").Visible);
				Batch.Stop(main);
			});
		}

		[Fact]
		public void PageButtonsAndViewSizeDriveTheViewer()
		{
			TemplateFile t = new TemplateFile().Write();
			string dir = Batch.Folder("multi.tif");
			Ui.Run(() =>
			{
				frmMain main = Batch.Start();
				Batch.Open(main, t, Path.Combine(dir, "multi.tif"));
				TextBox page = Ui.Get<TextBox>(main, "txtCurPage");
				Ui.Click(main, "cmdBMNext_Click");
				Assert.Equal("2", page.Text);
				Ui.Click(main, "cmdBMLast_Click");
				Assert.Equal("3", page.Text);
				Ui.Click(main, "cmdBMNext_Click");
				// Next on the last page leaves it at 3, so paging stays within 1 to the page
				// count.
				Assert.Equal("3", page.Text);
				Ui.Click(main, "cmdBMPrev_Click");
				Assert.Equal("2", page.Text);
				Ui.Click(main, "cmdBMFirst_Click");
				Assert.Equal("1", page.Text);
				AxSCRIBBLELib.AxImageViewer viewer = Ui.Get<AxSCRIBBLELib.AxImageViewer>(main, "axImageViewer1");
				ComboBox zoom = Ui.Get<ComboBox>(main, "cmbZoom");
				zoom.SelectedItem = "75%";
				// A percentage entry sets ViewSize to its fraction, 75% giving 0.75, together with
				// View 8; Fit to Window sets View 9 instead.
				Assert.Equal(8, viewer.View);
				Assert.Equal(0.75, viewer.ViewSize);
				zoom.SelectedItem = "Fit to Window";
				Assert.Equal(9, viewer.View);
				Batch.Stop(main);
			});
		}

		[Fact]
		public void EnteredValuesAreSavedAndComeBack()
		{
			TemplateFile t = WithList();
			string dir = Batch.Folder("a.tif", "b.tif");
			Ui.Run(() =>
			{
				frmMain main = Batch.Start();
				Batch.Open(main, t, Path.Combine(dir, "a.tif"));
				// Alpha and Blue are typed without calling DataEntry_Handler, yet come back later,
				// so choosing another file saves the current file's fields.
				Batch.Choose(main, "a.tif");
				Batch.Field(main, "Title").Text = "Alpha";
				Batch.Field(main, "Category").Text = "Blue";
				Batch.Choose(main, "b.tif");
				Assert.Equal("", Batch.Field(main, "Title").Text);
				Batch.Field(main, "Title").Text = "Beta";
				// b.tif's value is stored through the handler directly; both save paths are
				// checked by returning to each file.
				Ui.Call(main, "DataEntry_Handler", Batch.Field(main, "Title"), EventArgs.Empty);
				Batch.Choose(main, "a.tif");
				Assert.Equal("Alpha", Batch.Field(main, "Title").Text);
				Assert.Equal("Blue", Batch.Field(main, "Category").Text);
				Batch.Choose(main, "b.tif");
				Assert.Equal("Beta", Batch.Field(main, "Title").Text);
				Batch.Stop(main);
			});
		}

		[Fact]
		public void UncheckedFileStaysUncheckedWhenTheBatchIsReused()
		{
			TemplateFile t = new TemplateFile().Write();
			string dir = Batch.Folder("a.tif", "b.tif", "d.tif");
			Ui.Run(() =>
			{
				frmMain main = Batch.Start();
				Batch.Open(main, t, Path.Combine(dir, "a.tif"));
				CheckedListBox list = Ui.Get<CheckedListBox>(main, "listFiles");
				File.Delete(Path.Combine(dir, "d.tif"));
				Batch.Choose(main, "b.tif");
				Batch.Field(main, "Title").Text = "Kept";
				Ui.Call(main, "DataEntry_Handler", Batch.Field(main, "Title"), EventArgs.Empty);
				// Unchecks the selected b.tif, the state the reused batch must keep.
				list.SetItemChecked(list.SelectedIndex, false);
				File.Copy(Path.Combine(dir, "a.tif"), Path.Combine(dir, "c.tif"));
				using (Dialogs d = Batch.Open(main, t, Path.Combine(dir, "a.tif"), Dialogs.Press("Yes")))
				{
					Assert.Contains("Batch already exists in database. Use existing property values?", d.All);
				}
				Assert.False(list.GetItemChecked(list.Items.IndexOf("b.tif")));
				Assert.True(list.GetItemChecked(list.Items.IndexOf("a.tif")));
				// A file new to the folder joins the reused batch, checked and with empty values; a file gone leaves it.
				Assert.True(list.GetItemChecked(list.Items.IndexOf("c.tif")));
				// c.tif, copied in after the first open, gets two empty property rows with this
				// template; d.tif, deleted, loses its batch row.
				Assert.Equal(2L, Convert.ToInt64(Batch.Scalar(main, "select count(*) from [File Property Data] d inner join [Batch Data] b on d.DocID=b.DocId where b.FileName='c.tif'")));
				Assert.Equal(0L, Convert.ToInt64(Batch.Scalar(main, "select count(*) from [Batch Data] where FileName='d.tif'")));
				Batch.Choose(main, "b.tif");
				Assert.Equal("Kept", Batch.Field(main, "Title").Text);
				// No: the batch starts again, all checked and empty
				Batch.Open(main, t, Path.Combine(dir, "a.tif"), Dialogs.Press("No"));
				// After No, all three files, a, b and c, are checked again.
				Assert.Equal(3, list.CheckedItems.Count);
				Batch.Choose(main, "b.tif");
				Assert.Equal("", Batch.Field(main, "Title").Text);
				Batch.Stop(main);
			});
		}

		[Fact]
		public void AClickOnAFileChoosesItAndASecondClickUnchecksIt()
		{
			TemplateFile t = new TemplateFile().Write();
			string one = Batch.Folder("a.tif", "b.tif");
			string two = Batch.Folder("p.tif", "q.tif");
			Ui.Run(() =>
			{
				frmMain main = Batch.Start();
				CheckedListBox list = Ui.Get<CheckedListBox>(main, "listFiles");
				Batch.Open(main, t, Path.Combine(one, "a.tif"));
				// Batch.Click clicks a list row; a click on a row that was not the last one
				// clicked only chooses it.
				Batch.Click(list, 1);
				Assert.Equal(1, list.SelectedIndex);
				// The row clicked in the batch before is a new choice here.
				Batch.Open(main, t, Path.Combine(two, "p.tif"));
				Batch.Click(list, 1);
				Assert.Equal(1, list.SelectedIndex);
				// Still two checked: the row clicked in the earlier batch does not count as a
				// first click here.
				Assert.Equal(2, list.CheckedItems.Count);
				Batch.Click(list, 1);
				Assert.Equal(new object[] {"p.tif"}, list.CheckedItems.Cast<object>().ToArray());
				// Adding 0 reads the stored check flag as a number; 0 means q.tif is saved as
				// unchecked.
				Assert.Equal("0", Batch.Scalar(main, "select isChecked+0 from [Batch Data] where FileName='q.tif'").ToString());
				// So is a row clicked before a choice by a button.
				Ui.Click(main, "cmdFileFirst_Click");
				Batch.Click(list, 1);
				Assert.Equal(1, list.SelectedIndex);
				// Single checked item: after the button moved the selection, the click on row 1
				// chose it again instead of toggling its check.
				Assert.Single(list.CheckedItems);
				Batch.Stop(main);
			});
		}

		[Fact]
		public void ClearEmptiesThisFileAndRemoveEmptiesTheBatch()
		{
			TemplateFile t = new TemplateFile().Write();
			string dir = Batch.Folder("a.tif", "b.tif");
			Ui.Run(() =>
			{
				frmMain main = Batch.Start();
				Batch.Open(main, t, Path.Combine(dir, "a.tif"));
				Batch.Choose(main, "a.tif");
				Batch.Field(main, "Title").Text = "One";
				Batch.Choose(main, "b.tif");
				Batch.Field(main, "Title").Text = "Two";
				Batch.Field(main, "Summary").Text = "S";
				// Clear empties only the current file, b.tif; a.tif keeps One.
				Ui.Click(main, "cmdClear_Click");
				Batch.Choose(main, "a.tif");
				Batch.Choose(main, "b.tif");
				Assert.Equal("", Batch.Field(main, "Title").Text);
				Assert.Equal("", Batch.Field(main, "Summary").Text);
				Batch.Choose(main, "a.tif");
				Assert.Equal("One", Batch.Field(main, "Title").Text);
				// Answers are used in order: No to the first Remove, which changes nothing, then
				// Yes to the second, which empties the whole batch.
				using (Dialogs d = new Dialogs(Dialogs.Press("No"), Dialogs.Press("Yes")))
				{
					Ui.Click(main, "cmdRemove_Click");
					Assert.Equal("One", Batch.Field(main, "Title").Text);
					Ui.Click(main, "cmdRemove_Click");
					Assert.Contains("Clear out all property values?", d.All);
				}
				Assert.Equal("", Batch.Field(main, "Title").Text);
				// Rows remain but every value is empty, so the count of non-empty values is zero.
				Assert.Equal(0L, Convert.ToInt64(Batch.Scalar(main, "select count(*) from [File Property Data] where Property_Value <> ''")));
				Batch.Stop(main);
			});
		}

		/// <summary>
		/// Calls DataEntry_Handler so the value is stored without waiting for another file to be
		/// chosen.
		/// </summary>
		private static void Enter(frmMain main, string file, string label, string value)
		{
			Batch.Choose(main, file);
			Batch.Field(main, label).Text = value;
			Ui.Call(main, "DataEntry_Handler", Batch.Field(main, label), EventArgs.Empty);
		}

		[Fact]
		public void ProofPassesWhenRequiredValuesAreThereAndNeedsACheckedFile()
		{
			TemplateFile t = new TemplateFile().Write();
			string dir = Batch.Folder("a.tif", "b.tif");
			Ui.Run(() =>
			{
				frmMain main = Batch.Start();
				Batch.Open(main, t, Path.Combine(dir, "a.tif"));
				Enter(main, "a.tif", "Title", "One");
				Enter(main, "b.tif", "Title", "Two");
				using (Dialogs d = new Dialogs(Dialogs.Press("OK")))
				{
					Ui.Click(main, "cmdProof_Click");
					// Title is filled for both checked files, so the proof finds nothing; with no
					// file checked it stops with its own message instead.
					Assert.Equal("MessageBox: No proofing errors found!", d.All);
				}
				CheckedListBox list = Ui.Get<CheckedListBox>(main, "listFiles");
				list.SetItemChecked(0, false);
				list.SetItemChecked(1, false);
				using (Dialogs d = new Dialogs(Dialogs.Press("OK")))
				{
					Ui.Click(main, "cmdProof_Click");
					Assert.Equal("MessageBox: No files checked for loading", d.All);
				}
				Batch.Stop(main);
			});
		}

		[Fact]
		public void ProofReportListsDuplicateNamesAndEmptyRequiredFields()
		{
			TemplateFile t = new TemplateFile();
			// filename becomes required with expression {title}, so each file's load name is its
			// Title.
			t.Properties[0] = new[] {"filename", "Load File Name", "String", "True", "True", "False", "True", "{title}"};
			t.Write();
			string dir = Batch.Folder("a.tif", "b.tif", "c.tif");
			Ui.Run(() =>
			{
				frmMain main = Batch.Start();
				Batch.Open(main, t, Path.Combine(dir, "a.tif"));
				Enter(main, "a.tif", "Title", "Same");
				Enter(main, "b.tif", "Title", "Same");
				Enter(main, "c.tif", "Summary", "no title");
				string report = null;
				// Controls[1] is the HTMLBrowser's report text box, because Close is added to its
				// controls before the text box; closing the form lets cmdProof_Click return.
				using (new Dialogs(Dialogs.Do(f => { report = f.Controls[1].Text; f.Close(); })))
				{
					Ui.Click(main, "cmdProof_Click");
				}
				// The report is split at its "Proof Errors" heading, so the duplicate list and the
				// error list can be checked apart.
				string dups = report.Substring(0, report.IndexOf("Proof Errors"));
				string errors = report.Substring(report.IndexOf("Proof Errors"));
				Assert.Contains("Duplicate FileNames Found", dups);
				Assert.Contains("<td>a.tif", dups);
				Assert.Contains("<td>b.tif", dups);
				// Both a.tif and b.tif expand to Same.tif, shown with the .tif extension added;
				// c.tif has no Title, so it is not a duplicate.
				Assert.Contains("<td>Same.tif", dups);
				Assert.DoesNotContain("c.tif", dups);
				// The \r\n holds even if the report has bare LF line ends, because HTMLBrowser
				// turns every line end into CRLF.
				Assert.Contains("<td>c.tif\r\n<td>Title", errors);
				Assert.DoesNotContain("a.tif", errors);
				Batch.Stop(main);
			});
		}

		[Fact]
		public void ExpressionsExpandTokensAndPropertyValues()
		{
			TemplateFile t = new TemplateFile();
			t.Properties[0] = new[] {"filename", "Load File Name", "String", "True", "True", "False", "True", "{title}_{DATE}"};
			t.Properties.Add(new[] {"description", "Description", "String", "False", "True", "False", "True", "{summary}|{YEAR}|{MONTH}|{DAY}|{USERNAME}|{nothing}|{title}"});
			t.Write();
			string dir = Batch.Folder("a.tif");
			Ui.Run(() =>
			{
				frmMain main = Batch.Start();
				Batch.Open(main, t, Path.Combine(dir, "a.tif"));
				// Expressions name properties in lower case, {title} and {summary}, while fields
				// are found by their labels Title and Summary.
				Enter(main, "a.tif", "Title", "Alpha");
				Enter(main, "a.tif", "Summary", "say \"hi\"");
				// ExpandDataSet is called directly to fill ExpressionExpanded in [Mapped
				// Properties to Load] without a proof or a send.
				Ui.Call(main, "ExpandDataSet");
				DateTime now = DateTime.Now;
				Assert.Equal("Alpha_" + now.Date.ToShortDateString().Replace("/", "") + ".tif",
					Batch.Scalar(main, "select ExpressionExpanded from [Mapped Properties to Load] where Docushare_Property='filename'"));
				// A double quote is doubled, so say "hi" becomes say ""hi""; {nothing}, which is
				// no token or property, expands to empty; .tif is added only to the filename
				// property, and title, with no expression, stays null.
				Assert.Equal("say \"\"hi\"\"|" + now.Year + "|" + now.Month + "|" + now.Day + "|" + Environment.UserName + "||Alpha",
					Batch.Scalar(main, "select ExpressionExpanded from [Mapped Properties to Load] where Docushare_Property='description'"));
				Assert.Equal(DBNull.Value, Batch.Scalar(main, "select ExpressionExpanded from [Mapped Properties to Load] where Docushare_Property='title'"));
				Batch.Stop(main);
			});
		}

		[Fact]
		public void ResizingTheWindowResizesTheViewer()
		{
			Ui.Run(() =>
			{
				frmMain main = Batch.Start();
				// Form1_Activated is run as when the form is shown, before the width changes.
				Ui.Call(main, "Form1_Activated", main, EventArgs.Empty);
				AxSCRIBBLELib.AxImageViewer viewer = Ui.Get<AxSCRIBBLELib.AxImageViewer>(main, "axImageViewer1");
				int width = viewer.Width;
				main.Width = main.Width - 100;
				Application.DoEvents();
				// After the resize, which DoEvents lets the form's handlers process, the viewer is
				// 25 pixels narrower than grpImg.
				Assert.Equal(Ui.Get<GroupBox>(main, "grpImg").Width - 25, viewer.Width);
				Assert.NotEqual(width, viewer.Width);
				Batch.Stop(main);
			});
		}
	}
}
