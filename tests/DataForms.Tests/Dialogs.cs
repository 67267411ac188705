using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace DataForms.Tests
{
	/// <summary>
	/// Answers the modal dialogs (message boxes, login and choice dialogs) that a call opens, so no
	/// dialog stays open under Xvfb: each dialog, in the order it opens, goes to the next answer; a
	/// dialog with no answer left is closed.
	/// </summary>
	public static class Dialogs
	{
		/// <summary>Runs <paramref name="trigger"/> and returns the text of each dialog it opened.</summary>
		public static List<string> Run(Action trigger, params Action<Form>[] answers)
		{
			List<string> seen = new List<string>();
			// Dialogs already open belong to an outer Run.
			HashSet<Form> handled = new HashSet<Form>();
			foreach (Form form in Application.OpenForms)
			{
				handled.Add(form);
			}
			Exception failure = null;
			int next = 0;
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
				{
					if (!form.Modal || !form.Visible || handled.Contains(form))
					{
						continue;
					}
					handled.Add(form);
					seen.Add(TextOf(form));
					try
					{
						if (next < answers.Length)
						{
							answers[next++](form);
						}
						else
						{
							form.Close();
						}
					}
					catch (Exception ex)
					{
						failure = failure ?? ex;
						form.Close();
					}
					break;
				}
			};
			timer.Start();
			try
			{
				trigger();
			}
			finally
			{
				timer.Stop();
				timer.Dispose();
			}
			if (failure != null)
			{
				throw new InvalidOperationException("Answering a dialog failed", failure);
			}
			return seen;
		}

		/// <summary>Clicks the dialog's button whose text, without the &amp; mnemonic, is <paramref name="text"/>.</summary>
		public static Action<Form> Click(string text)
		{
			return delegate(Form form) { Button(form, text).PerformClick(); };
		}

		public static Button Button(Control parent, string text)
		{
			foreach (Control control in parent.Controls)
			{
				if (control is Button && control.Text.Replace("&", "") == text)
				{
					return (Button)control;
				}
			}
			throw new InvalidOperationException("No button '" + text + "' on " + parent.Text);
		}

		/// <summary>Types a path into a file dialog's file name box and clicks Open.</summary>
		public static Action<Form> ChooseFile(string path)
		{
			return delegate(Form form)
			{
				foreach (Control control in form.Controls)
				{
					if (control is ComboBox && ((ComboBox)control).DropDownStyle == ComboBoxStyle.DropDown)
					{
						control.Text = path;
					}
				}
				Button(form, "Open").PerformClick();
			};
		}

		/// <summary>A message box's message (Mono paints it from a private field), else the title.</summary>
		private static string TextOf(Form form)
		{
			FieldInfo field = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
			return field != null ? (string)field.GetValue(form) : form.Text;
		}

		/// <summary>Calls a form's private event handler as its menu item or button would.</summary>
		public static void Handler(object target, string name)
		{
			target.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(target, new object[] { null, EventArgs.Empty });
		}

		public static T Field<T>(object target, string name)
		{
			return (T)target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(target);
		}
	}
}
