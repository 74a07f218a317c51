using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Security.Tests
{
    // What the WinForms tests share: reading a form's fields, and closing the message boxes and
    // dialogs that open while a test drives a form.
    static class Forms
    {
        public const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        public static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, Any).GetValue(o);
        }

        // Runs show. Each message box that opens meanwhile is closed and its text returned; each other
        // modal dialog is, if onDialog is given, handed to it and then closed.
        public static List<string> Messages(Action show, Action<Form> onDialog = null)
        {
            List<string> messages = new List<string>();
            HashSet<Form> handled = new HashSet<Form>();
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && handled.Add(f)).ToArray())
                {
                    if (f.GetType().Name == "MessageBoxForm")
                    {
                        messages.Add((string)f.GetType().GetField("msgbox_text", Any).GetValue(f));
                        f.Close();
                    }
                    else if (onDialog != null)
                    {
                        // Outside the tick, so that the timer can close the dialog's own boxes.
                        f.BeginInvoke((Action)delegate { onDialog(f); f.Close(); });
                    }
                }
            };
            timer.Start();
            show();
            timer.Stop();
            return messages;
        }
    }
}
