/*
 * Lists the directory objects found for each member of a monitored group and lets the user flag or
 * unflag them. The constructor reads MonitorDN into m_strSearchBase and binds the attribute
 * picker; on Load the context menu is built and Query(null) fills the list. Query passes each
 * member value of the search base entry to ShowItemInList, or only the path set by
 * SetSelectedPath; ShowItemInList builds a filter from that member's properties and adds one row
 * per result. The menu handlers add or remove a row's DN in a multi-valued property of its source
 * entry, and that same property is what marks rows red.
 */
using System;
using System.Windows.Forms;
using System.Security;
using System.DirectoryServices;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel; 
using FenleRo.Utils;

public sealed class MemberSearchForm : System.Windows.Forms.Form
{
    private RegHandle m_RH = new RegHandle();
    private IContainer components = null;
    private Panel listPanel;
    private ListView builtList;
    private ColumnHeader nameColumn;
    private ColumnHeader sourceColumn;
    private ColumnHeader dnColumn;
    private ColumnHeader pathColumn;
    private ColumnHeader attributeColumn;
    private ColumnHeader valueColumn;
    private ColumnHeader flagColumn;
    private ColumnHeader descriptionColumn;
    private Panel bottomPanel;
    private Button closeButton;
    private Button button1;
    private Panel topPanel;
    private Button searchButton;
    private ComboBox attributeComboBox;
    private Label attributeLabel;
    private TextBox queryBox;
    private ColumnHeader parentColumn;
    /// <summary>
    /// When this is set, Query searches only this path instead of every member of the search base.
    /// </summary>
    private string m_InitialDN;
    private ContextMenu deleteAccountMenu = new ContextMenu();

    private string m_strSearchBase = string.Empty;

    public MemberSearchForm()
    {
        m_RH.SubKey = StringDecoder.DecodeString(-1405982636);
        m_RH.ShowError = true;
        // The field starts empty, so the constructor always reads MonitorDN here. If MonitorDN is
        // empty, Query later shows nothing.
        if (string.IsNullOrEmpty(m_strSearchBase))
        {
            m_strSearchBase = m_RH.Read("MonitorDN");

        }

        // This must run before the binding below, because it creates attributeComboBox.
        InitializeComponent();

        // The keys become the picker values that are copied into queryBox, and the first entry has
        // an empty key. Dictionary.Add throws if two keys come out equal.
        Dictionary<string, string> attributeItems = new Dictionary<string, string>();
        attributeItems.Add(string.Empty, StringDecoder.DecodeString(-1405983508));
        attributeItems.Add(StringDecoder.DecodeString(-1405983530), StringDecoder.DecodeString(-1405977851));
        attributeItems.Add(StringDecoder.DecodeString(-1405977743), StringDecoder.DecodeString(-1405977693));
        attributeItems.Add(StringDecoder.DecodeString(-1405977698), StringDecoder.DecodeString(-1405977605));
        attributeItems.Add(StringDecoder.DecodeString(-1405977623), StringDecoder.DecodeString(-1405978057));
        attributeItems.Add(StringDecoder.DecodeString(-1405978073), StringDecoder.DecodeString(-1405978099));
        attributeComboBox.DataSource = new BindingSource(attributeItems, null);
        attributeComboBox.DisplayMember = StringDecoder.DecodeString(-1405982596);
        attributeComboBox.ValueMember = StringDecoder.DecodeString(-1405982710);
        attributeComboBox.SelectedValue = string.Empty;
        // Binding can raise SelectedIndexChanged, whose handler fills queryBox, so the box is
        // cleared afterwards to start with no filter.
        queryBox.Text = string.Empty;
    }

    public string GetSelectedPath()
    {
        return m_InitialDN;
    }
    public void SetSelectedPath(string strDN)
    {
        m_InitialDN = strDN;
    }

