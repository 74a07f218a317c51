/*
 * Drives the AD agent configuration tool through its main window's controls and checks what ends
 * up in the registry, on the form and in the directory. The constructor and Dispose both delete
 * the agent's registry key, so each test sees only the values it writes itself, and the form is
 * disposed after every test. Run shows the form before acting, so the form's load step has filled
 * the fields by the time a test reads them. Tests that change directory objects create or restore
 * them themselves so that later runs start from the same state.
 */
extern alias ADAgentConfiguration;
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Linq;
using System.Windows.Forms;
using FenleRo.Utils;
using Xunit;
using static Security.Tests.Forms;
using AC = ADAgentConfiguration;

namespace Security.Tests
{
    // 002, the AD agent configuration tool (run under xvfb-run, with the slapd stand-in). The main
    // window's jobs are driven through its own buttons and menus; no licence is stored, so the
    // status always takes the licence's failing branch.
    [Collection("WinForms")]
    public class ADAgentConfigurationTests : IDisposable
    {
        /// <summary>
        /// This is the registry key under LocalMachine that the agent's settings live in. Stored
        /// reads it raw, bypassing RegHandle, so Assert.Equal(0, Stored(...)) also proves the value
        /// was written as an int, not as text.
        /// </summary>
        const string Key = @"SOFTWARE\FenleRo\PasswordSync\RemoteAgent";
        const string Ou = "ou=ConfigToolTest,dc=pwsync,dc=local";
        readonly AC::MainForm form = new AC::MainForm();

        public ADAgentConfigurationTests()
        {
            // With false as the second argument, a missing key is not an error, so the very first
            // run does not throw.
            Registry.LocalMachine.DeleteSubKey(Key, false);
        }

        public void Dispose()
        {
            form.Dispose();
            Registry.LocalMachine.DeleteSubKey(Key, false);
        }

        static void Write(string name, object value)
        {
            RegHandle reg = new RegHandle();
            reg.SubKey = Key;
            reg.WriteEx(name, value);
        }

        static object Stored(string name)
        {
            // OpenSubKey returns null when the key is absent, so this throws unless something has
            // already written the key. The tests call it only after Apply.
            return Registry.LocalMachine.OpenSubKey(Key).GetValue(name);
        }

        // Runs act on the shown main window. Each dialog that opens meanwhile is handed to
        // onDialog and then closed; the texts of message boxes are returned.
        List<string> Run(Action act, Action<Form> onDialog = null)
        {
            form.Show();
            return Forms.Messages(act, onDialog);
        }

        static Control Find(Control parent, string name)
        {
            // Single throws when no control, or more than one, has the name, so a renamed or
            // duplicated control fails the test instead of the wrong one being picked.
            return parent.Controls.Find(name, true).Single();
        }

        [Fact]
        public void MainWindowLoadsItsRegistrySettings()
        {
            Write("Location", "https://agent.pwsync.local:8911/PasswordSync/ChangePassword.aspx");
            Write("AuthServices", Ou);
            // Encrypted holds the authentication type, and a stored 1 must load as "Windows
            // Domain".
            Write("Encrypted", 1);

            // The empty action only shows the form, so the assertions see what loading put into
            // the fields.
            Run(() => { });

            Assert.Equal("https://agent.pwsync.local:8911/PasswordSync/ChangePassword.aspx", Field<TextBox>(form, "pathTextbox").Text);
            Assert.Equal(Ou, Field<TextBox>(form, "authTextbox").Text);
            Assert.Equal("Windows Domain", Field<ComboBox>(form, "authTypeCombobox").Text);
        }

        // RegHandle.Read gives "" for a missing value, so a first start loads, as NT4, and with no
        // licence stored the status shows the licence's failing branch.
        [Fact]
        public void MissingValuesLoadAsEmptyAndNT4_StatusShowsTheLicencesFailingBranch()
        {
            Run(() => { });

            Assert.Equal("", Field<TextBox>(form, "pathTextbox").Text);
            Assert.Equal("Windows NT4", Field<ComboBox>(form, "authTypeCombobox").Text);
            ToolStripStatusLabel status = Field<ToolStripStatusLabel>(form, "toolStripStatusLabel1");
            Assert.Equal("Invalid licence.", status.Text);
            Assert.Equal(System.Drawing.Color.Red, status.ForeColor);
        }

