extern alias ServerConfiguration;
using System;
using System.Collections;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using FenleRo.Utils;
using Xunit;
using static Security.Tests.Forms;
using SC = ServerConfiguration;

namespace Security.Tests
{
    // 008, the server configuration tool (run under xvfb-run). Its main window and most forms read
    // their names through StringDecoder.DecodeString, whose encrypted resource is not in the
    // project; these tests cover what runs without a hidden string.
    [Collection("WinForms")]
    public class ServerConfigurationTests
    {
        // In the slapd stand-in (stubs/ldap).
        const string Users = "CN=Users,dc=pwsync,dc=local";

        static string NewName(string prefix)
        {
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        // Shows the form modally, runs act once it is shown, then closes it; returns the texts of
        // the message boxes that act raised (each is closed as it appears).
        static List<string> Run(Form form, Action act)
        {
            form.Shown += delegate { act(); form.Close(); };
            return Forms.Messages(() => form.ShowDialog());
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

        // UserCreationForm's save: the user is created under the chosen container with the form's
        // attributes, its password set never to expire, and it joins the group named by the
        // registry value software\lanrovik\syncserver\ou.
        [Fact]
        public void UserCreationCreatesTheUserAndAddsItToTheConfiguredGroup()
        {
            string groupName = NewName("g"), userName = NewName("u");
            string groupDN = "CN=" + groupName + "," + Users;
            ADSIHandle.CreateGroup(groupName, new Hashtable(), Users).Close();
            IDisposable setting = ServiceRun.Setting("software\\lanrovik\\syncserver", "ou", groupDN);

            SC::UserCreationForm form = new SC::UserCreationForm();
            List<string> messages = Run(form, () =>
            {
                Field<TextBox>(form, "userNameTextBox").Text = userName;
                Field<TextBox>(form, "fullNameTextBox").Text = "Test User";
                Field<TextBox>(form, "passwordTextBox").Text = "Secret1!";
                Field<TextBox>(form, "confirmPasswordTextBox").Text = "Secret1!";
                Field<TextBox>(form, "domainTextBox").Text = "pwsync.local";
                Field<TextBox>(form, "profilePathTextBox").Text = Users;
                Field<Button>(form, "saveButton").PerformClick();
            });

            Assert.Equal(new[] { "用户创建成功!" }, messages);
            Hashtable user = ADSIHandle.GetOneObject("CN=" + userName + "," + Users, new[] { "displayName", "userPrincipalName", "co", "userAccountControl", "memberOf" });
            Assert.Equal("Test User", user["displayName"]);
            Assert.Equal(userName + "@pwsync.local", user["userPrincipalName"]);
            Assert.Equal("037", user["co"]);
            Assert.Equal(0x10000, int.Parse((string)user["userAccountControl"]) & 0x10000);
            Assert.Equal(groupDN.ToLower(), ((string)user["memberOf"]).ToLower());
            setting.Dispose();
            ADSIHandle.DeleteObject("CN=" + userName + "," + Users);
            ADSIHandle.DeleteObject(groupDN);
        }

        // DirectoryTreeView on a top entry that holds a users container: the tree shows it, and
        // selecting a node sets the search path, also for a node whose children are listed already.
        [Fact]
        public void DirectoryTreeShowsTheUsersContainerAndSelectsAnyNodesPath()
        {
            string name = NewName("t"), top = "CN=" + name + "," + Users;
            ADSIHandle.CreateObject("container", name, null, Users, null, null).Close();
            ADSIHandle.CreateObject("container", "Users", null, top, null, null).Close();
            SC::DirectoryTreeView tree = new SC::DirectoryTreeView();
            tree.SetServerName((Environment.GetEnvironmentVariable("PWSYNC_LDAP_SERVER") ?? "localhost:389") + "/" + top);
            tree.SetFilterClass("container");
            Form form = new Form();
            form.Controls.Add(tree);
            TreeView view = Field<TreeView>(tree, "treeView");
            string usersPath = null, topPath = null;
            Run(form, () =>
            {
                view.SelectedNode = view.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text.ToLower() == "cn=users");
                usersPath = tree.GetSearchPath();
                view.SelectedNode = view.Nodes[0];
                topPath = tree.GetSearchPath();
            });

            ADSIHandle.DeleteObject(top);
            Assert.Equal("CN=Users," + top, usersPath, ignoreCase: true);
            Assert.Equal(top, topPath, ignoreCase: true);
        }

        // MemberSearchForm.Query walks the member values of the search base (slip: it walked its
        // objectClass values). The form itself cannot be made without the hidden strings, so Query
        // runs on an uninitialised instance.
        [Fact]
        public void MemberSearchWalksTheBasesMembers()
        {
            SC::MemberSearchForm form = (SC::MemberSearchForm)FormatterServices.GetUninitializedObject(typeof(SC::MemberSearchForm));
            GC.SuppressFinalize(form);
            FieldInfo searchBase = typeof(SC::MemberSearchForm).GetField("m_strSearchBase", Any);
            typeof(SC::MemberSearchForm).GetField("builtList", Any).SetValue(form, new ListView());
            MethodInfo query = typeof(SC::MemberSearchForm).GetMethod("Query", Any);

            // No members: nothing is searched.
            searchBase.SetValue(form, Users);
            Assert.Equal(0, query.Invoke(form, new object[] { null }));

            // One member: it is searched, which needs the hidden attribute names.
            string groupName = NewName("g"), userName = NewName("m");
            DirectoryEntry user = ADSIHandle.CreateUser(userName, new Hashtable(), Users, "Secret1!");
            ADSIHandle.CreateGroup(groupName, new Hashtable(), Users).Close();
            ADSIHandle.AddUserToGroup(user.Properties["objectSid"].Value.ToString(), "CN=" + groupName + "," + Users).Close();
            searchBase.SetValue(form, "CN=" + groupName + "," + Users);
            Exception ex = Assert.Throws<TargetInvocationException>(() => query.Invoke(form, new object[] { null })).InnerException;
            Assert.Contains("MemberSearchForm.ShowItemInList", ex.StackTrace);
            Assert.Contains("StringDecoder.DecodeString", ex.StackTrace);
            ADSIHandle.DeleteObject(user.Path);
            ADSIHandle.DeleteObject("CN=" + groupName + "," + Users);
        }
    }
}
