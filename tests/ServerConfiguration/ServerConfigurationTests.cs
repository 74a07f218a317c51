extern alias ServerConfiguration;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FenleRo.Utils;
using Xunit;
using SC = ServerConfiguration;

namespace Security.Tests
{
    // 008, the server configuration tool (run under xvfb-run). Its main window and most forms read
    // their names through StringDecoder.DecodeString, whose encrypted resource is not in the
    // project; these tests cover what runs without a hidden string.
    public class ServerConfigurationTests
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, Any).GetValue(o);
        }

        // Shows the form modally, runs act once it is shown, then closes it; returns the texts of
        // the message boxes that act raised (each is closed as it appears).
        static List<string> Run(Form form, Action act)
        {
            List<string> messages = new List<string>();
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                    if (f.GetType().Name == "MessageBoxForm")
                    {
                        messages.Add((string)f.GetType().GetField("msgbox_text", Any).GetValue(f));
                        f.Close();
                    }
            };
            form.Shown += delegate { timer.Start(); act(); form.Close(); };
            form.ShowDialog();
            timer.Stop();
            return messages;
        }

        [Fact]
        public void MainWindowStopsAtTheFirstHiddenString()
        {
            Exception ex = Assert.ThrowsAny<Exception>(() => new SC::MainForm2());
            Assert.Contains("StringDecoder.DecodeString", ex.StackTrace);
            Assert.Contains("MainForm2.InitializeComponent", ex.StackTrace);
        }

        [Fact]
        public void ActivationRefusesAKeyThatDoesNotDecryptAndStoresNothing()
        {
            RegHandle reg = new RegHandle();
            reg.SubKey = SC::PW.Business.Constants.KEY_PW + SC::PW.Business.Constants.KEY_LICENSE_TYPE;
            string before = reg.Read(SC::PW.Business.Constants.KEY_LICENSE_NAME);

            SC::ActivationForm form = new SC::ActivationForm();
            List<string> messages = Run(form, () =>
            {
                Field<TextBox>(form, "txtBoxLicence").Text = "not-a-licence-key";
                Field<Button>(form, "btnAdd").PerformClick();
            });

            Assert.Equal(new[] { "License_Failed_Invalid" }, messages);
            Assert.Equal(before, reg.Read(SC::PW.Business.Constants.KEY_LICENSE_NAME));
        }

        [Fact]
        public void UserCreationRefusesPasswordsThatDiffer()
        {
            SC::UserCreationForm form = new SC::UserCreationForm();
            List<string> messages = Run(form, () =>
            {
                Field<TextBox>(form, "userNameTextBox").Text = "tester";
                Field<TextBox>(form, "passwordTextBox").Text = "one";
                Field<TextBox>(form, "confirmPasswordTextBox").Text = "two";
                Field<Button>(form, "saveButton").PerformClick();
            });

            Assert.Equal(new[] { "两次输入密码不一致!" }, messages);
        }

        // GroupMembershipForm's column sort: compares the texts of the chosen column, and the
        // list view's Sorting decides the direction.
        [Fact]
        public void MemberComparerSortsOnTheChosenColumnInTheListViewsOrder()
        {
            ListView list = new ListView();
            ListViewItem a = list.Items.Add(new ListViewItem(new[] { "b", "1" }));
            ListViewItem b = list.Items.Add(new ListViewItem(new[] { "a", "2" }));
            SC::ListViewItemComparer comparer = new SC::ListViewItemComparer();
            comparer.SetSortColumn(1);

            list.Sorting = SortOrder.Ascending;
            int ascending = comparer.Compare(a, b);
            list.Sorting = SortOrder.Descending;
            int descending = comparer.Compare(a, b);

            Assert.Equal(-Math.Sign(ascending), Math.Sign(descending));
            Assert.Equal(Math.Sign(string.Compare("1", "2")), Math.Sign(descending));
            Assert.Equal(0, comparer.Compare(a, "not an item"));
        }
    }
}