    private void button1_Click(object sender, EventArgs e)
    {
        // Does the same as searchButton: it queries with the box text as the filter.
        Query(queryBox.Text);
    }
    /// <summary>
    /// Returns the first element that contains "key:", with every "key:" removed, or empty if none
    /// does. For {"A:1", "SAMA:bob"} and "SAMA" the result is "bob". The match can be anywhere in
    /// the element, so "xSAMA:bob" gives "xbob". A null array or a null element before a match ends
    /// in the catch and returns empty.
    /// </summary>
    private string getOneValueFromString(string[] sString, string sKey)
    {
        string sStringValue_1 = string.Empty;
        try
        {
            for (int i = 0; i < sString.Length; i++)
            {
                string strTemp = sString[i];
                if (strTemp.IndexOf(string.Format("{0}:", sKey)) > -1)
                {
                    sStringValue_1 = strTemp.Replace(string.Format("{0}:", sKey), string.Empty);
                    break;
                }
            }
        }
        catch
        {
        }
        return sStringValue_1;
    }
    /// <summary>
    /// Reads member p's properties, searches below its stored path and adds one row per result. It
    /// returns how many rows were not already flagged, so Query's total counts only unflagged
    /// results.
    /// </summary>
    private int ShowItemInList(object p, string filter)
    {
        int count = 0;
        DirectoryEntry deTemp = ADSIHandle.GetOneObject(p.ToString());
        string strPathInAD = (deTemp.Properties[StringDecoder.DecodeString(-1405983824)].Value == null ? string.Empty : deTemp.Properties[StringDecoder.DecodeString(-1405983824)].Value.ToString());
        string sAccountType = (deTemp.Properties[StringDecoder.DecodeString(-1405983934)].Value == null ? string.Empty : deTemp.Properties[StringDecoder.DecodeString(-1405983934)].Value.ToString());
        string sDescrip = (deTemp.Properties[StringDecoder.DecodeString(-1405983894)].Value == null ? string.Empty : deTemp.Properties[StringDecoder.DecodeString(-1405983894)].Value.ToString());
        string sSpecialEnabledValue = (deTemp.Properties[StringDecoder.DecodeString(-1405983775)].Value == null ? string.Empty : deTemp.Properties[StringDecoder.DecodeString(-1405983775)].Value.ToString());
        // A value of "1" picks one encoded value, and anything else, including a missing value,
        // picks the other. The choice is passed through to GetObjectProperties.
        sSpecialEnabledValue = (sSpecialEnabledValue == "1" ? StringDecoder.DecodeString(-1405983801) : StringDecoder.DecodeString(-1405983792));
        string strAttrFromAD = string.Empty;
        // Joins the multi-valued entries with ';' and then splits them back, so {"A:1","SAMA:bob"}
        // comes back as the same two strings. A property with no values yields {""}, and a value
        // that contains ';' splits into extra pieces.
        if (deTemp.Properties[StringDecoder.DecodeString(-1405984203)] != null)
        {
            PropertyValueCollection pvcTemp = deTemp.Properties[StringDecoder.DecodeString(-1405984203)];
            foreach (object objTemp in pvcTemp)
            {
                if (string.IsNullOrEmpty(strAttrFromAD))
                {
                    strAttrFromAD = objTemp.ToString();
                }
                else
                {
                    strAttrFromAD = string.Format("{0};{1}", strAttrFromAD, objTemp);
                }
            }
        }
        string[] sEnabledValueArry = strAttrFromAD.Split(';');

        string sAccountName_filter = getOneValueFromString(sEnabledValueArry, "SAMA");
        // The base filter holds the account type. The user filter and then the SAMA term are each
        // wrapped around the previous filter through the same two-slot format, and empty ones are
        // skipped.
        string strSearchFilter_group = String.Format(StringDecoder.DecodeString(-1405978000), sAccountType);
        if (!String.IsNullOrEmpty(filter))
        {
            strSearchFilter_group = String.Format(StringDecoder.DecodeString(-1405984229), strSearchFilter_group, filter);
        }
        if (!String.IsNullOrEmpty(sAccountName_filter))
        {
            strSearchFilter_group = String.Format(StringDecoder.DecodeString(-1405984229), strSearchFilter_group, sAccountName_filter);
        }

        // The values of this property are the DNs already flagged for this member. The row step
        // looks them up by exact, case-sensitive string match, and Hashtable.Add would throw on a
        // repeated value.
        Hashtable htEnabled = new Hashtable();
        if (deTemp.Properties[StringDecoder.DecodeString(-1405984137)] != null)
        {
            PropertyValueCollection pvcEnabled = deTemp.Properties[StringDecoder.DecodeString(-1405984137)];
            foreach (object objEnabled in pvcEnabled)
            {
                htEnabled.Add(objEnabled, objEnabled);
            }
        }
        if (deTemp != null)
        {
            deTemp.Close();
            deTemp.Dispose();
        }

        string sPropertyList = string.Empty;
        // The requested attribute list depends on the lowercased account type. It is split on ';'
        // into the array passed to GetObjectProperties.
        if (sAccountType.ToLower() != StringDecoder.DecodeString(-1405984135))
        {
            sPropertyList = string.Format(StringDecoder.DecodeString(-1405984170), sAccountType);
        }
        else
        {
            sPropertyList = StringDecoder.DecodeString(-1405984071);
        }

        DirectoryEntry de = ADSIHandle.GetDirectoryContainer(null, null, strPathInAD);
        string nameAttribute = StringDecoder.DecodeString(-1405982057);
        Hashtable results = ADSIHandle.GetObjectProperties(de, strSearchFilter_group, sPropertyList.Split(';'), "distinguishedName", sSpecialEnabledValue);
        de.Close(); de.Dispose();

        foreach (string key in results.Keys)
        {
            // The subitem order must match the column order set in InitializeComponent. The menu
            // handlers read index 1 as the source entry and index 2 as the DN, and they write the
            // flag at index 6.
            ListViewItem listViewItem =
                new ListViewItem(((Hashtable)results[key])[nameAttribute].ToString());
            listViewItem.Name = ((Hashtable)results[key])[nameAttribute].ToString();
            listViewItem.SubItems.Add(p.ToString());
            listViewItem.SubItems.Add(((Hashtable)results[key])["distinguishedName"].ToString());
            listViewItem.SubItems.Add(strPathInAD);
            listViewItem.SubItems.Add(sAccountType);
            // A result that lacks the account-type key shows an empty value.
            string strAccountValue = ((Hashtable)results[key])[sAccountType] == null ? string.Empty : ((Hashtable)results[key])[sAccountType].ToString();
            listViewItem.SubItems.Add(strAccountValue);
            // Flagged results show "1" in red and are not counted; the rest show "0" in black and
            // add to count.
            if (htEnabled[((Hashtable)results[key])["distinguishedName"].ToString()] != null)
            {
                listViewItem.SubItems.Add("1");
                listViewItem.ForeColor = Color.Red;
            }
            else
            {
                count++;
                listViewItem.SubItems.Add("0");
                listViewItem.ForeColor = Color.Black;
            }
            listViewItem.SubItems.Add(sDescrip);
            // Drops everything up to and including the first comma, so "CN=a,OU=b" shows "OU=b".
            // With no comma, IndexOf gives -1 and the whole name stays.
            string strGroupName = ((Hashtable)results[key])[nameAttribute].ToString();
            strGroupName = strGroupName.Substring(strGroupName.IndexOf(',') + 1);
            listViewItem.SubItems.Add(strGroupName);
            builtList.Items.Add(listViewItem);
        }

        return count;
    }

