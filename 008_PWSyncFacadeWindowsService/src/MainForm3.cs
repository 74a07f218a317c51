/*
 * Windows Forms editor for sync instance entries kept in a directory store through ADSISystem. The
 * Load handler set up in InitializeComponent runs GetConfiguration, which reads the sync root
 * folder from the registry, and then PopulateSearchResults. That method searches for entries whose
 * property_id matches the source name, creates a default entry when none are found, and adds one
 * list row per entry. Selecting a row copies its sub-items into the detail fields and flag check
 * boxes; UpdateInstance_Click writes those fields back and mirrors them into the row. The context
 * menu and dialogs copy, edit, import, add or delete entries and then re-run the search, and every
 * handler depends on the fourteen sub-item positions that PopulateSearchResults lays out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using FenleRo.Utils;

public sealed partial class MainForm3 : Form
{
    #region Fields

    /// <summary>
    /// Source name set through SetSourceName. It is the property_id value searched for, the user
    /// name of a created default entry, and the owner passed to the import and add dialogs.
    /// </summary>
    private string _selectedInstance;
    /// <summary>
    /// Replaced by InitializeContextMenu, which attaches the new menu to ItemListView.
    /// </summary>
    private ContextMenu _contextMenu = new ContextMenu();
    /// <summary>
    /// Replaced in GetConfiguration. CopyInstance_Click sets SubKey again before it reads, so that
    /// read works whether or not GetConfiguration succeeded.
    /// </summary>
    private RegHandle _regHandle = new RegHandle();
    /// <summary>
    /// Directory root passed to every ADSISystem search, create, update and delete call in this
    /// form.
    /// </summary>
    private string _rootPath = StringDecoder.DecodeString(-1405981816);
    /// <summary>
    /// Split on ';' in PopulateSearchResults to give the attribute names requested for each entry.
    /// </summary>
    private string _propertiesToLoad = StringDecoder.DecodeString(-1405981727);
    /// <summary>
    /// Raw ';'-separated user list of the selected row (sub-item 10). It is kept only to count
    /// users for AdminUsersTxtBox.
    /// </summary>
    private string _netDomainUsersInGroup = string.Empty;
    /// <summary>
    /// Stays empty until GetConfiguration reads it, and stays empty if that read throws. An empty
    /// value is then handed to ImportDialog and used as the server of a default entry.
    /// </summary>
    private string _syncRootDirectory = string.Empty;
    /// <summary>
    /// Shared by the password decrypt in PopulateSearchResults, the re-encrypt in
    /// UpdateInstance_Click and both encrypt steps in CopyInstance_Click, so all of them use one
    /// handle.
    /// </summary>
    private EncryptHandle _encryptionHandle = new EncryptHandle(StringDecoder.DecodeString(-1405980878));

    #endregion

    #region Constructors

    public MainForm3()
    {
        // Must run before InitializeContextMenu, which assigns to ItemListView; that control does
        // not exist until InitializeComponent creates it.
        InitializeComponent();

        StartPosition = FormStartPosition.CenterScreen;

        InitializeContextMenu();
    }

    #endregion

    #region Helpers

    public string GetSourceName()
    {
        return _selectedInstance;
    }

    /// <summary>
    /// Call this before the form is shown, because the Load handler searches with this value at
    /// once. A null value turns the filter into "property_id=".
    /// </summary>
    public void SetSourceName(string value)
    {
        _selectedInstance = value;
    }

    #endregion

    #region Form Events

    /// <summary>
    /// Any exception is swallowed, so the form still loads; _syncRootDirectory then keeps its
    /// previous value, which is empty at first.
    /// </summary>
    private void GetConfiguration()
    {
        try
        {
            _regHandle = new RegHandle();

            _regHandle.SubKey = "Software\\PhoneWatch Tracking\\Sync";
            _regHandle.ShowError = true;

            _syncRootDirectory = _regHandle.Read("SyncRootDirectory");
        }
        catch { }
    }

    private void Exit_Click(object sender, EventArgs e)
    {
        Close();
    }

    private void PopulateSearchResults()
    {
        try
        {
            // Cleared first, so a refresh replaces the rows instead of appending duplicates.
            ItemListView.Items.Clear();

            AppSupport.WriteLog(StringDecoder.DecodeString(-1405982418), string.Empty);

            Hashtable entries = new Hashtable();

            // A failed search is logged and shown by the outer catch; only a search that finds
            // nothing takes the "create default" branch below.
            try
            {
                AppSupport.WriteLog(StringDecoder.DecodeString(-1405982463), string.Empty);

                // For example, source name "ABC" gives the filter "property_id=ABC".
                string filter = string.Format("property_id={0}", GetSourceName());

                entries = ADSISystem.GetServiceEntries(_rootPath, filter, _propertiesToLoad.Split(';'));
            }
            catch (Exception x)
            {
                AppSupport.WriteLog(string.Format(StringDecoder.DecodeString(-1405982387), x.Message), string.Empty);
                // Rethrown to the outer catch, which shows the message. The list stays cleared,
                // and no default entry is created after a failed search.
                throw;
            }

            AppSupport.WriteLog(StringDecoder.DecodeString(-1405982312), string.Empty);

            // A null table and an empty table both take the create-default branch.
            if (entries != null && entries.Count > 0)
            {
                IEnumerator properties = entries.Keys.GetEnumerator();

                while (properties.MoveNext())
                {
                    // Keys are entry names; each key maps to a Hashtable of attribute values.
                    string property = (string)properties.Current;

                    Hashtable attributes = (Hashtable)entries[property];

                    AppSupport.WriteLog(string.Format(StringDecoder.DecodeString(-1405982212), property), string.Empty);

                    attributes[StringDecoder.DecodeString(-1405982057)].ToString();
                    // Every lookup calls ToString, so an entry that lacks any requested attribute
                    // throws. The outer catch then shows the message, and rows added before that
                    // entry stay in the list.
                    string server = attributes[StringDecoder.DecodeString(-1405990188)].ToString();
                    string username = attributes[StringDecoder.DecodeString(-1405990049)].ToString();
                    // An empty stored password stays empty; any other value is decrypted. The row
                    // and PasswordTextBox therefore hold plain text, and UpdateInstance_Click
                    // encrypts it again on save.
                    string password = (attributes["password"].ToString() == string.Empty) ? string.Empty : _encryptionHandle.Decrypt(attributes["password"].ToString(), StringDecoder.DecodeString(-1405992699));
                    string database = attributes[StringDecoder.DecodeString(-1405990368)].ToString();
                    string dsn = attributes[StringDecoder.DecodeString(-1405989931)].ToString();
                    string systemName = attributes[StringDecoder.DecodeString(-1405989907)].ToString();
                    string netDomain = attributes[StringDecoder.DecodeString(-1405989947)].ToString();
                    string conversionDatabase = attributes["conversiondatabase"].ToString();
                    string advancedSearch = attributes[StringDecoder.DecodeString(-1405983775)].ToString();
                    string usersInGroup = attributes[StringDecoder.DecodeString(-1405990275)].ToString();
                    string encrypted = attributes[StringDecoder.DecodeString(-1405989895)].ToString();
                    string showFlag = attributes[StringDecoder.DecodeString(-1405990012)].ToString();
                    string folderConfigs = attributes[StringDecoder.DecodeString(-1405990345)].ToString();

                    AppSupport.WriteLog(string.Format(StringDecoder.DecodeString(-1405982268), property), string.Empty);

                    // Only the text before the first '-' is shown: "north-02" displays "north",
                    // while Name keeps "north-02" for update, delete and add to find the entry. A
                    // name without '-' is shown whole.
                    string[] paths = property.Split('-');

                    string path = paths[0];

                    ListViewItem newItem = new ListViewItem(path);

                    newItem.Name = property;
                    // This order sets the sub-item layout every handler indexes: 0 shown name, 1
                    // server, 2 user, 3 password, 4 database, 5 data source, 6 system name, 7 net
                    // domain, 8 conversion DB, 9 advanced-search flag, 10 user list, 11 encrypt
                    // flag, 12 show flag, 13 operations flags. Inserting or moving one shifts the
                    // indexes in the selection, edit, update and copy handlers.
                    newItem.SubItems.Add(server);
                    newItem.SubItems.Add(username);
                    newItem.SubItems.Add(password);
                    newItem.SubItems.Add(database);
                    newItem.SubItems.Add(dsn);
                    newItem.SubItems.Add(systemName);
                    newItem.SubItems.Add(netDomain);
                    newItem.SubItems.Add(conversionDatabase);
                    newItem.SubItems.Add(advancedSearch);
                    newItem.SubItems.Add(usersInGroup);
                    newItem.SubItems.Add(encrypted);
                    newItem.SubItems.Add(showFlag);
                    newItem.SubItems.Add(folderConfigs);

                    // ItemListView sorts ascending, so rows appear in shown-text order whatever
                    // order the Hashtable yields.
                    ItemListView.Items.Add(newItem);

                    AppSupport.WriteLog(string.Format(StringDecoder.DecodeString(-1405982676), property), string.Empty);
                }
            }
            else
            {
                AppSupport.WriteLog(StringDecoder.DecodeString(-1405992624), string.Empty);

                // The default entry takes the registry sync root as its server, the source name as
                // its user name, "NCHCONVERSION" as its conversion DB and "0" as its show flag;
                // the remaining values are StringDecoder constants. No password is added.
                Hashtable properties = new Hashtable();

                properties.Add(StringDecoder.DecodeString(-1405990188), _syncRootDirectory);
                properties.Add(StringDecoder.DecodeString(-1405990049), GetSourceName());
                properties.Add(StringDecoder.DecodeString(-1405990368), StringDecoder.DecodeString(-1405992515));
                properties.Add(StringDecoder.DecodeString(-1405989931), StringDecoder.DecodeString(-1405979296));
                properties.Add("conversiondatabase", "NCHCONVERSION");
                properties.Add(StringDecoder.DecodeString(-1405990012), "0");
                properties.Add(StringDecoder.DecodeString(-1405990345), StringDecoder.DecodeString(-1405992553));

                AppSupport.WriteLog(StringDecoder.DecodeString(-1405992565), string.Empty);

                // The new entry's name is built from the source name with a StringDecoder format
                // string.
                ADSISystem.CreateServiceEntry(_rootPath, string.Format(StringDecoder.DecodeString(-1405992489), GetSourceName()), properties);

                AppSupport.WriteLog(StringDecoder.DecodeString(-1405992511), string.Empty);

                // Runs the search again through the event wrapper, which loads the new entry and
                // shows any error from this second pass in its own message box.
                PopulateSearchResults(null, null);
            }

            if (ItemListView.Items.Count > 0)
            {
                // Selecting the first row raises SelectedIndexChanged, which fills the detail
                // fields. When the list is empty, the fields keep their earlier values.
                ItemListView.Items[0].Selected = true;
            }
        }
        catch (Exception x)
        {
            MessageBox.Show(x.Message, StringDecoder.DecodeString(-1405982624));
        }
    }

    /// <summary>
    /// Event-handler form used by the Refresh button, the Refresh menu item and the refresh after
    /// each dialog. Errors that escape the inner method are shown here.
    /// </summary>
    private void PopulateSearchResults(object sender, EventArgs e)
    {
        try
        {
            PopulateSearchResults();
        }
        catch (Exception x)
        {
            MessageBox.Show(x.Message);
        }
    }

    private void ImportInstance_Click(object sender, EventArgs e)
    {
        ImportDialog importDialog = new ImportDialog();

        importDialog.StartPosition = FormStartPosition.CenterParent;

        importDialog.SetRootDirectory(_syncRootDirectory);
        importDialog.SetSourceName(GetSourceName());

        // The refresh below runs after the dialog closes, whatever result the dialog returns.
        importDialog.ShowDialog();

        PopulateSearchResults(sender, e);
    }

    private void AddSyncInstance_Click(object sender, EventArgs e)
    {
        ServiceEntryForm serviceEntryForm = new ServiceEntryForm();

        serviceEntryForm.StartPosition = FormStartPosition.CenterParent;

        serviceEntryForm.ServiceOwner(GetSourceName());

        // Passes the first row's entry name, not the selected row's. Nothing is passed when the
        // list is empty.
        if (ItemListView.Items.Count > 0)
        {
            serviceEntryForm.SelectedKey(ItemListView.Items[0].Name);
        }

        serviceEntryForm.ShowDialog();

        PopulateSearchResults(sender, e);
    }

    private void ItemListView_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            // Clearing a selection also fires this event; with nothing selected, the fields keep
            // their old values.
            if (ItemListView.SelectedItems.Count > 0)
            {
                InstanceTextBox.Text = ItemListView.SelectedItems[0].SubItems[0].Text;
                ServerTextBox.Text = ItemListView.SelectedItems[0].SubItems[1].Text;
                UserNameTextBox.Text = ItemListView.SelectedItems[0].SubItems[2].Text;
                PasswordTextBox.Text = ItemListView.SelectedItems[0].SubItems[3].Text;
                DatabaseTextBox.Text = ItemListView.SelectedItems[0].SubItems[4].Text;
                DataSourceTextBox.Text = ItemListView.SelectedItems[0].SubItems[5].Text;
                SystemNameTextBox.Text = ItemListView.SelectedItems[0].SubItems[6].Text;
                AdminUserGroupTxt.Text = ItemListView.SelectedItems[0].SubItems[7].Text;
                textBoxConversionDB.Text = ItemListView.SelectedItems[0].SubItems[8].Text;

                // Only the exact text "1" checks the box; any other value clears it.
                UseAdvancedSearchCheckBox.Checked = (ItemListView.SelectedItems[0].SubItems[9].Text == "1") ?
                    true : false;

                _netDomainUsersInGroup = ItemListView.SelectedItems[0].SubItems[10].Text;

                if (!string.IsNullOrEmpty(_netDomainUsersInGroup))
                {
                    // For example, "a;b;c" gives "3 user(s)". A trailing ';' adds an empty part,
                    // so "a;" counts as 2.
                    AdminUsersTxtBox.Text = string.Format("{0} user(s) have access to this instance", _netDomainUsersInGroup.Split(';').Length);
                }
                else
                {
                    AdminUsersTxtBox.Text = "No users have access to this instance";
                }

                EncryptAdminUserCheckBox.Checked = (ItemListView.SelectedItems[0].SubItems[11].Text == "1") ?
                    true : false;

                // The stored show flag sets only the button's text and colour;
                // UpdateInstance_Click turns "Show" back into "1".
                if (ItemListView.SelectedItems[0].SubItems[12].Text == "1")
                {
                    ShowPasswordButton.Text = "Show";
                    ShowPasswordButton.BackColor = Color.DodgerBlue;
                }
                else
                {
                    ShowPasswordButton.Text = "Hide";
                    ShowPasswordButton.BackColor = Color.Gray;
                }

                // Example: "1:0:1:0:0:0:0:0:0:0:1" checks chkSystemService, chkEQP_CatalogGI and
                // AdvancedSearchEnable. A value with fewer than eleven parts throws partway,
                // leaving the earlier boxes set, and the catch shows the message. Each change
                // fires that box's CheckedChanged handler, which recolours its field.
                string[] opID = ItemListView.SelectedItems[0].SubItems[13].Text.Split(':');
                chkSystemService.Checked = opID[0] == "1" ? true : false;
                chkEQP_ListTypeCatalog.Checked = opID[1] == "1" ? true : false;
                chkEQP_CatalogGI.Checked = opID[2] == "1" ? true : false;
                chkEQP_CatalogGenX.Checked = opID[3] == "1" ? true : false;
                chkEQP_QboBulk.Checked = opID[4] == "1" ? true : false;
                chkEQP_Dimensional.Checked = opID[5] == "1" ? true : false;
                chkEQP_Package.Checked = opID[6] == "1" ? true : false;
                chkEQP_Cogs.Checked = opID[7] == "1" ? true : false;
                chkEQP_CatalogEqpall.Checked = opID[8] == "1" ? true : false;
                chkEQP_Dim.Checked = opID[9] == "1" ? true : false;
                AdvancedSearchEnable.Checked = opID[10] == "1" ? true : false;
            }
        }
        catch (Exception x)
        {
            MessageBox.Show(x.Message, StringDecoder.DecodeString(-1405982624));
        }
    }

    /// <summary>
    /// Needs a selected row; with none, SelectedItems[0] throws and the catch shows the message
    /// before the dialog opens.
    /// </summary>
    private void EditInstance_Click(object sender, EventArgs e)
    {
        try
        {
            PropertiesDialog propertiesDialog = new PropertiesDialog();

            propertiesDialog.StartPosition = FormStartPosition.CenterParent;

            InstanceTextBox.Text = ItemListView.SelectedItems[0].SubItems[0].Text;

            propertiesDialog.SetEntryName(ItemListView.SelectedItems[0].Name);
            propertiesDialog.SetServer(ItemListView.SelectedItems[0].SubItems[1].Text);
            propertiesDialog.SetUserName(ItemListView.SelectedItems[0].SubItems[2].Text);
            propertiesDialog.SetPassword(ItemListView.SelectedItems[0].SubItems[3].Text);
            propertiesDialog.SetDatabase(ItemListView.SelectedItems[0].SubItems[4].Text);
            propertiesDialog.SetDataSource(ItemListView.SelectedItems[0].SubItems[5].Text);
            propertiesDialog.SetSystemName(ItemListView.SelectedItems[0].SubItems[6].Text);
            propertiesDialog.SetNetDomain(ItemListView.SelectedItems[0].SubItems[7].Text);
            propertiesDialog.SetConversionDatabase(ItemListView.SelectedItems[0].SubItems[8].Text);
            propertiesDialog.SetAdvancedSearch(ItemListView.SelectedItems[0].SubItems[9].Text);
            // The user list is passed as an array split on ';'. An empty string gives one empty
            // element.
            propertiesDialog.SetUsersInGroup(ItemListView.SelectedItems[0].SubItems[10].Text.Split(';'));

            propertiesDialog.ShowDialog();

            // This method calls no ADSISystem method itself; it only updates sub-item 10 and the
            // user count from what the dialog returns.
            if (propertiesDialog.GetUsersInGroup().Length > 0)
            {
                ItemListView.SelectedItems[0].SubItems[10].Text = string.Join(StringDecoder.DecodeString(-1405992884), propertiesDialog.GetUsersInGroup());

                // A single empty element is the empty list, so it reads as no users, not one.
                if (propertiesDialog.GetUsersInGroup()[0] == string.Empty && propertiesDialog.GetUsersInGroup().Length == 1)
                {
                    AdminUsersTxtBox.Text = "No users have access to this instance";
                }
                else
                {
                    AdminUsersTxtBox.Text = string.Format("{0} user(s) have access to this instance", propertiesDialog.GetUsersInGroup().Length);
                }
            }
            else
            {
                AdminUsersTxtBox.Text = "No users have access to this instance";
            }
        }
        catch (Exception x)
        {
            MessageBox.Show(x.Message);
        }
    }

    /// <summary>
    /// OnContextMenuItemClicked matches entries by label text. The first and third entries share
    /// the same label, so both open EditInstance_Click.
    /// </summary>
    public void InitializeContextMenu()
    {
        _contextMenu = new ContextMenu();

        ItemListView.ContextMenu = _contextMenu;

        _contextMenu.MenuItems.Add(StringDecoder.DecodeString(-1405992780), new EventHandler(OnContextMenuItemClicked));
        _contextMenu.MenuItems.Add("Copy Instance", new EventHandler(OnContextMenuItemClicked));
        _contextMenu.MenuItems.Add(StringDecoder.DecodeString(-1405992780), new EventHandler(OnContextMenuItemClicked));
        _contextMenu.MenuItems.Add("Delete Instance", new EventHandler(OnContextMenuItemClicked));
    }

    protected void OnContextMenuItemClicked(object sender, EventArgs e)
    {
        try
        {
            bool instanceDelete = false;

            // Dispatch goes by label text, so renaming a label in InitializeContextMenu requires
            // changing the matching comparison here.
            string menuName = ((MenuItem)sender).Text;

            if (menuName == "Copy Instance")
            {
                CopyInstance_Click(sender, e);
            }
            else if (menuName == StringDecoder.DecodeString(-1405992780))
            {
                EditInstance_Click(sender, e);
            }
            else if (menuName == "Delete Instance")
            {
                // With several rows selected, Cancel stops, Yes deletes them all with no further
                // prompts, and No falls through to one prompt per row. A single selection always
                // gets the per-row prompt.
                if (ItemListView.SelectedItems.Count > 1)
                {
                    DialogResult r = MessageBox.Show(
                        "You have selected more than 1 instance.\r\nDo you really want to delete all instances selected?", "Attention",
                        MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);

                    if (r == DialogResult.Cancel)
                    {
                        return;
                    }
                    else if (r == DialogResult.Yes)
                    {
                        instanceDelete = true;
                    }
                }

                foreach (ListViewItem item in ItemListView.SelectedItems)
                {
                    // Rows with an empty Name are skipped, because the entry name is what
                    // DeleteServiceEntry receives.
                    if (!string.IsNullOrEmpty(item.Name))
                    {
                        if (instanceDelete)
                        {
                            ADSISystem.DeleteServiceEntry(item.Name, _rootPath);
                        }
                        else
                        {
                            if (DialogResult.Yes == (MessageBox.Show(
                                string.Format("Do you wish to delete instance '{0}'?", item.Name), "Attention",
                                MessageBoxButtons.YesNo, MessageBoxIcon.Warning)))
                            {
                                ADSISystem.DeleteServiceEntry(item.Name, _rootPath);
                            }
                        }
                    }
                }

                // The list is reloaded even when every prompt was declined.
                PopulateSearchResults(sender, e);
            }
        }
        catch (Exception x)
        {
            MessageBox.Show(x.Message);
        }
    }

    private void ClearNetDomain_Click(object sender, EventArgs e)
    {
        // Only the text box is cleared; the stored value changes only when UpdateInstance_Click
        // saves.
        AdminUserGroupTxt.Text = string.Empty;
    }

    private void ShowPassword_Click(object sender, EventArgs e)
    {
        // The comparison ignores case. The button text is the state that UpdateInstance_Click
        // saves as the show flag.
        if (ShowPasswordButton.Text.ToLower() == "show")
        {
            ShowPasswordButton.Text = "Hide";
            ShowPasswordButton.BackColor = Color.Gray;
        }
        else
        {
            ShowPasswordButton.Text = "Show";
            ShowPasswordButton.BackColor = Color.DodgerBlue;
        }
    }

    private void AdvancedSearchEnable_CheckedChanged(object sender, EventArgs e)
    {
        PropertiesGroupBox.Visible = AdvancedSearchEnable.Checked;
    }

    /// <summary>
    /// Each flag handler from here down colours one detail field LightPink while its box is checked
    /// and reverts it to LightGray or White otherwise. The flags themselves are saved through opID
    /// in UpdateInstance_Click.
    /// </summary>
    private void chkSystemService_CheckedChanged(object sender, EventArgs e)
    {
        ServerTextBox.BackColor = chkSystemService.Checked ? Color.LightPink : Color.LightGray;
    }

    private void chkEQP_ListTypeCatalog_CheckedChanged(object sender, EventArgs e)
    {
        UserNameTextBox.BackColor = chkEQP_ListTypeCatalog.Checked ? Color.LightPink : Color.LightGray;
    }

    private void chkEQP_CatalogGI_CheckedChanged(object sender, EventArgs e)
    {
        PasswordTextBox.BackColor = chkEQP_CatalogGI.Checked ? Color.LightPink : Color.White;
    }

    private void chkEQP_CatalogGenX_CheckedChanged(object sender, EventArgs e)
    {
        DatabaseTextBox.BackColor = chkEQP_CatalogGenX.Checked ? Color.LightPink : Color.White;
    }

    private void chkEQP_QboBulk_CheckedChanged(object sender, EventArgs e)
    {
        DataSourceTextBox.BackColor = chkEQP_QboBulk.Checked ? Color.LightPink : Color.White;
    }

    private void chkEQP_Dimensional_CheckedChanged(object sender, EventArgs e)
    {
        SystemNameTextBox.BackColor = chkEQP_Dimensional.Checked ? Color.LightPink : Color.White;
    }

    private void chkEQP_Package_CheckedChanged(object sender, EventArgs e)
    {
        if (chkEQP_Package.Checked)
        {
            EncryptAdminUserCheckBox.BackColor = Color.LightPink;
            AdminUserGroupTxt.BackColor = Color.LightPink;
        }
        else
        {
            EncryptAdminUserCheckBox.BackColor = Color.White;
            AdminUserGroupTxt.BackColor = Color.White;
        }
    }

    private void chkEQP_Cogs_CheckedChanged(object sender, EventArgs e)
    {
        UseAdvancedSearchCheckBox.BackColor = chkEQP_Cogs.Checked ? Color.LightPink : Color.White;
    }

    private void chkEQP_CatalogEqpall_CheckedChanged(object sender, EventArgs e)
    {
        ShowPasswordButton.BackColor = chkEQP_CatalogEqpall.Checked ? Color.LightPink : Color.White;
    }

    private void chkEQP_Dim_CheckedChanged(object sender, EventArgs e)
    {
        AdminUsersTxtBox.BackColor = chkEQP_Dim.Checked ? Color.LightPink : Color.LightGray;
    }

    /// <summary>
    /// Requires a selected row. Any exception, including a missing selection or an encryption
    /// failure, ends in the generic failure message, and the exception's own text is not shown.
    /// </summary>
    private void UpdateInstance_Click(object sender, EventArgs e)
    {
        Hashtable properties = new Hashtable();

        try
        {
            string password = PasswordTextBox.Text.Trim();

            // An empty password is stored as empty, which matches the empty test
            // PopulateSearchResults makes before decrypting.
            if (!string.IsNullOrEmpty(password))
            {
                password = _encryptionHandle.Encrypt(password, StringDecoder.DecodeString(-1405992699));
            }

            properties.Add(StringDecoder.DecodeString(-1405990188), ServerTextBox.Text.Trim());
            properties.Add(StringDecoder.DecodeString(-1405990049), UserNameTextBox.Text.Trim());
            properties.Add("password", password);
            properties.Add(StringDecoder.DecodeString(-1405990368), DatabaseTextBox.Text.Trim());
            properties.Add(StringDecoder.DecodeString(-1405989931), DataSourceTextBox.Text.Trim());
            properties.Add(StringDecoder.DecodeString(-1405989907), SystemNameTextBox.Text.Trim());
            properties.Add(StringDecoder.DecodeString(-1405989947), AdminUserGroupTxt.Text.Trim());
            // The conversion DB is the only text value saved without trimming.
            properties.Add("conversiondatabase", textBoxConversionDB.Text);
            properties.Add(StringDecoder.DecodeString(-1405983775), UseAdvancedSearchCheckBox.Checked ? "1" : "0");
            properties.Add(StringDecoder.DecodeString(-1405989895), EncryptAdminUserCheckBox.Checked ? "1" : "0");
            // The show flag comes from the button text: "Show" is saved as "1", anything else as
            // "0".
            properties.Add(StringDecoder.DecodeString(-1405990012), ShowPasswordButton.Text == "Show" ? "1" : "0");
            // Operations ID
            string opID = string.Format(StringDecoder.DecodeString(-1405992940),
                chkSystemService.Checked ? "1" : "0",
                chkEQP_ListTypeCatalog.Checked ? "1" : "0",
                chkEQP_CatalogGI.Checked ? "1" : "0",
                chkEQP_CatalogGenX.Checked ? "1" : "0",
                chkEQP_QboBulk.Checked ? "1" : "0",
                chkEQP_Dimensional.Checked ? "1" : "0",
                chkEQP_Package.Checked ? "1" : "0",
                chkEQP_Cogs.Checked ? "1" : "0",
                chkEQP_CatalogEqpall.Checked ? "1" : "0",
                chkEQP_Dim.Checked ? "1" : "0",
                AdvancedSearchEnable.Checked ? "1" : "0");
            // Eleven flags are formatted in the same order that ItemListView_SelectedIndexChanged
            // reads them back at indexes 0 to 10. Changing that order on one side breaks the
            // other.
            properties.Add(StringDecoder.DecodeString(-1405990345), opID);

            // Writes to the entry named by the selected row's Name. With no selection this throws
            // before anything is written.
            ADSISystem.UpdateServiceEntry(_rootPath, ItemListView.SelectedItems[0].Name, properties);

            // The row is mirrored so the list matches the store without a new search. Sub-item 3
            // gets the plain password, as PopulateSearchResults keeps it. Sub-item 10 is not
            // touched, because the user list is not part of this write.
            ItemListView.SelectedItems[0].SubItems[1].Text = ServerTextBox.Text;
            ItemListView.SelectedItems[0].SubItems[2].Text = UserNameTextBox.Text;
            ItemListView.SelectedItems[0].SubItems[3].Text = PasswordTextBox.Text.Trim();
            ItemListView.SelectedItems[0].SubItems[4].Text = DatabaseTextBox.Text;
            ItemListView.SelectedItems[0].SubItems[5].Text = DataSourceTextBox.Text;
            ItemListView.SelectedItems[0].SubItems[6].Text = SystemNameTextBox.Text;
            ItemListView.SelectedItems[0].SubItems[7].Text = AdminUserGroupTxt.Text;
            ItemListView.SelectedItems[0].SubItems[8].Text = textBoxConversionDB.Text;
            ItemListView.SelectedItems[0].SubItems[9].Text = UseAdvancedSearchCheckBox.Checked ? "1" : "0";
            ItemListView.SelectedItems[0].SubItems[11].Text = EncryptAdminUserCheckBox.Checked ? "1" : "0";
            ItemListView.SelectedItems[0].SubItems[12].Text = ShowPasswordButton.Text == "Show" ? "1" : "0";
            ItemListView.SelectedItems[0].SubItems[13].Text = opID;

            MessageBox.Show("Instance updated successfully.");
        }
        catch (Exception)
        {
            MessageBox.Show("Instance failed to update");
        }
    }

    /// <summary>
    /// Does nothing when no row is selected. Otherwise it builds a colon-delimited text from the
    /// selected row, encrypts it and hands the result to ExportDialog.
    /// </summary>
    void CopyInstance_Click(object sender, EventArgs e)
    {
        if (ItemListView.SelectedItems.Count == 0)
        {
            return;
        }

        StringBuilder oldKey = new StringBuilder();

        // Four GUIDs of 36 characters each in the default format fill the first 144 characters.
        // GUID text contains no ':', so splitting the result on ':' leaves this prefix as the
        // first field.
        oldKey.Append(Guid.NewGuid().ToString());
        oldKey.Append(Guid.NewGuid().ToString());
        oldKey.Append(Guid.NewGuid().ToString());
        oldKey.Append(Guid.NewGuid().ToString());
        oldKey.Append(":");
        // Fields follow sub-item order 0 to 13, and each one is followed by ':'.
        oldKey.Append(ItemListView.SelectedItems[0].Text);
        oldKey.Append(":");
        oldKey.Append(ItemListView.SelectedItems[0].SubItems[1].Text);
        oldKey.Append(":");
        oldKey.Append(ItemListView.SelectedItems[0].SubItems[2].Text);
        oldKey.Append(":");
        // The plain password is encrypted again with the same key used to decrypt it; an empty
        // password stays empty.
        oldKey.Append(ItemListView.SelectedItems[0].SubItems[3].Text == string.Empty ? string.Empty : _encryptionHandle.Encrypt(ItemListView.SelectedItems[0].SubItems[3].Text, StringDecoder.DecodeString(-1405992699)));
        oldKey.Append(":");
        oldKey.Append(ItemListView.SelectedItems[0].SubItems[4].Text);
        oldKey.Append(":");
        oldKey.Append(ItemListView.SelectedItems[0].SubItems[5].Text);
        oldKey.Append(":");
        oldKey.Append(ItemListView.SelectedItems[0].SubItems[6].Text);
        oldKey.Append(":");
        oldKey.Append(ItemListView.SelectedItems[0].SubItems[7].Text);
        oldKey.Append(":");
        oldKey.Append(ItemListView.SelectedItems[0].SubItems[8].Text);
        oldKey.Append(":");
        oldKey.Append(ItemListView.SelectedItems[0].SubItems[9].Text);
        oldKey.Append(":");
        oldKey.Append(ItemListView.SelectedItems[0].SubItems[10].Text);
        oldKey.Append(":");
        oldKey.Append(ItemListView.SelectedItems[0].SubItems[11].Text);
        oldKey.Append(":");
        oldKey.Append(ItemListView.SelectedItems[0].SubItems[12].Text);
        oldKey.Append(":");
        oldKey.Append(ItemListView.SelectedItems[0].SubItems[13].Text);
        oldKey.Append(":");

        // Set here because the initial _regHandle has no SubKey if GetConfiguration did not run.
        _regHandle.SubKey = "Software\\PhoneWatch Tracking\\Sync";

        // The registry value becomes the last field, after the final ':'.
        string pass = _regHandle.Read("Password");

        oldKey.Append(pass);

        // The whole text is encrypted with a fixed literal key, not the per-password key.
        // ExportDialog receives only this result.
        String encKey = _encryptionHandle.Encrypt(oldKey.ToString(), "operationsinstance");

        ExportDialog exportDialog = new ExportDialog();

        exportDialog.SetOperationsKey(encKey);

        exportDialog.StartPosition = FormStartPosition.CenterParent;

        exportDialog.ShowDialog();
    }

    #endregion
}
