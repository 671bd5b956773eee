// STAND-IN: the document server's command-line loader (the template's "DsAxess Path") and the server
// itself, which can't be had here. It runs the loader scripts that DocuPagePro writes against a store
// folder standing for the server (setparam server <folder>) and writes the log that DocuPagePro reads.
// A collection is a folder: the root and the default collection are folders named by their handle
// directly in the store, made by the user; a sub-collection is a folder named by its title, with its
// handle in a .handle file. A stored file keeps its handle, version and properties in <file>.properties.
// Signing in is not rebuilt: login succeeds when the store folder exists.
namespace DsAxess
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.IO;
	using System.Text;
	using System.Text.RegularExpressions;

	/// <summary>
	/// Runs one loader script.
	/// </summary>
	public class Loader
	{
		#region Private Members
		private readonly Dictionary<string, string> vars = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		private readonly List<string> log = new List<string>();
		private string store = "";
		private string local = Environment.CurrentDirectory;
		private string current;
		#endregion

		public static int Main(string[] args)
		{
			new Loader().Run(File.ReadAllLines(LocalPath(args[0])));
			return 0;
		}

		/// <summary>
		/// Runs the script's lines, from the first to exit or the end.
		/// </summary>
		public void Run(string[] lines)
		{
			Dictionary<string, int> labels = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
			for (int i = 0; i < lines.Length; i++)
			{
				if (lines[i].Trim().StartsWith(":"))
				{
					labels[lines[i].Trim().Substring(1)] = i;
				}
			}
			SetStatus(0);
			int pc = 0;
			while (pc < lines.Length)
			{
				string line = lines[pc++].Trim();
				if (line.Equals("") || line.StartsWith("#") || line.StartsWith(":"))
				{
					continue;
				}
				line = Regex.Replace(line, "%([^%]+)%", m => vars.ContainsKey(m.Groups[1].Value) ? vars[m.Groups[1].Value] : m.Value);
				string cmd = line.Split(' ')[0].ToLower();
				string arg = line.Substring(cmd.Length).Trim();
				log.Add("DSS> " + (cmd.Equals("login") ? "login " + Words(arg)[0] : line));
				switch (cmd)
				{
					case "setparam":
						if (Words(arg)[0].ToLower().Equals("server"))
						{
							store = LocalPath(arg.Substring(6).Trim());
						}
						break;
					case "login":
						SetStatus(Directory.Exists(store) ? 0 : 1);
						break;
					case "lcd":
						local = LocalPath(Unquote(arg));
						break;
					case "cd":
						string dir = FindCollection(Unquote(arg));
						if (dir != null)
						{
							current = dir;
						}
						SetStatus(dir != null ? 0 : 1);
						break;
					case "let":
						int eq = arg.IndexOf('=');
						vars[arg.Substring(0, eq).Trim()] = Unquote(arg.Substring(eq + 1).Trim());
						break;
					case "if":
						string[] w = Words(arg);
						if (!Compare(w[0], w[1], w[2]))
						{
							pc++;
						}
						break;
					case "goto":
						if (!labels.ContainsKey(arg))
						{
							log.Add("ERROR: no label " + arg);
							pc = lines.Length;
							break;
						}
						pc = labels[arg];
						break;
					case "search":
						Search(Words(arg));
						break;
					case "mkdir":
						MakeCollection(Unquote(arg));
						break;
					case "put":
						Put(Unquote(arg));
						break;
					case "newversion":
						NewVersion(Words(arg)[0], Words(arg)[1]);
						break;
					case "setprops":
						string[] p = Words(arg);
						string props = FindFile(p[0]);
						int peq = p[1].IndexOf('=');
						if (props != null && peq > 0)
						{
							SetProperty(props, p[1].Substring(0, peq), p[1].Substring(peq + 1));
						}
						SetStatus(props != null && peq > 0 ? 0 : 1);
						break;
					case "echo":
						log.Add(Echo(arg));
						break;
					case "writelog":
						File.WriteAllLines(LocalPath(Unquote(arg)), log.ToArray(), Encoding.Unicode);
						break;
					case "exit":
						pc = lines.Length;
						break;
					case "logout":
					case "errordlg":
						break;
					default:
						log.Add("ERROR: unknown command " + cmd);
						SetStatus(1);
						break;
				}
			}
		}

		#region Collections and files
		/// <summary>
		/// A collection's folder by its handle: a folder of the store named by it, or a folder whose
		/// .handle file holds it.
		/// </summary>
		private string FindCollection(string handle)
		{
			if (!Directory.Exists(store) || handle.Equals(""))
			{
				return null;
			}
			if (Directory.Exists(Path.Combine(store, handle)))
			{
				return Path.Combine(store, handle);
			}
			foreach (string h in Directory.GetFiles(store, ".handle", SearchOption.AllDirectories))
			{
				if (File.ReadAllText(h).Trim().Equals(handle))
				{
					return Path.GetDirectoryName(h);
				}
			}
			return null;
		}

		/// <summary>
		/// A stored file's .properties by the file's handle.
		/// </summary>
		private string FindFile(string handle)
		{
			if (!Directory.Exists(store))
			{
				return null;
			}
			foreach (string p in Directory.GetFiles(store, "*.properties", SearchOption.AllDirectories))
			{
				if (GetProperty(p, "handle").Equals(handle))
				{
					return p;
				}
			}
			return null;
		}

		/// <summary>
		/// search "title=X" entity=Collection|File max_hits=1 among the current collection's children.
		/// </summary>
		private void Search(string[] w)
		{
			string title = w[0].Substring(w[0].IndexOf('=') + 1);
			bool files = Array.Exists(w, x => x.ToLower().Equals("entity=file"));
			List<string> hits = new List<string>();
			if (current != null)
			{
				if (files)
				{
					foreach (string p in Directory.GetFiles(current, "*.properties"))
					{
						if (GetProperty(p, "title").Equals(title))
						{
							hits.Add(GetProperty(p, "handle"));
						}
					}
				}
				else
				{
					string dir = Path.Combine(current, SafeName(title));
					if (File.Exists(Path.Combine(dir, ".handle")))
					{
						hits.Add(File.ReadAllText(Path.Combine(dir, ".handle")).Trim());
					}
				}
			}
			vars["DSSearchHitCount"] = hits.Count.ToString();
			vars["DSSearchHit-1"] = hits.Count > 0 ? hits[0] : "";
			SetStatus(current != null ? 0 : 1);
		}

		private void MakeCollection(string title)
		{
			if (current == null)
			{
				SetStatus(1);
				return;
			}
			string dir = Path.Combine(current, SafeName(title));
			Directory.CreateDirectory(dir);
			string handle = "collection-" + NextNumber();
			File.WriteAllText(Path.Combine(dir, ".handle"), handle);
			vars["DSHandle"] = handle;
			SetStatus(0);
		}

		/// <summary>
		/// Copies a local file into the current collection; its handle number goes to DSHandle.
		/// </summary>
		private void Put(string file)
		{
			string source = Path.Combine(local, LocalPath(file));
			if (current == null || !File.Exists(source))
			{
				SetStatus(1);
				return;
			}
			string number = NextNumber();
			string name = Path.GetFileName(source);
			if (File.Exists(Path.Combine(current, name)))
			{
				name = Path.GetFileNameWithoutExtension(name) + "-" + number + Path.GetExtension(name);
			}
			File.Copy(source, Path.Combine(current, name));
			string props = Path.Combine(current, name + ".properties");
			File.WriteAllText(props, "");
			SetProperty(props, "handle", "file-" + number);
			SetProperty(props, "version", "1");
			vars["DSHandle"] = number;
			SetStatus(0);
		}

		/// <summary>
		/// Replaces a stored file by a local one and counts its version.
		/// </summary>
		private void NewVersion(string file, string handle)
		{
			string source = Path.Combine(local, LocalPath(file));
			string props = FindFile(handle);
			if (props == null || !File.Exists(source))
			{
				SetStatus(1);
				return;
			}
			File.Copy(source, props.Substring(0, props.Length - ".properties".Length), true);
			SetProperty(props, "version", (Convert.ToInt32(GetProperty(props, "version")) + 1).ToString());
			SetStatus(0);
		}

		private static string GetProperty(string props, string name)
		{
			foreach (string l in File.ReadAllLines(props))
			{
				if (l.StartsWith(name + "="))
				{
					return l.Substring(name.Length + 1);
				}
			}
			return "";
		}

		private static void SetProperty(string props, string name, string value)
		{
			List<string> lines = new List<string>(File.ReadAllLines(props));
			lines.RemoveAll(l => l.StartsWith(name + "="));
			lines.Add(name + "=" + value);
			File.WriteAllLines(props, lines.ToArray());
		}

		/// <summary>
		/// The store's next handle number.
		/// </summary>
		private string NextNumber()
		{
			string counter = Path.Combine(store, ".counter");
			int n = File.Exists(counter) ? Convert.ToInt32(File.ReadAllText(counter).Trim()) + 1 : 1;
			File.WriteAllText(counter, n.ToString());
			return n.ToString();
		}
		#endregion

		#region Script text
		private void SetStatus(int status)
		{
			vars["DSStatus"] = status.ToString();
		}

		/// <summary>
		/// Numbers compare as numbers, anything else as text.
		/// </summary>
		private static bool Compare(string a, string op, string b)
		{
			double x, y;
			int c = double.TryParse(a, NumberStyles.Float, CultureInfo.InvariantCulture, out x) && double.TryParse(b, NumberStyles.Float, CultureInfo.InvariantCulture, out y)
				? x.CompareTo(y) : String.Compare(Unquote(a), Unquote(b), StringComparison.Ordinal);
			switch (op)
			{
				case "=": return c == 0;
				case "<": return c < 0;
				case ">": return c > 0;
				case "<=": return c <= 0;
				case ">=": return c >= 0;
				default: return c != 0;
			}
		}

		/// <summary>
		/// The words of an argument; a quoted word keeps its spaces and loses its quotes.
		/// </summary>
		private static string[] Words(string arg)
		{
			List<string> words = new List<string>();
			foreach (Match m in Regex.Matches(arg, "\"([^\"]*)\"|(\\S+)"))
			{
				words.Add(m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value);
			}
			return words.ToArray();
		}

		private static string Unquote(string s)
		{
			return s.Length >= 2 && s.StartsWith("\"") && s.EndsWith("\"") ? s.Substring(1, s.Length - 2) : s;
		}

		/// <summary>
		/// echo's text loses its outer quotes: "FAILURE! x" and "WARNING! x". more.
		/// </summary>
		private static string Echo(string text)
		{
			int close = text.StartsWith("\"") ? text.IndexOf('"', 1) : -1;
			return close > 0 ? text.Substring(1, close - 1) + text.Substring(close + 1) : text;
		}

		/// <summary>
		/// A path of the script, its \ turned into this machine's separator.
		/// </summary>
		private static string LocalPath(string path)
		{
			return path.Replace('\\', Path.DirectorySeparatorChar);
		}

		private static string SafeName(string title)
		{
			return title.Replace('/', '_').Replace('\\', '_');
		}
		#endregion
	}
}
