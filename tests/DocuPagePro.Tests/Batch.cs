namespace DocuPagePro.Tests
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.IO;
	using System.Text;
	using System.Windows.Forms;

	/// <summary>
	/// A template XML beside the program, in the form the editor saves.
	/// </summary>
	public class TemplateFile
	{
		public string Name = "t" + Guid.NewGuid().ToString("N").Substring(0, 8);
		public string Server = "";
		public string Loader = "";
		public string RootPath = "";
		public int Expiration = 0;
		public bool CreateHierarchy = true;
		public bool Versions = false;
		public bool Rename = false;
		public bool ShowReport = false;
		public string Ext = "TIF";
		public List<string[]> Properties = new List<string[]>
		{
			// name, label, type, required, include, display, expression, value
			new[] {"filename", "Load File Name", "String", "True", "True", "False", "False", ""},
			new[] {"title", "Title", "String", "True", "True", "True", "False", ""},
			new[] {"summary", "Summary", "String", "False", "True", "True", "False", ""},
		};
		/// <summary>
		/// The nodes under the root node.
		/// </summary>
		public string Nodes = "<node><title>&lt;FileName&gt;</title></node>";
		public string Root = "Docs (c868) <Root>";

		public string Path
		{
			get { return System.IO.Path.Combine(Application.StartupPath, this.Name + ".xml"); }
		}

		public TemplateFile Write()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("<?xml version='1.0'?><dsLoader><templatename><![CDATA[" + this.Path + "]]></templatename><docushare>");
			sb.Append("<server><![CDATA[" + this.Server + "]]></server><proxy></proxy><domain></domain>");
			sb.Append("<dsaxess><![CDATA[" + this.Loader + "]]></dsaxess><rootpath><![CDATA[" + this.RootPath + "]]></rootpath>");
			sb.Append("<user>user</user><password>secret</password><expiration>" + this.Expiration + "</expiration><timeout>3000</timeout>");
			sb.Append("<createhierarchy>" + this.CreateHierarchy + "</createhierarchy><useversions>" + this.Versions + "</useversions><maxversions>4</maxversions>");
			sb.Append("<defaultext>" + this.Ext + "</defaultext><loadtype>False</loadtype><renamefiles>" + this.Rename + "</renamefiles>");
			sb.Append("<showreport>" + this.ShowReport + "</showreport><loaddelay>0</loaddelay></docushare><properties>");
			string[] tags = {"name", "label", "datatype", "required", "include", "display", "expression", "expressionvalue"};
			foreach (string[] p in this.Properties)
			{
				sb.Append("<property>");
				for (int i = 0; i < tags.Length; i++)
				{
					sb.Append("<" + tags[i] + "><![CDATA[" + p[i] + "]]></" + tags[i] + ">");
				}
				sb.Append("</property>");
			}
			sb.Append("</properties><hierarchy><nodes><node><title><![CDATA[" + this.Root + "]]></title><nodes>" + this.Nodes + "</nodes></node></nodes></hierarchy></dsLoader>");
			File.WriteAllText(this.Path, sb.ToString());
			return this;
		}
	}

	/// <summary>
	/// Batch folders of scans, and the main window working on them.
	/// </summary>
	public static class Batch
	{
		/// <summary>
		/// A new folder with these files: a .tif is a one-page TIFF, multi.tif has three pages,
		/// bad.tif is not an image, a .pdf is a small PDF.
		/// </summary>
		public static string Folder(params string[] files)
		{
			string dir = Path.Combine(Path.GetTempPath(), "dpp" + Guid.NewGuid().ToString("N").Substring(0, 8));
			Directory.CreateDirectory(dir);
			foreach (string f in files)
			{
				string path = Path.Combine(dir, f);
				if (f == "multi.tif")
				{
					File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "multipage.tif"), path);
				}
				else if (f == "bad.tif")
				{
					File.WriteAllText(path, "not an image");
				}
				else if (f.EndsWith(".pdf"))
				{
					File.WriteAllText(path, "%PDF-1.4\n%%EOF\n");
				}
				else
				{
					using (Bitmap b = new Bitmap(20, 30))
					{
						b.Save(path, ImageFormat.Tiff);
					}
				}
			}
			return dir;
		}

		/// <summary>
		/// The main window, started as Main starts it.
		/// </summary>
		public static frmMain Start()
		{
			frmMain main = new frmMain();
			main.Show();
			Application.DoEvents();
			return main;
		}

		/// <summary>
		/// Template > Open...: the template, then a file of the folder; more answers follow.
		/// </summary>
		public static Dialogs Open(frmMain main, TemplateFile t, string file, params Action<Form>[] more)
		{
			List<Action<Form>> answers = new List<Action<Form>> { Dialogs.Pick(t.Name), Dialogs.File(file) };
			answers.AddRange(more);
			using (Dialogs d = new Dialogs(answers.ToArray()))
			{
				Ui.Click(main, "menuItem13_Click");
				Application.DoEvents();
				return d;
			}
		}

		/// <summary>
		/// A value of the program's database.
		/// </summary>
		public static object Scalar(frmMain main, string sql, params object[] args)
		{
			using (System.Data.Odbc.OdbcCommand c = new System.Data.Odbc.OdbcCommand(sql, Ui.Get<System.Data.Odbc.OdbcConnection>(main, "con")))
			{
				foreach (object a in args)
				{
					c.Parameters.AddWithValue("p", a);
				}
				return c.ExecuteScalar();
			}
		}

		/// <summary>
		/// Chooses a file of the list, as a click on it does.
		/// </summary>
		public static void Choose(frmMain main, string file)
		{
			CheckedListBox list = Ui.Get<CheckedListBox>(main, "listFiles");
			list.SelectedIndex = list.Items.IndexOf(file);
			Application.DoEvents();
		}

		/// <summary>
		/// Clicks a file's name with the mouse, through the X server, as a user does.
		/// </summary>
		public static void Click(CheckedListBox list, int row)
		{
			Rectangle r = list.GetItemRectangle(row);
			Point p = list.PointToScreen(new Point(r.Left + 30, r.Top + r.Height / 2));
			Ui.Xdotool("mousemove " + p.X + " " + p.Y + " click 1");
		}

		/// <summary>
		/// The entry field of a property, the editor beside its label.
		/// </summary>
		public static Control Field(frmMain main, string label)
		{
			Panel p = Ui.Get<Panel>(main, "pnlProps");
			for (int i = 0; i < p.Controls.Count; i += 2)
			{
				if (p.Controls[i].Text == label)
				{
					return p.Controls[i + 1];
				}
			}
			throw new ArgumentException(label);
		}

		public static void Stop(frmMain main)
		{
			Ui.Get<System.Data.Odbc.OdbcConnection>(main, "con").Close();
			main.Dispose();
		}
	}
}