    /// <summary>
    /// Builds the two-item menu. Load calls it once, and each further call would append duplicate
    /// items.
    /// </summary>
    public void AddContextMenuItems()
    {
        builtList.ContextMenu = deleteAccountMenu;

        deleteAccountMenu.MenuItems.Add("设置为敏感性用户",
            new System.EventHandler(
                delegate(object sender, EventArgs e)
                {
                    try
                    {
                        foreach (ListViewItem lvi in builtList.SelectedItems)
                        {
                            // Rows whose source path, lowercased, equals the encoded value are
                            // skipped.
                            if (lvi.SubItems[1].Text.ToLower() != StringDecoder.DecodeString(-1405977963))
                            {
                                string sourcePath = lvi.SubItems[1].Text;
                                string resultDN = lvi.SubItems[2].Text;
                                // Appends the row's DN to the source entry's property and commits,
                                // then sets the flag column to "1". The row colour stays as it was
                                // until the next query.
                                DirectoryEntry de_Unknown = ADSIHandle.GetOneObject(sourcePath);
                                if (de_Unknown.Properties[StringDecoder.DecodeString(-1405984137)] != null)
                                {
                                    de_Unknown.Properties[StringDecoder.DecodeString(-1405984137)].Add(resultDN);
                                    de_Unknown.CommitChanges();
                                    lvi.SubItems[6].Text = "1";
                                }

                                if (de_Unknown != null)
                                {
                                    de_Unknown.Close();
                                    de_Unknown.Dispose();
                                }
                            }
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // The first failure stops the loop and shows its message; rows already
                        // committed keep their changes.
                        MessageBox.Show(ex.Message);
                    }
                }
            )
            );//设置为敏感性用户

        deleteAccountMenu.MenuItems.Add("从协同用户/组集合移除",
            new System.EventHandler(
                delegate(object sender, EventArgs e)
                {
                    try
                    {
                        foreach (ListViewItem lvi in builtList.SelectedItems)
                        {
                            if (lvi.SubItems[1].Text.ToLower() != StringDecoder.DecodeString(-1405977980))
                            {
                                string sourcePath = lvi.SubItems[1].Text;
                                string resultDN = lvi.SubItems[2].Text;
                                DirectoryEntry de_Unknown = ADSIHandle.GetOneObject(sourcePath);
                                if (de_Unknown.Properties[StringDecoder.DecodeString(-1405984137)] != null)
                                {
                                    PropertyValueCollection pvc_Unknown = de_Unknown.Properties[StringDecoder.DecodeString(-1405984137)];
                                    // Matching DNs are gathered first and removed in a second
                                    // loop, because removing from the collection while enumerating
                                    // it would break the enumeration. The match is exact and
                                    // case-sensitive.
                                    Hashtable newPW_DN_Hash_UG= new Hashtable(); //存储需要移除的DN
                                    foreach (object o in pvc_Unknown)
                                    {
                                        if (o.ToString() == resultDN)
                                        {
                                            newPW_DN_Hash_UG.Add( o.ToString(), o.ToString());
                                        }
                                    }
                                    foreach (string s_DN in newPW_DN_Hash_UG.Keys)
                                    {
                                        de_Unknown.Properties[StringDecoder.DecodeString(-1405984137)].Remove( s_DN );
                                    }
                                    de_Unknown.CommitChanges();
                                    // The row is marked "0" even when no value matched and nothing
                                    // was removed.
                                    lvi.SubItems[6].Text = "0";
                                }

                                if (de_Unknown != null)
                                {
                                    de_Unknown.Close();
                                    de_Unknown.Dispose();
                                }
                            }
                        }
                    }
                    catch (System.Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
            )
            );
    }

    /// <summary>
    /// With no selected path, this calls ShowItemInList once for each member value of the
    /// search base. Otherwise it searches only the selected path. An empty search base shows
    /// nothing and returns 0.
    /// </summary>
    private int Query(string filter)
    {
        builtList.Items.Clear();
        int totalCount = 0;
        if (!String.IsNullOrEmpty(m_strSearchBase))
        {
            if (string.IsNullOrEmpty(GetSelectedPath()))
            {

                DirectoryEntry domainContainer = ADSIHandle.GetOneObject(m_strSearchBase);
                int iTemp = 0;
                // Each member value is shown in turn, and totalCount sums their unflagged rows.
                foreach (object o in domainContainer.Properties["member"])
                {
                    iTemp = ShowItemInList(o, filter);
                    totalCount += iTemp;
                }
                if (domainContainer != null)
                {
                    domainContainer.Close();
                    domainContainer.Dispose();
                }
            }
            else
            {
                totalCount = ShowItemInList(GetSelectedPath(), filter);
            }

        }
        return totalCount;
    }

    private void closeButton_Click(object sender, EventArgs e)
    {
        Close();
    }

    private void builtList_MouseUp(object sender, MouseEventArgs e)
    {
        if (e.Button == MouseButtons.Right && builtList.GetItemAt(e.X, e.Y) != null)//如果是鼠标右键，且所点击的坐标有项时，执行如下操作
        {
            deleteAccountMenu.Show(builtList, e.Location);
        }
    }

    private void attributeComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Copies the picked value into queryBox as the filter; it does not run a query.
        queryBox.Text = attributeComboBox.SelectedValue.ToString();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// The column order here fixes the subitem indices used by ShowItemInList and the menu
    /// handlers, and sourceColumn has width 0 so the source path is kept but hidden. Each column
    /// click builds a fresh comparer, flips the sort between ascending and descending whatever the
    /// column, and sorts by the clicked column. Load builds the menu and then runs Query(null).
    /// </summary>
    private void InitializeComponent()
    {
        this.listPanel = new System.Windows.Forms.Panel();
        this.builtList = new System.Windows.Forms.ListView();
        this.nameColumn = new System.Windows.Forms.ColumnHeader();
        this.sourceColumn = new System.Windows.Forms.ColumnHeader();
        this.dnColumn = new System.Windows.Forms.ColumnHeader();
        this.pathColumn = new System.Windows.Forms.ColumnHeader();
        this.attributeColumn = new System.Windows.Forms.ColumnHeader();
        this.valueColumn = new System.Windows.Forms.ColumnHeader();
        this.flagColumn = new System.Windows.Forms.ColumnHeader();
        this.descriptionColumn = new System.Windows.Forms.ColumnHeader();
        this.topPanel = new System.Windows.Forms.Panel();
        this.queryBox = new System.Windows.Forms.TextBox();
        this.searchButton = new System.Windows.Forms.Button();
        this.attributeComboBox = new System.Windows.Forms.ComboBox();
        this.attributeLabel = new System.Windows.Forms.Label();
        this.bottomPanel = new System.Windows.Forms.Panel();
        this.closeButton = new System.Windows.Forms.Button();
        this.button1 = new System.Windows.Forms.Button();
        this.parentColumn = new System.Windows.Forms.ColumnHeader();
        this.listPanel.SuspendLayout();
        this.topPanel.SuspendLayout();
        this.bottomPanel.SuspendLayout();
        this.SuspendLayout();

        this.listPanel.Controls.Add(this.builtList);
        this.listPanel.Controls.Add(this.topPanel);
        this.listPanel.Dock = System.Windows.Forms.DockStyle.Fill;
        this.listPanel.Location = new System.Drawing.Point(0, 0);
        this.listPanel.Name = StringDecoder.DecodeString(-1405982753);
        this.listPanel.Size = new System.Drawing.Size(767, 338);
        this.listPanel.TabIndex = 4;

        this.builtList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.nameColumn,
            this.sourceColumn,
            this.dnColumn,
            this.pathColumn,
            this.attributeColumn,
            this.valueColumn,
            this.flagColumn,
            this.descriptionColumn,
            this.parentColumn});
        this.builtList.Dock = System.Windows.Forms.DockStyle.Fill;
        this.builtList.FullRowSelect = true;
        this.builtList.Location = new System.Drawing.Point(0, 30);
        this.builtList.Name = StringDecoder.DecodeString(-1405977973);
        this.builtList.Size = new System.Drawing.Size(767, 308);
        this.builtList.TabIndex = 1;
        this.builtList.UseCompatibleStateImageBehavior = false;
        this.builtList.View = System.Windows.Forms.View.Details;
        this.builtList.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler((object sender, ColumnClickEventArgs e) => {
            ListViewItemComparer comparer = new ListViewItemComparer();
            builtList.ListViewItemSorter = comparer;
            if (!(builtList.ListViewItemSorter is ListViewItemComparer))
            {
                return;
            }
            comparer = (ListViewItemComparer)builtList.ListViewItemSorter;
            if (builtList.Sorting == SortOrder.Ascending)
            {
                builtList.Sorting = SortOrder.Descending;
            }
            else
            {
                builtList.Sorting = SortOrder.Ascending;
            }
            comparer.SetSortColumn(e.Column);
            builtList.Sort();
        });

        this.nameColumn.Text = StringDecoder.DecodeString(-1405977862);
        this.sourceColumn.Text = StringDecoder.DecodeString(-1405977885);
        this.sourceColumn.Width = 0;
        this.dnColumn.Text = StringDecoder.DecodeString(-1405977902);
        this.dnColumn.Width = 135;
        this.pathColumn.Text = StringDecoder.DecodeString(-1405977905);
        this.attributeColumn.Text = StringDecoder.DecodeString(-1405978308);
        this.attributeColumn.Width = 150;
        this.valueColumn.Text = StringDecoder.DecodeString(-1405982596);
        this.valueColumn.Width = 150;
        this.flagColumn.Text = "设置为敏感性用户";
        this.descriptionColumn.Text = StringDecoder.DecodeString(-1405978326);
        this.descriptionColumn.Width = 150;

        this.topPanel.Controls.Add(this.queryBox);
        this.topPanel.Controls.Add(this.searchButton);
        this.topPanel.Controls.Add(this.attributeComboBox);
        this.topPanel.Controls.Add(this.attributeLabel);
        this.topPanel.Dock = System.Windows.Forms.DockStyle.Top;
        this.topPanel.Location = new System.Drawing.Point(0, 0);
        this.topPanel.Name = StringDecoder.DecodeString(-1405978338);
        this.topPanel.Size = new System.Drawing.Size(767, 30);
        this.topPanel.TabIndex = 2;

        this.queryBox.Location = new System.Drawing.Point(317, 3);
        this.queryBox.Name = StringDecoder.DecodeString(-1405978365);
        this.queryBox.Size = new System.Drawing.Size(379, 20);
        this.queryBox.TabIndex = 38;

        this.searchButton.Cursor = System.Windows.Forms.Cursors.Hand;
        this.searchButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(128, 128, 255);
        this.searchButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.searchButton.Location = new System.Drawing.Point(702, 3);
        this.searchButton.Name = StringDecoder.DecodeString(-1405978253);
        this.searchButton.Size = new System.Drawing.Size(53, 23);
        this.searchButton.TabIndex = 37;
        this.searchButton.Text = StringDecoder.DecodeString(-1405983086);
        this.searchButton.UseVisualStyleBackColor = true;
        this.searchButton.Click += new System.EventHandler((object sender, EventArgs e) => {
            Query(queryBox.Text);
        });

        this.attributeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.attributeComboBox.FormattingEnabled = true;
        this.attributeComboBox.Items.AddRange(new object[] {
            StringDecoder.DecodeString(-1405977623)});
        this.attributeComboBox.Location = new System.Drawing.Point(58, 3);
        this.attributeComboBox.Name = StringDecoder.DecodeString(-1405978269);
        this.attributeComboBox.Size = new System.Drawing.Size(252, 21);
        this.attributeComboBox.TabIndex = 1;
        this.attributeComboBox.SelectedIndexChanged += new System.EventHandler(attributeComboBox_SelectedIndexChanged);

        this.attributeLabel.AutoSize = true;
        this.attributeLabel.Location = new System.Drawing.Point(22, 9);
        this.attributeLabel.Name = StringDecoder.DecodeString(-1405981922);
        this.attributeLabel.Size = new System.Drawing.Size(29, 13);
        this.attributeLabel.TabIndex = 0;
        this.attributeLabel.Text = "SAMA";

        this.bottomPanel.Controls.Add(this.closeButton);
        this.bottomPanel.Controls.Add(this.button1);
        this.bottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
        this.bottomPanel.Location = new System.Drawing.Point(0, 338);
        this.bottomPanel.Name = StringDecoder.DecodeString(-1405983337);
        this.bottomPanel.Size = new System.Drawing.Size(767, 47);
        this.bottomPanel.TabIndex = 6;

        this.closeButton.Cursor = System.Windows.Forms.Cursors.Hand;
        this.closeButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(128, 128, 255);
        this.closeButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.closeButton.Location = new System.Drawing.Point(597, 12);
        this.closeButton.Name = StringDecoder.DecodeString(-1405981844);
        this.closeButton.Size = new System.Drawing.Size(75, 23);
        this.closeButton.TabIndex = 37;
        this.closeButton.Text = StringDecoder.DecodeString(-1405984524);
        this.closeButton.UseVisualStyleBackColor = true;
        this.closeButton.Click += new System.EventHandler(closeButton_Click);

        this.button1.Cursor = System.Windows.Forms.Cursors.Hand;
        this.button1.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(128, 128, 255);
        this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.button1.Location = new System.Drawing.Point(516, 12);
        this.button1.Name = StringDecoder.DecodeString(-1405983365);
        this.button1.Size = new System.Drawing.Size(75, 23);
        this.button1.TabIndex = 36;
        this.button1.Text = StringDecoder.DecodeString(-1405983404);
        this.button1.UseVisualStyleBackColor = true;
        this.button1.Click += new System.EventHandler(button1_Click);

        this.parentColumn.Text = StringDecoder.DecodeString(-1405978285);
        this.parentColumn.Width = 150;

        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(767, 385);
        this.Controls.Add(this.listPanel);
        this.Controls.Add(this.bottomPanel);
        this.Name = StringDecoder.DecodeString(-1405978300);
        this.Text = StringDecoder.DecodeString(-1405978190);
        this.Load += new System.EventHandler((object sender, EventArgs e) => {
            AddContextMenuItems();
            Query(null);
        });
        this.listPanel.ResumeLayout(false);
        this.topPanel.ResumeLayout(false);
        this.topPanel.PerformLayout();
        this.bottomPanel.ResumeLayout(false);
        this.ResumeLayout(false);
    }
}
