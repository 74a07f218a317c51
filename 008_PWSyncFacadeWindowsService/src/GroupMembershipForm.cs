/*
 * A Windows Forms dialog that lists directory objects for the members of a group whose path is
 * read from the registry, and lets the user add or remove them from an entry's "member" values
 * through a right-click menu. The constructor reads groupDN and fills the type combo box, then
 * MembersForm_Load builds the context menu and runs QueryAD with no match text. QueryAD walks
 * either every member of groupDN or the one path set through SetSelectedPath, and LoadADMember
 * searches the directory for each and adds one row per result with its membership status. Both
 * menu handlers read subitems 1 and 2 of the selected rows, change the entry named in subitem 1,
 * commit right away and update subitem 6.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using FenleRo.Utils;
using System.DirectoryServices;

public sealed partial class GroupMembershipForm : Form
{
    private System.ComponentModel.IContainer components;
    /// <summary>
    /// Shown by the MouseDown handler only when the right click lands on a row; its items are added
    /// by BuildContextMenu.
    /// </summary>
    private ContextMenu panelRightContext = new ContextMenu();
    private Panel panelLeft;
    private ListView listView;
    private ColumnHeader chUserName;
    private ColumnHeader chDisplayName;
    private ColumnHeader chAccountName;
    private Panel panelButtom;
    private ColumnHeader chClass;
    private Button btnBack;
    private Button btnAdd;
    private Panel panel1;
    private Button btnQry;
    private ColumnHeader chOrgName;
    private ColumnHeader chMemberOf;
    private ColumnHeader chExpand;
    private ComboBox cobType;
    private Label label1;
    private TextBox txtQryInfo;
    private ColumnHeader chOuName;
    private RegHandle registerHandle;
    private string groupDN = string.Empty;
    /// <summary>
    /// When non-empty, QueryAD loads only this path, and both menu handlers skip rows whose subitem
    /// 1 equals it, ignoring case.
    /// </summary>
    string selUser = string.Empty;

    public GroupMembershipForm()
    {
        // Settings are read from this registry key; ShowError is set before the first Read so a
        // failed read is reported.
        registerHandle = new RegHandle();
        registerHandle.SubKey = "SOFTWARE\\FenleRo\\PowerSync3";
        registerHandle.ShowError = true;

        // groupDN names the group whose members QueryAD lists; if it stays empty, QueryAD
        // shows an empty list.
        if (string.IsNullOrEmpty(groupDN)) groupDN = registerHandle.Read("GroupStructure");
        //
        // Required for Windows Form Designer support
        //
        InitializeComponent();

        // Keys are the values copied into the search box; values are the texts shown in the combo
        // box.
        Dictionary<string, string> types = new Dictionary<string,string>();

        // Dictionary.Add throws on a duplicate key, so each key here must stay distinct or the
        // constructor fails.
        types.Add(string.Empty, resManager.GetString("MembersControl_0"));
        types.Add("Administrator", resManager.GetString("MembersControl_1"));
        types.Add("Account Operator", resManager.GetString("MembersControl_2"));
        types.Add("Print Operator", resManager.GetString("MembersControl_3"));
        types.Add("Backup Operator", resManager.GetString("MembersControl_4"));
        types.Add("Server Operator", "Server Operator");
        types.Add("Domain Admins", resManager.GetString("MembersControl_6"));
        types.Add("Domain Users", resManager.GetString("MembersControl_7"));

        // Setting DataSource replaces the single item the designer added, and selecting the empty
        // key leaves the search box blank.
        cobType.DataSource = new BindingSource(types, null);
        // "Value" and "Key" are the KeyValuePair properties that the BindingSource exposes for
        // each dictionary entry.
        cobType.DisplayMember = "Value";
        cobType.ValueMember = "Key";
        cobType.SelectedValue = string.Empty;
        // Runs after the binding, so any text that the SelectedIndexChanged handler wrote while
        // the data source and selection were being set is cleared.
        txtQryInfo.Text = string.Empty;
    }

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        // The container is disposed only when disposing and it is set; base.Dispose always runs.
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// The order in Columns.AddRange fixes which column each subitem from LoadADMember falls under;
    /// subitem 1, the member path, sits under the zero-width chDisplayName column, so it is hidden
    /// but still readable by the menu handlers. Each column click installs a new comparer, flips
    /// Sorting and sorts on the clicked column, so clicking twice reverses the order.
    /// </summary>
    private void InitializeComponent()
    {
        this.panelLeft = new System.Windows.Forms.Panel();
        this.listView = new System.Windows.Forms.ListView();
        this.chUserName = new System.Windows.Forms.ColumnHeader();
        this.chClass = new System.Windows.Forms.ColumnHeader();
        this.chAccountName = new System.Windows.Forms.ColumnHeader();
        this.chDisplayName = new System.Windows.Forms.ColumnHeader();
        this.chOrgName = new System.Windows.Forms.ColumnHeader();
        this.chOuName = new System.Windows.Forms.ColumnHeader();
        this.chMemberOf = new System.Windows.Forms.ColumnHeader();
        this.chExpand = new System.Windows.Forms.ColumnHeader();
        this.panel1 = new System.Windows.Forms.Panel();
        this.txtQryInfo = new System.Windows.Forms.TextBox();
        this.btnQry = new System.Windows.Forms.Button();
        this.cobType = new System.Windows.Forms.ComboBox();
        this.label1 = new System.Windows.Forms.Label();
        this.panelButtom = new System.Windows.Forms.Panel();
        this.btnBack = new System.Windows.Forms.Button();
        this.btnAdd = new System.Windows.Forms.Button();
        this.panelLeft.SuspendLayout();
        this.panel1.SuspendLayout();
        this.panelButtom.SuspendLayout();
        this.SuspendLayout();
        // 
        // panelLeft
        // 
        this.panelLeft.Controls.Add(this.listView);
        this.panelLeft.Controls.Add(this.panel1);
        this.panelLeft.Dock = System.Windows.Forms.DockStyle.Fill;
        this.panelLeft.Location = new System.Drawing.Point(0, 0);
        this.panelLeft.Name = "panelLeft";
        this.panelLeft.Size = new System.Drawing.Size(767, 338);
        this.panelLeft.TabIndex = 4;
        // 
        // listView
        // 
        this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
        this.chUserName,
        this.chDisplayName,
        this.chAccountName,
        this.chClass,
        this.chOrgName,
        this.chOuName,
        this.chMemberOf,
        this.chExpand});
        this.listView.Dock = System.Windows.Forms.DockStyle.Fill;
        this.listView.FullRowSelect = true;
        this.listView.Location = new System.Drawing.Point(0, 30);
        this.listView.Name = "listView";
        this.listView.Size = new System.Drawing.Size(767, 308);
        this.listView.TabIndex = 1;
        this.listView.UseCompatibleStateImageBehavior = false;
        this.listView.View = System.Windows.Forms.View.Details;
        this.listView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(delegate(object sender, ColumnClickEventArgs e)
        {
            ListViewItemComparer sorter = new ListViewItemComparer();
            listView.ListViewItemSorter = sorter;
            if (!(listView.ListViewItemSorter is ListViewItemComparer)) return;

            sorter = (ListViewItemComparer)listView.ListViewItemSorter;
            if (listView.Sorting == SortOrder.Ascending)
                listView.Sorting = SortOrder.Descending;
            else
                listView.Sorting = SortOrder.Ascending;
            sorter.SetSortColumn(e.Column);
            listView.Sort();
        });

        listView.MouseDown += new System.Windows.Forms.MouseEventHandler(delegate(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
                if ((listView.GetItemAt(e.X, e.Y) != null))
                    panelRightContext.Show(listView, e.Location);
        });
        // 
        // chUserName
        // 
        this.chUserName.Text = resManager.GetString("MembersControl_8");
        // 
        // chDisplayName
        // 
        this.chDisplayName.Text = resManager.GetString("MembersControl_9");
        this.chDisplayName.Width = 0;
        // 
        // chAccountName
        // 
        this.chAccountName.Text = resManager.GetString("MembersControl_10");
        this.chAccountName.Width = 135;
        // 
        // chClass
        // 
        this.chClass.Text = resManager.GetString("MembersControl_11");
        // 
        // chOrgName
        // 
        this.chOrgName.Text = resManager.GetString("MembersControl_12");
        this.chOrgName.Width = 150;
        // 
        // chOuName
        // 
        this.chOuName.Text = "Value";
        this.chOuName.Width = 150;
        // 
        // chMemberOf
        // 
        this.chMemberOf.Text = resManager.GetString("MembersControl_14");
        // 
        // chExpand
        // 
        this.chExpand.Text = resManager.GetString("MembersControl_15");
        this.chExpand.Width = 150;
        // 
        // panel1
        // 
        this.panel1.Controls.Add(this.txtQryInfo);
        this.panel1.Controls.Add(this.btnQry);
        this.panel1.Controls.Add(this.cobType);
        this.panel1.Controls.Add(this.label1);
        this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
        this.panel1.Location = new System.Drawing.Point(0, 0);
        this.panel1.Name = "panel1";
        this.panel1.Size = new System.Drawing.Size(767, 30);
        this.panel1.TabIndex = 2;
        // 
        // txtQryInfo
        // 
        this.txtQryInfo.Location = new System.Drawing.Point(317, 3);
        this.txtQryInfo.Name = "txtQryInfo";
        this.txtQryInfo.Size = new System.Drawing.Size(379, 20);
        this.txtQryInfo.TabIndex = 38;
        // 
        // btnQry
        // 
        this.btnQry.Cursor = System.Windows.Forms.Cursors.Hand;
        this.btnQry.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(128, 128, 255);
        this.btnQry.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.btnQry.Location = new System.Drawing.Point(702, 3);
        this.btnQry.Name = "btnQry";
        this.btnQry.Size = new System.Drawing.Size(53, 23);
        this.btnQry.TabIndex = 37;
        this.btnQry.Text = resManager.GetString("MembersControl_이거");
        this.btnQry.UseVisualStyleBackColor = true;
        this.btnQry.Click += new System.EventHandler(this.btnQry_Click);
        // 
        // cobType
        // 
        this.cobType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.cobType.FormattingEnabled = true;
        this.cobType.Items.AddRange(new object[] {
        resManager.GetString("MembersControl_1")});
        this.cobType.Location = new System.Drawing.Point(58, 3);
        this.cobType.Name = "cobType";
        this.cobType.Size = new System.Drawing.Size(252, 21);
        this.cobType.TabIndex = 1;
        this.cobType.SelectedIndexChanged += new System.EventHandler(delegate(object sender, EventArgs e)
        {
            txtQryInfo.Text = cobType.SelectedValue.ToString();
        });
        // 
        // label1
        // 
        this.label1.AutoSize = true;
        this.label1.Location = new System.Drawing.Point(22, 9);
        this.label1.Name = "label1";
        this.label1.Size = new System.Drawing.Size(29, 13);
        this.label1.TabIndex = 0;
        this.label1.Text = resManager.GetString("MembersControl_1");
        // 
        // panelButtom
        // 
        this.panelButtom.Controls.Add(this.btnBack);
        this.panelButtom.Controls.Add(this.btnAdd);
        this.panelButtom.Dock = System.Windows.Forms.DockStyle.Bottom;
        this.panelButtom.Location = new System.Drawing.Point(0, 338);
        this.panelButtom.Name = "panelButtom";
        this.panelButtom.Size = new System.Drawing.Size(767, 47);
        this.panelButtom.TabIndex = 6;
        // 
        // btnBack
        // 
        this.btnBack.Cursor = System.Windows.Forms.Cursors.Hand;
        this.btnBack.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(128, 128, 255);
        this.btnBack.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.btnBack.Location = new System.Drawing.Point(597, 12);
        this.btnBack.Name = "btnBack";
        this.btnBack.Size = new System.Drawing.Size(75, 23);
        this.btnBack.TabIndex = 37;
        this.btnBack.Text = resManager.GetString("MembersControl_17");
        this.btnBack.UseVisualStyleBackColor = true;
        this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
        // 
        // btnAdd
        // 
        this.btnAdd.Cursor = System.Windows.Forms.Cursors.Hand;
        this.btnAdd.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(128, 128, 255);
        this.btnAdd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.btnAdd.Location = new System.Drawing.Point(516, 12);
        this.btnAdd.Name = "btnAdd";
        this.btnAdd.Size = new System.Drawing.Size(75, 23);
        this.btnAdd.TabIndex = 36;
        this.btnAdd.Text = resManager.GetString("MembersControl_18");
        this.btnAdd.UseVisualStyleBackColor = true;
        this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
        // 
        // MembersForm
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(767, 385);
        this.Controls.Add(this.panelLeft);
        this.Controls.Add(this.panelButtom);
        this.Name = resManager.GetString("MembersControl_1958");
        this.Text = resManager.GetString("MembersControl_19");
        this.Load += new System.EventHandler(this.MembersForm_Load);
        this.panelLeft.ResumeLayout(false);
        this.panel1.ResumeLayout(false);
        this.panel1.PerformLayout();
        this.panelButtom.ResumeLayout(false);
        this.ResumeLayout(false);
    }

    /// <summary>
    /// QueryAD uses this to choose between one path and every member of groupDN.
    /// </summary>
    public string GetSelectedPath()
    {
        return selUser;
    }

    /// <summary>
    /// Takes effect on the first query only if called before the form loads, since MembersForm_Load
    /// queries at once; null or empty makes QueryAD fall back to every member of groupDN.
    /// </summary>
    public void SetSelectedPath(string value)
    {
        selUser = value;
    }

    /// <summary>
    /// Load runs once per form, so the menu items are added once; the null match text gives the
    /// unfiltered "name=*)" search.
    /// </summary>
    private void MembersForm_Load(object sender, EventArgs e)
    {
        BuildContextMenu();

        QueryAD(null);

    }

    private void btnBack_Click(object sender, EventArgs e)
    {
        Close();
    }

    /// <summary>
    /// Reruns the whole query with the search box text, replacing all rows.
    /// </summary>
    private void btnQry_Click(object sender, EventArgs e)
    {
        QueryAD(txtQryInfo.Text);
    }

    private void btnAdd_Click(object sender, EventArgs e)
    {
        // Same as the query button: it only reloads the list; directory changes happen only
        // through the context menu.
        QueryAD(txtQryInfo.Text);
    }

    /// <summary>
    /// Lists the directory objects found for one member and returns how many of them are not yet in
    /// that member's "member" values.
    /// </summary>
    private int LoadADMember(object member, string matchValue)
    {
        int retCount = 0;
        // member is either a value of groupDN's "member" attribute or the selected path, used here
        // as its string form.
        DirectoryEntry deMember = ADSIHandle.GetOneObject(member.ToString());
        // Each property falls back to an empty string when it has no value.
        string accountName = deMember.Properties["sAMAccountName"].Value == null ? string.Empty : deMember.Properties["sAMAccountName"].Value.ToString();
        string className = deMember.Properties["schemaClassName"].Value == null ? string.Empty : deMember.Properties["schemaClassName"].Value.ToString();
        string name = deMember.Properties["name"].Value == null ? string.Empty : deMember.Properties["name"].Value.ToString();
        string txValue = deMember.Properties["Description"].Value == null ? string.Empty : deMember.Properties["Description"].Value.ToString();

        // The long object filter is used only when the member's Description equals this resource
        // text; otherwise the filter is just "(" followed by o_Filter.
        string filterFieldKey = txValue == resManager.GetString("MembersControl_25") ? "(&(|(&(objectClass=group)(!(sAMAccountType=805306368)))(&(objectCategory=computer)(!(sAMAccountName=$)))(&(objectCategory=person)(objectClass=user)))(" : "(";

        // With no match text every named object is found; otherwise sAMAccountName must contain
        // the text, e.g. "adm" gives "samAccountName=*adm*)".
        string o_Filter = "name=*)";
        if (!string.IsNullOrEmpty(matchValue))
        {
            o_Filter = string.Format("samAccountName=*{0}*)", matchValue);
        }

        // Holds the member's current "member" values so each row found can be marked as already a
        // member or not.
        Hashtable htMemberOf = new Hashtable();

        if (deMember.Properties["member"] != null)
        {
            foreach (object memberOf in deMember.Properties["member"])
            {
                // Lookups below use the distinguishedName string, so a row matches only when a
                // value here compares equal to that string; Hashtable.Add throws if the same value
                // appears twice.
                htMemberOf.Add(memberOf, memberOf);
            }
        }

        // The entry is closed before the search, after its properties have been copied into locals
        // and htMemberOf.
        if (deMember != null)
        {
            deMember.Close();
            deMember.Dispose();
        }

        string domainName = string.Empty;
        // Any class other than computer is searched under "DC=<class>,"; computers are searched
        // under "CN=Computers,". The string is split on ';' into a one-element array.
        if (className.ToLower() != "computer") domainName = string.Format("DC={0},", className);
        else domainName = "CN=Computers,";
        DirectoryEntry container = ADSIHandle.GetDirectoryContainer(null, null, name);
        // With a non-matching Description and match text "adm", the filter is "(" +
        // "samAccountName=*adm*)" = "(samAccountName=*adm*)". Each result value is read as a
        // Hashtable: "Name" and "distinguishedName" are read without a null check, while the entry
        // under className may be missing.
        Hashtable groupMembers = ADSIHandle.GetObjectProperties(
            container,
            o_Filter,
            domainName.Split(new char[] { ';' }),
            "distinguishedName",
            filterFieldKey);
        // The container is released before the rows are built, since only the returned Hashtable
        // is used from here on.
        container.Close();
        container.Dispose();


        // Subitem order must match the columns: 1 member path, 2 distinguishedName, 6 membership
        // status; the menu handlers read and write these indexes.
        foreach (string key in groupMembers.Keys)
        {
            // The item's Name is set to the same text as its first column, so the ListView can
            // look items up by that key.
            ListViewItem listItem = new ListViewItem(((Hashtable)groupMembers[key])["Name"].ToString());
            listItem.Name = ((Hashtable)groupMembers[key])["Name"].ToString();
            listItem.SubItems.Add(member.ToString());
            listItem.SubItems.Add(((Hashtable)groupMembers[key])["distinguishedName"].ToString());
            listItem.SubItems.Add(name);
            listItem.SubItems.Add(className);
            // Shown under the chOuName column, headed "Value"; empty when the result has no entry
            // named after the member's class.
            string displayName = ((Hashtable)groupMembers[key])[className] == null ? string.Empty : ((Hashtable)groupMembers[key])[className].ToString();

            listItem.SubItems.Add(displayName);
            // A row counts toward the return value only when its distinguishedName is not yet in
            // the member list.
            if (htMemberOf[((Hashtable)groupMembers[key])["distinguishedName"].ToString()] != null)
            {
                listItem.SubItems.Add(resManager.GetString("MembersControl_60"));
            }
            else
            {
                retCount++;
                listItem.SubItems.Add(resManager.GetString("MembersControl_61"));
            }
            // Last subitem, under chExpand: the member's own sAMAccountName.
            listItem.SubItems.Add(accountName);
            listView.Items.Add(listItem);
        }

        // E.g. 3 results of which 1 is already in htMemberOf: 3 rows are added and 2 is returned.
        return retCount;
    }

    /// <summary>
    /// Must run once only, since each call adds both menu items again; MembersForm_Load calls it
    /// before the first query.
    /// </summary>
    public void BuildContextMenu()
    {
        listView.ContextMenu = panelRightContext;

        // For each selected row, opens the entry named in subitem 1, appends subitem 2's
        // distinguishedName and commits per row; the first exception ends the loop and shows its
        // message, while rows committed before it keep their change.
        panelRightContext.MenuItems.Add(resManager.GetString("MembersControl_14"), new EventHandler(delegate(object sender, EventArgs e)
        {
            try
            {
                foreach (var item in listView.SelectedItems)
                {
                    ListViewItem subItem = (ListViewItem)item;

                    // Rows whose member path equals the selected path, compared ignoring case, are
                    // skipped.
                    if (subItem.SubItems[1].Text.ToLower() != selUser.ToLower())
                    {
                        string username = subItem.SubItems[1].Text;

                        string member = subItem.SubItems[2].Text;

                        DirectoryEntry deUser = ADSIHandle.GetOneObject(username);

                        if (deUser.Properties["member"] != null)
                        {
                            // The distinguishedName is added to the group entry's "member" values
                            // and saved right away, then the row's status column is updated.
                            deUser.Properties["member"].Add(member);
                            deUser.CommitChanges();
                            subItem.SubItems[6].Text = resManager.GetString("MembersControl_60");
                        }

                        if (deUser != null)
                        {
                            deUser.Close();
                            deUser.Dispose();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }));

        // The remove item uses a named method, so its handler can also be reached from derived
        // classes.
        panelRightContext.MenuItems.Add(resManager.GetString("MembersControl_19"), new EventHandler(RemoveSelectedMembers));
    }

    /// <summary>
    /// Removes each selected row's distinguishedName from the "member" values of the entry in
    /// subitem 1 and marks the row as not a member.
    /// </summary>
    protected void RemoveSelectedMembers(object sender, EventArgs e)
    {
        // The try wraps the whole loop: one failure stops processing of the remaining selected
        // rows, but earlier commits stand.
        try
        {
            foreach (var item in listView.SelectedItems)
            {
                ListViewItem subItem = (ListViewItem)item;

                if (subItem.SubItems[1].Text.ToLower() != selUser.ToLower())
                {
                    string username = subItem.SubItems[1].Text;

                    string member = subItem.SubItems[2].Text;

                    DirectoryEntry deMember = ADSIHandle.GetOneObject(username);
                    // Matching values are collected first so the "member" collection is not
                    // changed while it is being enumerated.
                    Hashtable htMember = new Hashtable();

                    if (deMember.Properties["member"] != null)
                    {
                        var members = deMember.Properties["member"];

                        foreach (var oItem in members)
                        {
                            // Exact, case-sensitive comparison, unlike the selUser check above,
                            // which ignores case.
                            if (oItem.ToString() == member)
                            {
                                htMember.Add(oItem.ToString(), oItem.ToString());
                            }
                        }

                        foreach (string key in htMember.Keys)
                        {
                            // Removal happens after enumeration has finished, over the collected
                            // keys.
                            deMember.Properties["member"].Remove(key);
                        }

                        // Commits even when no value matched, and the row is marked as not a
                        // member either way.
                        deMember.CommitChanges();
                        subItem.SubItems[6].Text = resManager.GetString("MembersControl_61");
                    }

                    if (deMember != null)
                    {
                        deMember.Close();
                        deMember.Dispose();
                    }
                }
            }

        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message);
        }
    }

    /// <summary>
    /// Clears the list and reloads it: from every member of groupDN when no path is selected,
    /// otherwise from the selected path alone. Returns the total of rows that are not yet members.
    /// </summary>
    private int QueryAD(string matchValue)
    {
        // Clearing first makes each query replace the rows rather than add to them.
        listView.Items.Clear();
        int iCount = 0;

        if (!string.IsNullOrEmpty(groupDN))
        {
            if (string.IsNullOrEmpty(GetSelectedPath()))
            {
                DirectoryEntry entry = ADSIHandle.GetOneObject(groupDN);

                // Each member value is loaded in turn and the counts are summed; e.g. two members
                // returning 2 and 0 give 2.
                foreach (var member in entry.Properties["member"])
                {
                    int number = LoadADMember(member, matchValue);

                    iCount = iCount + number;
                }

                if (entry != null)
                {
                    entry.Close();
                    entry.Dispose();
                }

            }
            else
            {
                // Only the selected path is searched; groupDN must still be non-empty for this
                // branch to run.
                iCount = LoadADMember(GetSelectedPath(), matchValue);
            }
        }

        return iCount;
    }
}