        [Fact]
        public void ApplyWritesTheSettingsAndReloadShowsThemBack()
        {
            List<string> messages = Run(() =>
            {
                Field<TextBox>(form, "pathTextbox").Text = "https://agent.pwsync.local:8912/PasswordSync/ChangePassword.aspx";
                Field<ComboBox>(form, "authTypeCombobox").Text = "Windows Domain";
                Field<Button>(form, "applyFormButton").PerformClick();
                // This text is typed but never applied, so Reload must replace it with the applied
                // URL from the registry, which the last assertion checks.
                Field<TextBox>(form, "pathTextbox").Text = "typed, not applied";
                Field<Button>(form, "reloadFormButton").PerformClick();
            });

            // There is no netsh here, so binding the certificate to the new URL's port fails to
            // start; Apply says so, not that the configuration was applied.
            Assert.Equal(new[] { "Cannot find the specified file" }, messages);
            // Apply stores the host part of the URL on its own, without the scheme, port or path.
            Assert.Equal("agent.pwsync.local", Stored("Host"));
            Assert.Equal("https://agent.pwsync.local:8912/PasswordSync/ChangePassword.aspx", Field<TextBox>(form, "pathTextbox").Text);
        }

        // The authentication type is stored as an int: 0 for NT4, 1 for any other text.
        [Fact]
        public void ApplyWritesTheAuthenticationTypeAs0Or1()
        {
            Run(() =>
            {
                Field<Button>(form, "applyFormButton").PerformClick();
                // This assertion runs between the two clicks. With a fresh key and nothing edited,
                // the combo box shows NT4, so the first Apply stores 0.
                Assert.Equal(0, Stored("Encrypted"));
                Field<ComboBox>(form, "authTypeCombobox").Text = "Windows Domain";
                Field<Button>(form, "applyFormButton").PerformClick();
            });

            Assert.Equal(1, Stored("Encrypted"));
        }

        [Fact]
        public void AuthoritativeBrowserListsTheDirectoryAndReturnsTheChosenDN()
        {
            // This creates the OU the browser must list. The finally block removes it with
            // DeleteTree even when an assertion fails, since adding an entry that already exists
            // fails in LDAP.
            DirectoryEntry ou = ADSIHandle.GetDirectoryContainer(null, null, null).Children.Add("ou=ConfigToolTest", "organizationalUnit");
            ou.Properties["objectClass"].Value = "organizationalUnit";
            ou.Properties["objectClass"].Add("extensibleObject");
            ou.Properties["distinguishedName"].Value = Ou;
            ou.CommitChanges();
            try
            {
                Run(() => Field<Button>(form, "authoritativeButton").PerformClick(), dialog =>
                {
                    TreeView tree = (TreeView)Find(dialog, "trvTarget");
                    // The root is selected first so that its children are listed before the OU
                    // node is looked up by its text.
                    tree.SelectedNode = tree.Nodes[0];
                    tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "ou=ConfigToolTest");
                    ((Button)Find(dialog, "btnOK")).PerformClick();
                });

                Assert.Equal(Ou, Field<TextBox>(form, "authTextbox").Text);

                // A node chosen again after its children were listed is returned too.
                Run(() => Field<Button>(form, "authoritativeButton").PerformClick(), dialog =>
                {
                    TreeView tree = (TreeView)Find(dialog, "trvTarget");
                    tree.SelectedNode = tree.Nodes[0];
                    tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "ou=ConfigToolTest");
                    // Going back to the root after its children were listed must return the root's
                    // own DN, not the child's.
                    tree.SelectedNode = tree.Nodes[0];
                    ((Button)Find(dialog, "btnOK")).PerformClick();
                });

