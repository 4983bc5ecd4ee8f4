using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Galmevan.BeeKit.CodeBaseAdaptation;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EditorTests
{
    /// <summary>
    /// Answers modal dialogs from inside a test: the steps run one after another on a UI timer
    /// while the dialog's loop runs, each repeated until it returns true. Whatever is still open
    /// after the time limit is closed and recorded in Messages, so no test hangs; a test that
    /// shows a form without steps calls Answer() for that limit alone.
    /// </summary>
    internal static class Ui
    {
        public static ComponentBase Load(string file)
        {
            return new ComponentBase(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "codebase", file));
        }

        private static System.Windows.Forms.Timer timer;

        public static void Answer(params Func<bool>[] steps)
        {
            if (timer != null)
            {
                timer.Dispose();
            }
            int next = 0;
            bool posted = false;
            DateTime limit = DateTime.Now.AddSeconds(20);
            System.Windows.Forms.Timer current = timer = new System.Windows.Forms.Timer();
            current.Interval = 50;
            current.Tick += (sender, e) =>
            {
                if (DateTime.Now > limit)
                {
                    current.Dispose();
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList())
                    {
                        Messages.Add("left open: " + (MessageText(form) ?? form.Text));
                        form.Close();
                    }
                }
                else if (next < steps.Length && !posted)
                {
                    // The step runs outside the timer, so that a message box it opens gets the
                    // following steps from its own loop.
                    posted = true;
                    SynchronizationContext.Current.Post(state =>
                    {
                        int at = next++;
                        posted = false;
                        try
                        {
                            if (!steps[at]() && next == at + 1)
                            {
                                next = at;
                            }
                        }
                        catch (Exception ex)
                        {
                            Messages.Add("step failed: " + ex.Message);
                            next = steps.Length;
                        }
                    }, null);
                }
            };
            current.Start();
        }

        public static T Shown<T>() where T : Form
        {
            return Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
        }

        /// <summary>The texts of the message boxes answered so far.</summary>
        public static readonly List<string> Messages = new List<string>();

        /// <summary>A step that waits for a message box, records its text and closes it, or clicks the button given.</summary>
        public static Func<bool> DismissMessage(string button = null)
        {
            return () =>
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && MessageText(f) != null);
                if (box == null) return false;
                Messages.Add(MessageText(box));
                if (button == null) box.Close();
                else box.Controls.OfType<Button>().Single(b => b.Text == button).PerformClick();
                return true;
            };
        }

        /// <summary>The text of a message box (Mono's MessageBoxForm), or null for another form.</summary>
        private static string MessageText(Form form)
        {
            FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
            return text == null ? null : (string)text.GetValue(form);
        }

        /// <summary>A step that answers the open file dialog with this file and its Open or Save button.</summary>
        public static Func<bool> AnswerFileDialog(string path)
        {
            return () =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == "DialogForm");
                if (dialog == null) return false;
                dialog.Controls.OfType<ComboBox>().Single(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                dialog.Controls.OfType<Button>().Single(b => b.Text == "Save" || b.Text == "Open").PerformClick();
                return true;
            };
        }

        public static T Get<T>(Control form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }
    }
}
