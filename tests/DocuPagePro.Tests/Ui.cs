namespace DocuPagePro.Tests
{
	using System;
	using System.Collections.Concurrent;
	using System.Collections.Generic;
	using System.Reflection;
	using System.Runtime.ExceptionServices;
	using System.Threading;
	using System.Windows.Forms;

	/// <summary>
	/// Runs test code on one UI thread, as the program runs on one.
	/// </summary>
	public static class Ui
	{
		private static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();

		static Ui()
		{
			Thread t = new Thread(() => { foreach (Action a in work.GetConsumingEnumerable()) a(); });
			t.IsBackground = true;
			t.SetApartmentState(ApartmentState.STA);
			t.Start();
		}

		public static void Run(Action act)
		{
			Exception err = null;
			ManualResetEventSlim done = new ManualResetEventSlim();
			work.Add(() => { try { act(); } catch (Exception e) { err = e; } finally { done.Set(); } });
			if (!done.Wait(TimeSpan.FromSeconds(60)))
			{
				throw new TimeoutException("the UI thread did not come back");
			}
			if (err != null)
			{
				ExceptionDispatchInfo.Capture(err).Throw();
			}
		}

		/// <summary>
		/// Calls a private member, as a menu or button of the form does.
		/// </summary>
		public static object Call(object target, string method, params object[] args)
		{
			try
			{
				return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		/// <summary>
		/// Clicks a menu item or button through its handler.
		/// </summary>
		public static void Click(object target, string handler)
		{
			Call(target, handler, target, EventArgs.Empty);
		}

		/// <summary>
		/// Moves the mouse or presses keys through the X server (xdotool), as a user does, and lets
		/// the program take them.
		/// </summary>
		public static void Xdotool(string arguments)
		{
			System.Diagnostics.Process.Start("xdotool", arguments).WaitForExit();
			for (int i = 0; i < 25; i++)
			{
				Thread.Sleep(20);
				Application.DoEvents();
			}
		}

		public static T Get<T>(object target, string field)
		{
			return (T) target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(target);
		}
	}

	/// <summary>
	/// Answers the modal windows that the program opens, in order, as a user would, and records
	/// what each one showed. A window with no answer left, or that the answer does not fit, is closed.
	/// </summary>
	public class Dialogs : IDisposable
	{
		public readonly List<string> Seen = new List<string>();
		private readonly Queue<Action<Form>> answers;
		private readonly List<Form> handled = new List<Form>();
		private readonly List<Form> earlier = new List<Form>();
		private readonly Control pump = new Control();
		private readonly System.Threading.Timer timer;
		private bool disposed;

		/// <summary>
		/// Looks for a new window every 50 ms, by a message posted to the UI thread from another
		/// thread: a message wakes the modal loop that waits for it.
		/// </summary>
		public Dialogs(params Action<Form>[] answers)
		{
			this.answers = new Queue<Action<Form>>(answers);
			// Windows of earlier steps, still closing, are not this step's.
			foreach (Form f in Application.OpenForms)
			{
				this.earlier.Add(f);
			}
			this.pump.CreateControl();
			this.timer = new System.Threading.Timer(_ =>
			{
				try
				{
					this.pump.BeginInvoke(new MethodInvoker(this.Tick));
				}
				catch (Exception)
				{
				}
			}, null, 50, 50);
		}

		public int Left
		{
			get { return this.answers.Count; }
		}

		public string All
		{
			get { return String.Join("\n", this.Seen); }
		}

		private void Tick()
		{
			// A look already posted when the step ended is not this driver's any more.
			if (this.disposed)
			{
				return;
			}
			this.handled.RemoveAll(f => !f.Visible);
			Form top = null;
			foreach (Form f in Application.OpenForms)
			{
				if (f.Visible && f.Modal && !f.IsDisposed && !this.handled.Contains(f) && !this.earlier.Contains(f))
				{
					top = f;
				}
			}
			if (top == null)
			{
				return;
			}
			this.handled.Add(top);
			this.Seen.Add(Describe(top));
			try
			{
				if (this.answers.Count == 0)
				{
					throw new InvalidOperationException("no answer left");
				}
				this.answers.Dequeue()(top);
			}
			catch (Exception e)
			{
				// Closed, so that the test goes on to fail on what it expected.
				this.Seen.Add("not answered: " + e.Message);
				top.Close();
			}
		}

		private static string Describe(Form f)
		{
			FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
			if (text != null)
			{
				return "MessageBox: " + text.GetValue(f);
			}
			List<string> labels = new List<string>();
			Walk(f, c => { if (c is Label) labels.Add(c.Text); });
			return f.GetType().Name + ": " + f.Text + " | " + String.Join(" | ", labels);
		}

		private static void Walk(Control c, Action<Control> act)
		{
			foreach (Control child in c.Controls)
			{
				act(child);
				Walk(child, act);
			}
		}

		private static T Find<T>(Form f, Func<T, bool> match) where T : Control
		{
			T found = null;
			Walk(f, c => { if (found == null && c is T && match((T) c)) found = (T) c; });
			if (found == null)
			{
				throw new InvalidOperationException("no such control on " + f.Text);
			}
			return found;
		}

		/// <summary>
		/// Clicks the button with this text.
		/// </summary>
		public static Action<Form> Press(string button)
		{
			return f => Find<Button>(f, b => b.Text.Replace("&", "") == button).PerformClick();
		}

		/// <summary>
		/// Fills the visible text boxes in tab order, then OK.
		/// </summary>
		public static Action<Form> Type(params string[] values)
		{
			return f =>
			{
				List<TextBox> boxes = new List<TextBox>();
				Walk(f, c => { if (c is TextBox && c.Visible) boxes.Add((TextBox) c); });
				boxes.Sort((a, b) => a.TabIndex.CompareTo(b.TabIndex));
				for (int i = 0; i < values.Length; i++)
				{
					boxes[i].Text = values[i];
				}
				Press("OK")(f);
			};
		}

		/// <summary>
		/// Picks an item of the visible list or combo box, then OK.
		/// </summary>
		public static Action<Form> Pick(string item)
		{
			return f =>
			{
				ListControl list = Find<ListControl>(f, c => c.Visible && (c is ListBox || c is ComboBox));
				if (list is ListBox)
				{
					((ListBox) list).SelectedItem = item;
				}
				else
				{
					((ComboBox) list).SelectedItem = item;
				}
				Press("OK")(f);
			};
		}

		/// <summary>
		/// Chooses a file in the file dialog, as typed into its name box.
		/// </summary>
		public static Action<Form> File(string path)
		{
			return f =>
			{
				Find<ComboBox>(f, c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
				Press("Open")(f);
			};
		}

		/// <summary>
		/// Anything else a user does with the window.
		/// </summary>
		public static Action<Form> Do(Action<Form> act)
		{
			return act;
		}

		public void Dispose()
		{
			this.disposed = true;
			this.timer.Dispose();
			this.pump.Dispose();
		}
	}
}