                Assert.Equal("dc=pwsync,dc=local", Field<TextBox>(form, "authTextbox").Text);
            }
            finally
            {
                ou.DeleteTree();
            }
        }

        [Fact]
        public void ApplicationSyncLoadsAnObjectAndSavesAChangedValue()
        {
            string dn = "CN=Users,dc=pwsync,dc=local";
            List<string> messages = Run(() => Field<ToolStripMenuItem>(form, "applicationSyncToolStripMenuItem").PerformClick(), dialog =>
            {
                Find(dialog, "txtPath").Text = dn;
                ((Button)Find(dialog, "btnLoad")).PerformClick();
                DataGridView grid = (DataGridView)Find(dialog, "grdAttributes");
                grid.Rows.Add("description", "users of the test");
                ((Button)Find(dialog, "btnSave")).PerformClick();
            });

            Assert.Equal(new[] { "Saved." }, messages);
            DirectoryEntry users = ADSIHandle.GetOneObject(dn);
            // The value is read back from the directory, not from the dialog, so the assertion
            // proves that Save committed the change.
            Assert.Equal("users of the test", users.Properties["description"].Value);
            users.Properties["description"].Remove("users of the test");   // SetObject's "" does not clear it under Mono
            users.CommitChanges();
        }

        [Fact]
        public void ProfileWritesAStoredValueAndTheMainWindowReloadsIt()
        {
            Write("Location", "https://old.pwsync.local:8911/PasswordSync/ChangePassword.aspx");

            Run(() => Field<ToolStripMenuItem>(form, "profileToolStripMenuItem").PerformClick(), dialog =>
            {
                DataGridView grid = (DataGridView)dialog.Controls.OfType<DataGridView>().Single();
                // The Location row is found by its first cell and its second cell is edited. The
                // single Button is then clicked, and Single also checks that the dialog has
                // exactly one button.
                grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == "Location").Cells[1].Value = "https://new.pwsync.local:8911/PasswordSync/ChangePassword.aspx";
                dialog.Controls.OfType<Button>().Single().PerformClick();
            });

            Assert.Equal("https://new.pwsync.local:8911/PasswordSync/ChangePassword.aspx", Field<TextBox>(form, "pathTextbox").Text);
        }

        // The script editor opens from Service Sync only (see below), so it is shown here by itself.
        [Fact]
        public void ScriptEditorsTestRunsTheTypedScriptBeforeOK()
        {
            using (AC::EditorForm editor = new AC::EditorForm())
            {
                // The stored and typed scripts differ, so the expected "typed" value proves the
                // test run uses the text box contents and not the stored text.
                editor.SetStoredText("$mail = 'stored'");
                editor.SetEntries(new[] { "mail:x" });
                List<string> messages = Forms.Messages(() =>
                {
                    editor.Show();
                    Field<TextBox>(editor, "schemaSettings").Text = "$mail = 'typed'";
                    Field<Button>(editor, "btnUpdateAttributes").PerformClick();
                });

                Assert.Contains("mail=\ttyped\n", messages.Single());
            }
        }

        [Fact]
        public void AboutLicenseShowsTheMachineALicenceIsMadeFor()
        {
            string text = null;
            Run(() => Field<ToolStripMenuItem>(form, "aboutLicenseToolStripMenuItem").PerformClick(),
                dialog => text = dialog.Controls.OfType<Label>().Single().Text);

            // The licence text must contain the machine name in upper case.
            Assert.Contains(Environment.MachineName.ToUpper(), text);
        }

        [Fact]
        public void HelpShowsWhatTheSettingsAre()
        {
            string text = null;
            Run(() => Field<ToolStripMenuItem>(form, "helpToolStripMenuItem").PerformClick(),
                dialog => text = dialog.Controls.OfType<TextBox>().Single().Text);

            Assert.Contains("Password Change URL", text);
        }

        // MainForm2 reads every name through StringResolver.Resolve, whose encrypted resource is
        // not in the project.
        [Fact]
        public void ServiceSyncStopsAtTheFirstHiddenString()
        {
            form.Show();
            // ThrowsAny accepts any exception type, so the stack-trace checks below tell this
            // failure apart from others. It must happen in StringResolver.GetString while
            // MainForm2 is being constructed.
            Exception ex = Assert.ThrowsAny<Exception>(() => Field<ToolStripMenuItem>(form, "serviceSyncToolStripMenuItem").PerformClick());

            Assert.Contains("StringResolver.GetString", ex.StackTrace);
            Assert.Contains("MainForm2..ctor", ex.StackTrace);
        }
    }
}
