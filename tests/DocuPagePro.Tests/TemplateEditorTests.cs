/*
 * Drives the template editor through its menus, grid, tree buttons and browse buttons, then checks
 * the DataTable, the tree, the status bar and the written file. Each test opens an editor on a
 * fresh template, or on none for the New menu. Dialog answers are listed in the order the dialogs
 * are expected to appear. Grid cells are addressed as (row, column): column 0 is the property, 1
 * the label, 2 the data type, 5 and 6 the flags that make a row an expression, and 7 the
 * expression value.
 */
namespace DocuPagePro.Tests
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.IO;
	using System.Windows.Forms;
	using Xunit;

	/// <summary>
	/// The template editor.
	/// </summary>
	public class TemplateEditorTests
	{
		private static frmTemplate Editor(string path)
		{
			// A null path gives an empty editor. DoEvents lets the shown form handle its pending
			// messages before the test reads its controls.
			frmTemplate f = path == null ? new frmTemplate() : new frmTemplate(path);
			f.Show();
			Application.DoEvents();
			return f;
		}

		private static string Status(frmTemplate f)
		{
			return Ui.Get<StatusBar>(f, "statusBar1").Panels[0].Text;
		}

		[Fact]
		public void NewAsksTheNameAndFillsTheDefaultRows()
		{
			Ui.Run(() =>
			{
				frmTemplate f = Editor(null);
				using (new Dialogs(Dialogs.Type("newone")))
				{
					Ui.Click(f, "menuItem2_Click");
				}
				DataTable dt = f.getDataTable();
				// There are six default rows, one per DocuShare property in pDocushareProperties
				// and in the same order.
				Assert.Equal(6, dt.Rows.Count);
				Assert.Equal("filename", dt.Rows[0][0]);
				Assert.Equal("title", dt.Rows[1][0]);
				Assert.Equal(new[] {"filename", "title", "summary", "description", "keywords", "author"}, f.pDocushareProperties);
				Assert.EndsWith("newone.xml", Ui.Get<Label>(f, "lblTemplateName").Text);
				// Down from the last row: the new row
				DataGrid grid = Ui.Get<DataGrid>(f, "gridFields");
				grid.Focus();
				// Rows 0 to 5 exist, so row 6 is the grid's new-row line, and moving there makes
				// CurrentRowIndex 6.
				grid.CurrentCell = new DataGridCell(6, 0);
				Assert.Equal(6, grid.CurrentRowIndex);
				f.Dispose();
			});
		}

		[Fact]
		public void OpenLoadsFieldsGridAndTreeAndConvertsAnOldDefaultNode()
		{
			// The old default node "Misc <Default>" carries no collection id. After opening, the
			// editor must report a reformat, give the node c9999, keep c9999 as pDefaultCol, and
			// place the file's nodes under a Docs (c868) <Root> node.
			TemplateFile t = new TemplateFile { Server = "/srv/docs", CreateHierarchy = false, Nodes = "<node><title>Misc &lt;Default&gt;</title></node><node><title>&lt;title&gt;</title><nodes><node><title>&lt;FileName&gt;</title></node></nodes></node>" }.Write();
			Ui.Run(() =>
			{
				frmTemplate f = Editor(null);
				using (Dialogs d = new Dialogs(Dialogs.File(t.Path), Dialogs.Press("OK")))
				{
					Ui.Click(f, "menuItem3_Click");
					Assert.Contains("reformatted", d.Seen[1]);
				}
				Assert.Equal("/srv/docs", f.pServer);
				Assert.False(f.pCreateHierarchy);
				Assert.Equal(3, f.getDataTable().Rows.Count);
				TreeNode root = f.getTree().Nodes[0];
				Assert.Equal("Docs (c868) <Root>", root.Text);
				Assert.Equal("Misc (c9999) <Default>", root.Nodes[0].Text);
				Assert.Equal("<FileName>", root.Nodes[1].Nodes[0].Text);
				Assert.Equal("c9999", f.pDefaultCol);
				f.Dispose();
			});
		}

		[Fact]
		public void GridEditsDataTypeWithItsComboAndOpensTheValueEditors()
		{
			TemplateFile t = new TemplateFile().Write();
			Ui.Run(() =>
			{
				frmTemplate f = Editor(t.Path);
				DataGrid grid = Ui.Get<DataGrid>(f, "gridFields");
				DataTable dt = f.getDataTable();
				// Data Type: the combo box edits the cell
				grid.Focus();
				// Focusing the summary row's Data Type cell shows the column's combo box. Leaving
				// the cell commits the chosen item to the DataTable.
				grid.CurrentCell = new DataGridCell(2, 2);
				ComboBox combo = ((DataGridComboBoxColumn) grid.TableStyles[0].GridColumnStyles[2]).cbValues;
				Assert.True(combo.Visible);
				combo.SelectedIndex = combo.FindStringExact("List");
				grid.CurrentCell = new DataGridCell(2, 1);
				Assert.Equal("List", dt.Rows[2][2]);
				// List row: the Expression Value cell opens the list editor
				using (new Dialogs(Dialogs.Type("Red\r\nBlue")))
				{
					// Entering the List row's Expression Value cell opens the list editor. Lines
					// typed with CRLF are stored joined by |, so Red and Blue become Red|Blue.
					grid.CurrentCell = new DataGridCell(2, 7);
				}
				Assert.Equal("Red|Blue", dt.Rows[2][7]);
				// Expression row: the builder
				dt.Rows[1][5] = false;
				dt.Rows[1][6] = true;
				grid.CurrentCell = new DataGridCell(1, 1);
				using (Dialogs d = new Dialogs(Dialogs.Type("{summary}_{YEAR}")))
				{
					grid.CurrentCell = new DataGridCell(1, 7);
					Assert.Contains("frmExpressionBuilder", d.All);
				}
				Assert.Equal("{summary}_{YEAR}", dt.Rows[1][7]);
				// Down from the last row: a new, empty row that takes a property
				grid.CurrentCell = new DataGridCell(3, 0);
				Assert.Equal("", grid[3, 0].ToString());
				((DataGridTextBoxColumn) grid.TableStyles[0].GridColumnStyles[0]).TextBox.Text = "added";
				// Leaving the new row commits it: the typed text becomes row 3, column 0, and the
				// table grows to 4 rows.
				grid.CurrentCell = new DataGridCell(0, 0);
				Assert.Equal(4, dt.Rows.Count);
				Assert.Equal("added", dt.Rows[3][0]);
				// Delete on a chosen row asks first: No keeps the row, Yes deletes it
				grid.Select(2);
				using (new Dialogs(Dialogs.Press("No")))
				{
					// ProcessGridKey is called directly with Delete on the selected row. Counts
					// are read from DefaultView, which leaves out rows marked deleted.
					Ui.Call(grid, "ProcessGridKey", new KeyEventArgs(Keys.Delete));
				}
				Assert.Equal(4, dt.DefaultView.Count);
				Assert.Equal("summary", grid[2, 0]);
				grid.Select(2);
				using (new Dialogs(Dialogs.Press("Yes")))
				{
					Ui.Call(grid, "ProcessGridKey", new KeyEventArgs(Keys.Delete));
				}
				Assert.Equal(3, dt.DefaultView.Count);
				// After the delete, the added row moves up to index 2.
				Assert.Equal("added", grid[2, 0]);
				f.Dispose();
			});
		}

		[Fact]
		public void AfterATabAClickOnAnotherRowsPropertyShowsAndKeepsItsOwnValue()
		{
			TemplateFile t = new TemplateFile().Write();
			Ui.Run(() =>
			{
				frmTemplate f = Editor(t.Path);
				DataGrid grid = Ui.Get<DataGrid>(f, "gridFields");
				TextBox box = ((DataGridTextBoxColumn) grid.TableStyles[0].GridColumnStyles[0]).TextBox;
				ClickCell(grid, 0, 0);
				// The strings are xdotool commands, so focus and clicks happen as real input
				// rather than through properties.
				Ui.Xdotool("key Tab");
				Assert.Equal(1, grid.CurrentCell.ColumnNumber);
				ClickCell(grid, 1, 0);
				// After Tab moved to column 1, clicking row 1's property cell must show row 1's
				// own value in the edit box. Clicking away must keep title rather than the value
				// of the row left before.
				Assert.Equal("title", box.Text);
				ClickCell(grid, 2, 0);
				Assert.Equal("title", grid[1, 0]);
				f.Dispose();
			});
		}

		private static void ClickCell(DataGrid grid, int row, int column)
		{
			// Aims 10 pixels inside the cell's left edge at its vertical middle, then converts to
			// screen coordinates because xdotool moves the pointer on the screen.
			Rectangle r = grid.GetCellBounds(row, column);
			Point p = grid.PointToScreen(new Point(r.Left + 10, r.Top + r.Height / 2));
			Ui.Xdotool("mousemove " + p.X + " " + p.Y + " click 1");
		}

		[Fact]
		public void ResizeColsFitsEachColumnToItsWidestHeaderOrValue()
		{
			TemplateFile t = new TemplateFile().Write();
			Ui.Run(() =>
			{
				frmTemplate f = Editor(t.Path);
				DataGrid grid = Ui.Get<DataGrid>(f, "gridFields");
				// This label becomes the widest value in column 1, while column 0's widest text is
				// its header. Each width may exceed its measured text by up to 20 pixels.
				f.getDataTable().Rows[1][1] = "A label much longer than the column was at first";
				Ui.Click(f, "cmdResizeCols_Click");
				GridColumnStylesCollection cols = grid.TableStyles[0].GridColumnStyles;
				int label = TextRenderer.MeasureText("A label much longer than the column was at first", grid.Font).Width;
				Assert.InRange(cols[1].Width, label, label + 20);
				int header = TextRenderer.MeasureText("Docushare Property", grid.HeaderFont).Width;
				Assert.InRange(cols[0].Width, header, header + 20);
				// After resizing, all 8 columns must fit in view.
				Assert.Equal(8, grid.VisibleColumnCount);
				f.Dispose();
			});
		}

		[Fact]
		public void ValidationPassesKnownTokensAndRefusesUnknownOnes()
		{
			// The loader path is the program's own assembly, an existing file, so only the
			// expression decides whether validation passes.
			TemplateFile t = new TemplateFile { Server = "/srv", Loader = typeof(frmMain).Assembly.Location }.Write();
			Ui.Run(() =>
			{
				frmTemplate f = Editor(t.Path);
				DataTable dt = f.getDataTable();
				// Column 7 is made writable so the test can store expressions in it directly.
				dt.Columns[7].ReadOnly = false;
				dt.Rows[2][5] = false;
				dt.Rows[2][6] = true;
				// Passing forms: lower-case property names in braces, the upper-case tokens DATE,
				// TIME, MONTH, DAY, YEAR and USERNAME, and text without braces. An unknown name,
				// an unclosed brace or empty braces must fail, and the status bar must then name
				// the row's property.
				foreach (string good in new[] {"{title}-{DATE}{TIME}{MONTH}{DAY}{YEAR}{USERNAME}", "plain"})
				{
					dt.Rows[2][7] = good;
					Assert.True((bool) Ui.Call(f, "ValidateTemplate"), good);
				}
				foreach (string bad in new[] {"{NOPE}", "{title", "{}"})
				{
					dt.Rows[2][7] = bad;
					Assert.False((bool) Ui.Call(f, "ValidateTemplate"), bad);
					Assert.Equal("Error with ExpressionValue for property: summary", Status(f));
				}
				f.Dispose();
			});
		}

		[Fact]
		public void TreeButtonsBuildEditMoveAndDeleteNodes()
		{
			Ui.Run(() =>
			{
				frmTemplate f = Editor(null);
				TreeView tree = f.getTree();
				// Answers in click order: the template name, the root's name and id, the sub-level
				// name, the property for the sub-collection, the property level, the new name for
				// the edit, and the default node's name and id.
				using (Dialogs d = new Dialogs(Dialogs.Type("treeone"), Dialogs.Type("Docs", "c868"), Dialogs.Type("Level1"), Dialogs.Pick("title"),
					Dialogs.Pick("summary"), Dialogs.Type("Level2"), Dialogs.Type("Misc", "c900")))
				{
					Ui.Click(f, "menuItem2_Click");
					Ui.Click(f, "cmdTreeRoot_Click");
					TreeNode root = tree.Nodes[0];
					Assert.Equal("Docs (c868) <Root>", root.Text);
					tree.SelectedNode = root;
					Ui.Click(f, "cmdTreeAddSubLevel_Click");
					Ui.Click(f, "cmdTreeSubCol_Click");
					Ui.Click(f, "cmdTreePropertyLevel_Click");
					Ui.Click(f, "cmdTreeMapFile_Click");
					// Each button adds a child under the selected root, which gives these four
					// children in order.
					Assert.Equal(new[] {"Level1", "title <SubCol>", "<summary>", "<FileName>"}, Texts(root));
					tree.SelectedNode = root.Nodes[0];
					Ui.Click(f, "cmdTreeEditNode_Click");
					// The edit renames Level1 to Level2, and Down swaps it with the next sibling.
					Ui.Click(f, "cmdDownNode_Click");
					Assert.Equal(new[] {"title <SubCol>", "Level2", "<summary>", "<FileName>"}, Texts(root));
					// Up restores the order, so deleting index 2 removes <summary> and leaves
					// three children.
					Ui.Click(f, "cmdUpNode_Click");
					tree.SelectedNode = root.Nodes[2];
					Ui.Click(f, "cmdTreeDeleteNode_Click");
					Assert.Equal(new[] {"Level2", "title <SubCol>", "<FileName>"}, Texts(root));
					tree.SelectedNode = root.Nodes[2];
					// Down on the last child must change nothing.
					Ui.Click(f, "cmdDownNode_Click");
					Assert.Equal(new[] {"Level2", "title <SubCol>", "<FileName>"}, Texts(root));
					Ui.Get<CheckBox>(f, "chkCreateHierarchy").Checked = false;
					tree.SelectedNode = root;
					// With Create Hierarchy unchecked, the default node is appended as index 3 and
					// sets pDefaultCol. d.Left of 0 shows that every answer was used.
					Ui.Click(f, "cmdTreeDefault_Click");
					Assert.Equal("Misc (c900) <Default>", root.Nodes[3].Text);
					Assert.Equal("c900", f.pDefaultCol);
					Assert.Equal(0, d.Left);
				}
				Ui.Click(f, "cmdTreeClear_Click");
				Assert.Equal(0, tree.Nodes.Count);
				f.Dispose();
			});
		}

		private static string[] Texts(TreeNode n)
		{
			string[] t = new string[n.Nodes.Count];
			for (int i = 0; i < t.Length; i++)
			{
				t[i] = n.Nodes[i].Text;
			}
			return t;
		}

		[Fact]
		public void SaveValidatesFirstAndSaveAsAsksAName()
		{
			TemplateFile t = new TemplateFile { Server = "/srv" }.Write();
			string copy = "copy" + t.Name;
			Ui.Run(() =>
			{
				frmTemplate f = Editor(t.Path);
				using (Dialogs d = new Dialogs(Dialogs.Press("OK")))
				{
					// The template has no loader path, so Save must stop at validation. Both the
					// message box and the status bar report this.
					Ui.Click(f, "menuItem5_Click");
					Assert.Contains("Validation Errors encountered", d.All);
				}
				Assert.Equal("Enter DsAxess path. Required", Status(f));
				Ui.Get<TextBox>(f, "txtLoaderPath").Text = "/no/such/DsAxess.exe";
				Assert.False((bool) Ui.Call(f, "ValidateTemplate"));
				Assert.Equal("DsAxess path does not exist. Please change to valid path", Status(f));
				// Once an existing file is the loader, Save shows no dialog and writes the server
				// inside a CDATA section.
				Ui.Get<TextBox>(f, "txtLoaderPath").Text = typeof(frmMain).Assembly.Location;
				Ui.Get<TextBox>(f, "txtServer").Text = "/srv/other";
				using (Dialogs d = new Dialogs())
				{
					Ui.Click(f, "menuItem5_Click");
					Assert.Empty(d.Seen);
				}
				Assert.Contains("<server><![CDATA[/srv/other]]></server>", File.ReadAllText(t.Path));
				using (new Dialogs(Dialogs.Type(copy)))
				{
					Ui.Click(f, "menuItem6_Click");
				}
				// Save As writes name.xml into the startup folder, and reopening that file must
				// give back the server, the tree and the rows.
				frmTemplate g = new frmTemplate(Path.Combine(Application.StartupPath, copy + ".xml"));
				Assert.Equal("/srv/other", g.pServer);
				Assert.Equal("Docs (c868) <Root>", g.getTree().Nodes[0].Text);
				Assert.Equal(3, g.getDataTable().Rows.Count);
				g.Dispose();
				f.Dispose();
				// A template without a hierarchy: Save As fails at the tree, and its file is closed all the same.
				File.WriteAllText(t.Path, File.ReadAllText(t.Path).Replace("<hierarchy>", "<!--").Replace("</hierarchy>", "-->"));
				f = Editor(t.Path);
				using (new Dialogs(Dialogs.Type(copy)))
				{
					Record.Exception(() => Ui.Click(f, "menuItem6_Click"));
				}
				// Opening the copy for writing must succeed, which means Save As released the file
				// even though it failed.
				File.OpenWrite(Path.Combine(Application.StartupPath, copy + ".xml")).Dispose();
				f.Dispose();
			});
		}

		[Fact]
		public void BrowseButtonsFillThePathsAndACancelKeepsThem()
		{
			TemplateFile t = new TemplateFile().Write();
			string dir = Batch.Folder();
			Ui.Run(() =>
			{
				frmTemplate f = Editor(t.Path);
				TextBox path = Ui.Get<TextBox>(f, "txtDefaultPath");
				// SelectedPath is set before the click so that pressing OK yields dir. Pressing
				// Cancel afterwards must leave the typed text in place.
				Ui.Get<FolderBrowserDialog>(f, "folderBrowserDialog1").SelectedPath = dir;
				using (new Dialogs(Dialogs.Press("OK")))
				{
					Ui.Click(f, "cmdDefaultPath_Click");
				}
				Assert.Equal(dir, path.Text);
				path.Text = "/typed";
				using (new Dialogs(Dialogs.Press("Cancel")))
				{
					Ui.Click(f, "cmdDefaultPath_Click");
				}
				Assert.Equal("/typed", path.Text);
				using (new Dialogs(Dialogs.File(typeof(frmMain).Assembly.Location)))
				{
					Ui.Click(f, "cmdLoaderPath_Click");
				}
				Assert.Equal(typeof(frmMain).Assembly.Location, Ui.Get<TextBox>(f, "txtLoaderPath").Text);
				// Filling a path through a browse button must mark the template as changed.
				Assert.True(Ui.Get<bool>(f, "bDirty"));
				f.Dispose();
			});
		}

		[Fact]
		public void CloseAsksAboutValidationThenAboutSaving()
		{
			TemplateFile t = new TemplateFile { Server = "/srv", Loader = typeof(frmMain).Assembly.Location }.Write();
			Ui.Run(() =>
			{
				frmTemplate f = Editor(t.Path);
				// An empty server fails validation, and answering No to the prompt keeps the
				// editor open.
				Ui.Get<TextBox>(f, "txtServer").Text = "";
				using (Dialogs d = new Dialogs(Dialogs.Press("No")))
				{
					Ui.Click(f, "menuItem8_Click");
					Assert.Contains("Validation errors detected", d.All);
				}
				Assert.True(f.Visible);
				// Once the template is valid and changed, Close asks to save. Yes writes the file
				// and hides the form.
				Ui.Get<TextBox>(f, "txtServer").Text = "/srv/changed";
				using (Dialogs d = new Dialogs(Dialogs.Press("Yes")))
				{
					Ui.Click(f, "menuItem8_Click");
					Assert.Contains("Save changes?", d.All);
				}
				Assert.False(f.Visible);
				Assert.Contains("/srv/changed", File.ReadAllText(t.Path));
				f.Dispose();
			});
		}
	}
}
