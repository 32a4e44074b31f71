using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Elrora.Tests
{
	/// <summary>
	/// Drives Windows Forms from a test: pumps messages and answers dialogs through their own buttons.
	/// </summary>
	internal static class Ui
	{
		/// <summary>
		/// Controls made from now on install no Windows Forms context on their thread. A pool thread that
		/// showed a dialog (a work step's message) would keep it, and Mono's web requests whose
		/// continuations later run there would post to a pump that never comes.
		/// </summary>
		static Ui()
		{
			WindowsFormsSynchronizationContext.AutoInstall = false;
		}

		/// <summary>Pumps messages until done() holds, and fails after the timeout.</summary>
		public static void PumpUntil(Func<bool> done, int seconds = 60)
		{
			DateTime end = DateTime.Now.AddSeconds(seconds);
			while (!done())
			{
				if (DateTime.Now > end)
					throw new TimeoutException("The forms did not reach the expected state in time.");
				Application.DoEvents();
				Thread.Sleep(10);
			}
		}

		/// <summary>Clicks the button of the form whose text is given ('&amp;' ignored).</summary>
		public static void Click(Control parent, string text)
		{
			Button button = Find<Button>(parent, b => b.Text.Replace("&", "") == text);
			if (button == null)
				throw new InvalidOperationException("No button '" + text + "' on " + parent.Text);
			button.PerformClick();
		}

		/// <summary>The first control below parent of the given type that matches.</summary>
		public static T Find<T>(Control parent, Func<T, bool> match = null) where T : Control
		{
			foreach (Control c in parent.Controls)
			{
				T t = c as T;
				if (t != null && (match == null || match(t)))
					return t;
				T inner = Find<T>(c, match);
				if (inner != null)
					return inner;
			}
			return null;
		}

		/// <summary>The text a dialog shows: its caption, its labels and a message box's message.</summary>
		public static string TextOf(Form form)
		{
			List<string> parts = new List<string> { form.Text };
			for (Type t = form.GetType(); t != typeof(Form); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (f.FieldType == typeof(string))
						parts.Add(f.GetValue(form) as string);
			AddLabels(form, parts);
			return string.Join("\n", parts.Where(p => !string.IsNullOrEmpty(p)));
		}

		private static void AddLabels(Control parent, List<string> parts)
		{
			foreach (Control c in parent.Controls)
			{
				if (c is Label)
					parts.Add(c.Text);
				AddLabels(c, parts);
			}
		}
	}

	/// <summary>
	/// While it lives, answers each dialog that opens, on any thread, by clicking the button that
	/// the answer function names for it (null leaves the dialog open), and keeps each dialog's text.
	/// </summary>
	internal sealed class DialogAnswerer : IDisposable
	{
		private readonly System.Windows.Forms.Timer _timer = new System.Windows.Forms.Timer();
		private readonly Func<Form, string> _answer;
		private readonly HashSet<Form> _done = new HashSet<Form>();
		public readonly List<string> Seen = new List<string>();

		public DialogAnswerer(Func<Form, string> answer, params Form[] ignore)
		{
			_answer = answer;
			foreach (Form f in ignore)
				_done.Add(f);
			_timer.Interval = 100;
			_timer.Tick += delegate { AnswerOpenDialogs(); };
			_timer.Start();
		}

		private void AnswerOpenDialogs()
		{
			foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
			{
				if (_done.Contains(form) || !form.Visible)
					continue;
				string button = _answer(form);
				if (button == null)
					continue;
				_done.Add(form);
				lock (Seen)
					Seen.Add(Ui.TextOf(form));
				form.BeginInvoke((MethodInvoker)delegate { Ui.Click(form, button); });
			}
		}

		public void Dispose()
		{
			_timer.Dispose();
		}
	}
}
