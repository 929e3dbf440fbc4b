using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Tests.Helpers
{
    /// <summary>
    /// Answers the modal dialogs a command opens: a timer looks through the open forms; message
    /// boxes are answered with their first button and their text noted, file dialogs get the next path of the queue (null
    /// cancels), and each of the plug-in's own forms is handed once to the test's handler.
    /// </summary>
    public sealed class Dialogs : IDisposable
    {
        readonly Timer timer = new Timer { Interval = 100 };
        readonly HashSet<Form> handled = new HashSet<Form>();
        readonly Queue<string> files;

        public Dialogs(Action<Form> handler, params string[] files)
        {
            this.files = new Queue<string>(files);
            timer.Tick += (s, e) =>
            {
                handled.RemoveWhere(f => !f.Visible);
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (!form.Visible || !handled.Add(form)) continue;
                    string kind = form.GetType().FullName;
                    // A message box or file dialog may be shown again: it is answered each time.
                    if (kind.EndsWith("MessageBoxForm")) form.BeginInvoke((Action)(() => { CloseMessage(form); handled.Remove(form); }));
                    else if (kind.EndsWith("DialogForm")) form.BeginInvoke((Action)(() => { AnswerFile(form); handled.Remove(form); }));
                    else form.BeginInvoke((Action)(() => handler(form)));
                }
            };
            timer.Start();
        }

        /// <summary>The texts of the message boxes shown so far.</summary>
        public List<string> Messages { get; } = new List<string>();

        void CloseMessage(Form form)
        {
            FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            Messages.Add((string)text?.GetValue(form) ?? form.Text);
            // The first button: OK, or Yes where the box asks.
            Button first = All(form).OfType<Button>().FirstOrDefault();
            if (first != null) first.PerformClick();
            else form.Close();
        }

        void AnswerFile(Form form)
        {
            string path = files.Count > 0 ? files.Dequeue() : null;
            Control[] controls = All(form).ToArray();
            if (path == null) { Button(form, "Cancel").PerformClick(); return; }
            Control label = controls.First(c => c is Label && c.Text.Replace("&", "") == "File name:");
            Control box = controls.OfType<ComboBox>().OrderBy(c => Math.Abs(c.Top - label.Top)).First();
            box.Text = path;
            (Button(form, "Save") ?? Button(form, "Open")).PerformClick();
        }

        static Button Button(Form form, string text) =>
            All(form).OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == text);

        /// <summary>Every control on the form, nested ones included.</summary>
        public static IEnumerable<Control> All(Control root) =>
            root.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        /// <summary>The form's control of that name.</summary>
        public static T Find<T>(Control root, string name) where T : Control =>
            All(root).OfType<T>().First(c => c.Name == name);

        public void Dispose()
        {
            timer.Stop();
            timer.Dispose();
        }
    }
}
