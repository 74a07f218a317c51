partial class MainForm3
{
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    private System.Windows.Forms.MenuStrip MainMenu;
    private System.Windows.Forms.ToolStripMenuItem FileMenu;
    private System.Windows.Forms.ToolStripMenuItem ExitMenu;
    private System.Windows.Forms.ToolStripMenuItem EditMenu;
    private System.Windows.Forms.ToolStripMenuItem CopyInstanceMenu;
    private System.Windows.Forms.ToolStripMenuItem ImportInstanceMenu;
    private System.Windows.Forms.ToolStripMenuItem ViewMenu;
    private System.Windows.Forms.Panel PanelWholeView;
    private System.Windows.Forms.SplitContainer SplitContainer;
    private System.Windows.Forms.ListView ItemListView;
    private System.Windows.Forms.ColumnHeader ItemListHeaderOne;
    private System.Windows.Forms.ColumnHeader ItemListHeaderTwo;
    private System.Windows.Forms.ColumnHeader ItemListHeaderThree;
    private System.Windows.Forms.ColumnHeader ItemListHeaderFour;
    private System.Windows.Forms.ColumnHeader ItemListHeaderFive;
    private System.Windows.Forms.ColumnHeader ItemListHeaderSix;
    private System.Windows.Forms.ColumnHeader ItemListHeaderSeven;
    private System.Windows.Forms.Panel ButtonPanel;
    private System.Windows.Forms.Button CloseButton;
    private System.Windows.Forms.Button RefreshButton;
    private System.Windows.Forms.Button UpdateInstanceButton;
    private System.Windows.Forms.StatusStrip StatusStrip;
    private System.Windows.Forms.ToolStripStatusLabel ApplicationStatusLabel;
    private System.Windows.Forms.ToolStripMenuItem PropertiesMenu;
    private System.Windows.Forms.ColumnHeader ItemListHeaderEight;
    private System.Windows.Forms.ColumnHeader ItemListHeaderNine;
    private System.Windows.Forms.ColumnHeader ItemListHeaderTen;
    private System.Windows.Forms.ColumnHeader ItemListHeaderEleven;
    private System.Windows.Forms.ToolStripSeparator ToolStripSeperator;
    private System.Windows.Forms.Button ShowPasswordButton;
    private System.Windows.Forms.TabControl TabControl;
    private System.Windows.Forms.TabPage TabPage;
    private System.Windows.Forms.Panel PanelCloud;
    private System.Windows.Forms.Label AdminUsersLabel;
    private System.Windows.Forms.GroupBox AdminOptionsGroupBox;
    private System.Windows.Forms.TextBox textBoxConversionDB;
    private System.Windows.Forms.Button ClearNetDomainButton;
    private System.Windows.Forms.TextBox AdminUsersTxtBox;
    private System.Windows.Forms.GroupBox DBConnectionGroupBox;
    private System.Windows.Forms.CheckBox UseAdvancedSearchCheckBox;
    private System.Windows.Forms.TextBox InstanceTextBox;
    private System.Windows.Forms.Label InstanceLabel;
    private System.Windows.Forms.TextBox AdminUserGroupTxt;
    private System.Windows.Forms.Label NetDomainSecurityLabel;
    private System.Windows.Forms.TextBox SystemNameTextBox;
    private System.Windows.Forms.Label SystemIDLabel;
    private System.Windows.Forms.TextBox DataSourceTextBox;
    private System.Windows.Forms.TextBox DatabaseTextBox;
    private System.Windows.Forms.TextBox PasswordTextBox;
    private System.Windows.Forms.TextBox UserNameTextBox;
    private System.Windows.Forms.TextBox ServerTextBox;
    private System.Windows.Forms.Label DataSourceLabel;
    private System.Windows.Forms.Label PasswordLabel;
    private System.Windows.Forms.Label UserNameLabel;
    private System.Windows.Forms.Label DatabaseLabel;
    private System.Windows.Forms.Label ServerLabel;
    private System.Windows.Forms.CheckBox EncryptAdminUserCheckBox;
    private System.Windows.Forms.ColumnHeader ItemListHeaderTwelve;
    private System.Windows.Forms.ToolStripMenuItem AddSyncInstanceMenu;
    private System.Windows.Forms.ToolStripStatusLabel ToolStripStatusLabel;
    private System.Windows.Forms.ColumnHeader ItemListHeaderThirteen;
    private System.Windows.Forms.Label SelectedInstanceLabel;
    private System.Windows.Forms.GroupBox PropertiesGroupBox;
    private System.Windows.Forms.CheckBox chkEQP_Cogs;
    private System.Windows.Forms.CheckBox chkEQP_Dim;
    private System.Windows.Forms.CheckBox chkEQP_Package;
    private System.Windows.Forms.CheckBox chkEQP_Dimensional;
    private System.Windows.Forms.CheckBox chkEQP_QboBulk;
    private System.Windows.Forms.CheckBox chkEQP_CatalogGenX;
    private System.Windows.Forms.CheckBox chkEQP_CatalogGI;
    private System.Windows.Forms.CheckBox chkEQP_ListTypeCatalog;
    private System.Windows.Forms.CheckBox chkSystemService;
    private System.Windows.Forms.CheckBox chkEQP_CatalogEqpall;
    private System.Windows.Forms.ColumnHeader ItemListHeaderFourteen;
    private System.Windows.Forms.CheckBox AdvancedSearchEnable;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.MainMenu = new System.Windows.Forms.MenuStrip();
        this.FileMenu = new System.Windows.Forms.ToolStripMenuItem();
        this.ImportInstanceMenu = new System.Windows.Forms.ToolStripMenuItem();
        this.AddSyncInstanceMenu = new System.Windows.Forms.ToolStripMenuItem();
        this.ViewMenu = new System.Windows.Forms.ToolStripMenuItem();
        this.ExitMenu = new System.Windows.Forms.ToolStripMenuItem();
        this.EditMenu = new System.Windows.Forms.ToolStripMenuItem();
        this.CopyInstanceMenu = new System.Windows.Forms.ToolStripMenuItem();
        this.ToolStripSeperator = new System.Windows.Forms.ToolStripSeparator();
        this.PropertiesMenu = new System.Windows.Forms.ToolStripMenuItem();
        this.PanelWholeView = new System.Windows.Forms.Panel();
        this.SplitContainer = new System.Windows.Forms.SplitContainer();
        this.ItemListView = new System.Windows.Forms.ListView();
        this.ItemListHeaderOne = new System.Windows.Forms.ColumnHeader();
        this.ItemListHeaderTwo = new System.Windows.Forms.ColumnHeader();
        this.ItemListHeaderThree = new System.Windows.Forms.ColumnHeader();
        this.ItemListHeaderFour = new System.Windows.Forms.ColumnHeader();
        this.ItemListHeaderFive = new System.Windows.Forms.ColumnHeader();
        this.ItemListHeaderSix = new System.Windows.Forms.ColumnHeader();
        this.ItemListHeaderSeven = new System.Windows.Forms.ColumnHeader();
        this.ItemListHeaderNine = new System.Windows.Forms.ColumnHeader();
        this.ItemListHeaderTen = new System.Windows.Forms.ColumnHeader();
        this.ItemListHeaderEleven = new System.Windows.Forms.ColumnHeader();
        this.ItemListHeaderEight = new System.Windows.Forms.ColumnHeader();
        this.ItemListHeaderTwelve = new System.Windows.Forms.ColumnHeader();
        this.ItemListHeaderThirteen = new System.Windows.Forms.ColumnHeader();
        this.ItemListHeaderFourteen = new System.Windows.Forms.ColumnHeader();
        this.TabControl = new System.Windows.Forms.TabControl();
        this.TabPage = new System.Windows.Forms.TabPage();
        this.PanelCloud = new System.Windows.Forms.Panel();
        this.AdvancedSearchEnable = new System.Windows.Forms.CheckBox();
        this.EncryptAdminUserCheckBox = new System.Windows.Forms.CheckBox();
        this.AdminUsersLabel = new System.Windows.Forms.Label();
        this.NetDomainSecurityLabel = new System.Windows.Forms.Label();
        this.SystemIDLabel = new System.Windows.Forms.Label();
        this.DataSourceLabel = new System.Windows.Forms.Label();
        this.PasswordLabel = new System.Windows.Forms.Label();
        this.UserNameLabel = new System.Windows.Forms.Label();
        this.DatabaseLabel = new System.Windows.Forms.Label();
        this.ServerLabel = new System.Windows.Forms.Label();
        this.SelectedInstanceLabel = new System.Windows.Forms.Label();
        this.PropertiesGroupBox = new System.Windows.Forms.GroupBox();
        this.chkEQP_CatalogEqpall = new System.Windows.Forms.CheckBox();
        this.chkEQP_Cogs = new System.Windows.Forms.CheckBox();
        this.chkEQP_Dim = new System.Windows.Forms.CheckBox();
        this.chkEQP_Package = new System.Windows.Forms.CheckBox();
        this.chkEQP_Dimensional = new System.Windows.Forms.CheckBox();
        this.chkEQP_QboBulk = new System.Windows.Forms.CheckBox();
        this.chkEQP_CatalogGenX = new System.Windows.Forms.CheckBox();
        this.chkEQP_CatalogGI = new System.Windows.Forms.CheckBox();
        this.chkEQP_ListTypeCatalog = new System.Windows.Forms.CheckBox();
        this.chkSystemService = new System.Windows.Forms.CheckBox();
        this.AdminOptionsGroupBox = new System.Windows.Forms.GroupBox();
        this.textBoxConversionDB = new System.Windows.Forms.TextBox();
        this.ClearNetDomainButton = new System.Windows.Forms.Button();
        this.AdminUsersTxtBox = new System.Windows.Forms.TextBox();
        this.DBConnectionGroupBox = new System.Windows.Forms.GroupBox();
        this.UseAdvancedSearchCheckBox = new System.Windows.Forms.CheckBox();
        this.InstanceTextBox = new System.Windows.Forms.TextBox();
        this.InstanceLabel = new System.Windows.Forms.Label();
        this.AdminUserGroupTxt = new System.Windows.Forms.TextBox();
        this.SystemNameTextBox = new System.Windows.Forms.TextBox();
        this.DataSourceTextBox = new System.Windows.Forms.TextBox();
        this.DatabaseTextBox = new System.Windows.Forms.TextBox();
        this.PasswordTextBox = new System.Windows.Forms.TextBox();
        this.UserNameTextBox = new System.Windows.Forms.TextBox();
        this.ServerTextBox = new System.Windows.Forms.TextBox();
        this.ButtonPanel = new System.Windows.Forms.Panel();
        this.ShowPasswordButton = new System.Windows.Forms.Button();
        this.CloseButton = new System.Windows.Forms.Button();
        this.RefreshButton = new System.Windows.Forms.Button();
        this.UpdateInstanceButton = new System.Windows.Forms.Button();
        this.StatusStrip = new System.Windows.Forms.StatusStrip();
        this.ApplicationStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
        this.ToolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
        this.MainMenu.SuspendLayout();
        this.PanelWholeView.SuspendLayout();
        this.SplitContainer.Panel1.SuspendLayout();
        this.SplitContainer.Panel2.SuspendLayout();
        this.SplitContainer.SuspendLayout();
        this.TabControl.SuspendLayout();
        this.TabPage.SuspendLayout();
        this.PanelCloud.SuspendLayout();
        this.PropertiesGroupBox.SuspendLayout();
        this.AdminOptionsGroupBox.SuspendLayout();
        this.DBConnectionGroupBox.SuspendLayout();
        this.ButtonPanel.SuspendLayout();
        this.StatusStrip.SuspendLayout();
        this.SuspendLayout();
        // 
        // MainMenu
        // 
        this.MainMenu.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
        this.MainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.FileMenu,
        this.EditMenu});
        this.MainMenu.Location = new System.Drawing.Point(0, 0);
        this.MainMenu.Name = "MainMenu";
        this.MainMenu.Size = new System.Drawing.Size(719, 24);
        this.MainMenu.TabIndex = 5;
        this.MainMenu.Text = "MainMenu";
        // 
        // FileMenu
        // 
        this.FileMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.ImportInstanceMenu,
        this.AddSyncInstanceMenu,
        this.ViewMenu,
        this.ExitMenu});
        this.FileMenu.Name = "FileMenu";
        this.FileMenu.Size = new System.Drawing.Size(35, 20);
        this.FileMenu.Text = "File";
        // 
        // ImportInstanceMenu
        // 
        this.ImportInstanceMenu.Name = "ImportInstanceMenu";
        this.ImportInstanceMenu.Size = new System.Drawing.Size(134, 22);
        this.ImportInstanceMenu.Text = StringDecoder.DecodeString(-1405991373);
        this.ImportInstanceMenu.Click += new System.EventHandler(this.ImportInstance_Click);
        // 
        // AddSyncInstanceMenu
        // 
        this.AddSyncInstanceMenu.Name = "AddSyncInstanceMenu";
        this.AddSyncInstanceMenu.Size = new System.Drawing.Size(134, 22);
        this.AddSyncInstanceMenu.Text = "INSERT Instance";
        this.AddSyncInstanceMenu.Click += new System.EventHandler(this.AddSyncInstance_Click);
        // 
        // ViewMenu
        // 
        this.ViewMenu.Name = "ViewMenu";
        this.ViewMenu.Size = new System.Drawing.Size(134, 22);
        this.ViewMenu.Text = "Refresh";
        this.ViewMenu.Click += new System.EventHandler(this.PopulateSearchResults);
        // 
        // ExitMenu
        // 
        this.ExitMenu.Name = "ExitMenu";
        this.ExitMenu.Size = new System.Drawing.Size(134, 22);
        this.ExitMenu.Text = "E&xit";
        this.ExitMenu.Click += new System.EventHandler(this.Exit_Click);
        // 
        // EditMenu
        // 
        this.EditMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.CopyInstanceMenu,
        this.ToolStripSeperator,
        this.PropertiesMenu});
        this.EditMenu.Name = "EditMenu";
        this.EditMenu.Size = new System.Drawing.Size(44, 20);
        this.EditMenu.Text = StringDecoder.DecodeString(-1405991329);
        // 
        // CopyInstanceMenu
        // 
        this.CopyInstanceMenu.Name = "CopyInstanceMenu";
        this.CopyInstanceMenu.Size = new System.Drawing.Size(334, 22);
        this.CopyInstanceMenu.Text = "Copy Instance";
        this.CopyInstanceMenu.Click += new System.EventHandler(this.CopyInstance_Click);
        // 
        // ToolStripSeperator
        // 
        this.ToolStripSeperator.Name = "ToolStripSeperator";
        this.ToolStripSeperator.Size = new System.Drawing.Size(331, 6);
        // 
        // PropertiesMenu
        // 
        this.PropertiesMenu.Name = "PropertiesMenu";
        this.PropertiesMenu.Size = new System.Drawing.Size(334, 22);
        this.PropertiesMenu.Text = StringDecoder.DecodeString(-1405991255);
        this.PropertiesMenu.Visible = false;
        this.PropertiesMenu.Click += new System.EventHandler(this.EditInstance_Click);
        // 
        // PanelWholeView
        // 
        this.PanelWholeView.Controls.Add(this.SplitContainer);
        this.PanelWholeView.Controls.Add(this.StatusStrip);
        this.PanelWholeView.Dock = System.Windows.Forms.DockStyle.Fill;
        this.PanelWholeView.Location = new System.Drawing.Point(0, 24);
        this.PanelWholeView.Name = "PanelWholeView";
        this.PanelWholeView.Size = new System.Drawing.Size(719, 454);
        this.PanelWholeView.TabIndex = 8;
        // 
        // SplitContainer
        // 
        this.SplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
        this.SplitContainer.Location = new System.Drawing.Point(0, 0);
        this.SplitContainer.Name = "SplitContainer";
        // 
        // SplitContainer.Panel1
        // 
        this.SplitContainer.Panel1.Controls.Add(this.ItemListView);
        // 
        // SplitContainer.Panel2
        // 
        this.SplitContainer.Panel2.Controls.Add(this.TabControl);
        this.SplitContainer.Panel2.Controls.Add(this.ButtonPanel);
        this.SplitContainer.Size = new System.Drawing.Size(719, 432);
        this.SplitContainer.SplitterDistance = 192;
        this.SplitContainer.TabIndex = 7;
        // 
        // ItemListView
        // 
        this.ItemListView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.ItemListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
        this.ItemListHeaderOne,
        this.ItemListHeaderTwo,
        this.ItemListHeaderThree,
        this.ItemListHeaderFour,
        this.ItemListHeaderFive,
        this.ItemListHeaderSix,
        this.ItemListHeaderSeven,
        this.ItemListHeaderNine,
        this.ItemListHeaderTen,
        this.ItemListHeaderEleven,
        this.ItemListHeaderEight,
        this.ItemListHeaderTwelve,
        this.ItemListHeaderThirteen,
        this.ItemListHeaderFourteen});
        this.ItemListView.Dock = System.Windows.Forms.DockStyle.Fill;
        this.ItemListView.HideSelection = false;
        this.ItemListView.Location = new System.Drawing.Point(0, 0);
        this.ItemListView.Name = "ItemListView";
        this.ItemListView.Size = new System.Drawing.Size(192, 432);
        this.ItemListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
        this.ItemListView.TabIndex = 0;
        this.ItemListView.UseCompatibleStateImageBehavior = false;
        this.ItemListView.View = System.Windows.Forms.View.Details;
        this.ItemListView.SelectedIndexChanged += new System.EventHandler(this.ItemListView_SelectedIndexChanged);
        // 
        // ItemListHeaderOne
        // 
        this.ItemListHeaderOne.Text = "PW Sync Instance";
        this.ItemListHeaderOne.Width = 200;
        // 
        // ItemListHeaderTwo
        // 
        this.ItemListHeaderTwo.Text = "Name";
        this.ItemListHeaderTwo.Width = 0;
        // 
        // ItemListHeaderThree
        // 
        this.ItemListHeaderThree.Text = "Property Id";
        this.ItemListHeaderThree.Width = 0;
        // 
        // ItemListHeaderFour
        // 
        this.ItemListHeaderFour.Text = "Digit.ID";
        this.ItemListHeaderFour.Width = 0;
        // 
        // ItemListHeaderFive
        // 
        this.ItemListHeaderFive.Text = "Server";
        this.ItemListHeaderFive.Width = 0;
        // 
        // ItemListHeaderSix
        // 
        this.ItemListHeaderSix.Text = "Username";
        this.ItemListHeaderSix.Width = 0;
        // 
        // ItemListHeaderSeven
        // 
        this.ItemListHeaderSeven.Text = "Password";
        this.ItemListHeaderSeven.Width = 0;
        // 
        // ItemListHeaderNine
        // 
        this.ItemListHeaderNine.DisplayIndex = 8;
        this.ItemListHeaderNine.Width = 0;
        // 
        // ItemListHeaderTen
        // 
        this.ItemListHeaderTen.DisplayIndex = 9;
        this.ItemListHeaderTen.Width = 0;
        // 
        // ItemListHeaderEleven
        // 
        this.ItemListHeaderEleven.DisplayIndex = 10;
        this.ItemListHeaderEleven.Width = 0;
        // 
        // ItemListHeaderEight
        // 
        this.ItemListHeaderEight.DisplayIndex = 7;
        this.ItemListHeaderEight.Text = "SystemName";
        this.ItemListHeaderEight.Width = 0;
        // 
        // ItemListHeaderTwelve
        // 
        this.ItemListHeaderTwelve.Text = StringDecoder.DecodeString(-1405991578);
        this.ItemListHeaderTwelve.Width = 0;
        // 
        // ItemListHeaderThirteen
        // 
        this.ItemListHeaderThirteen.Text = "Show";
        this.ItemListHeaderThirteen.Width = 0;
        // 
        // ItemListHeaderFourteen
        // 
        this.ItemListHeaderFourteen.Text = StringDecoder.DecodeString(-1405991600);
        this.ItemListHeaderFourteen.Width = 0;
        // 
        // TabControl
        // 
        this.TabControl.Controls.Add(this.TabPage);
        this.TabControl.Dock = System.Windows.Forms.DockStyle.Fill;
        this.TabControl.Location = new System.Drawing.Point(0, 0);
        this.TabControl.Name = "TabControl";
        this.TabControl.SelectedIndex = 0;
        this.TabControl.Size = new System.Drawing.Size(523, 385);
        this.TabControl.TabIndex = 2;
        // 
        // TabPage
        // 
        this.TabPage.Controls.Add(this.PanelCloud);
        this.TabPage.Location = new System.Drawing.Point(4, 22);
        this.TabPage.Name = "TabPage";
        this.TabPage.Padding = new System.Windows.Forms.Padding(3);
        this.TabPage.Size = new System.Drawing.Size(515, 359);
        this.TabPage.TabIndex = 0;
        this.TabPage.Text = "PWA API";
        this.TabPage.UseVisualStyleBackColor = true;
        // 
        // PanelCloud
        // 
        this.PanelCloud.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
        this.PanelCloud.Controls.Add(this.AdvancedSearchEnable);
        this.PanelCloud.Controls.Add(this.EncryptAdminUserCheckBox);
        this.PanelCloud.Controls.Add(this.AdminUsersLabel);
        this.PanelCloud.Controls.Add(this.NetDomainSecurityLabel);
        this.PanelCloud.Controls.Add(this.SystemIDLabel);
        this.PanelCloud.Controls.Add(this.DataSourceLabel);
        this.PanelCloud.Controls.Add(this.PasswordLabel);
        this.PanelCloud.Controls.Add(this.UserNameLabel);
        this.PanelCloud.Controls.Add(this.DatabaseLabel);
        this.PanelCloud.Controls.Add(this.ServerLabel);
        this.PanelCloud.Controls.Add(this.SelectedInstanceLabel);
        this.PanelCloud.Controls.Add(this.PropertiesGroupBox);
        this.PanelCloud.Controls.Add(this.AdminOptionsGroupBox);
        this.PanelCloud.Controls.Add(this.ClearNetDomainButton);
        this.PanelCloud.Controls.Add(this.AdminUsersTxtBox);
        this.PanelCloud.Controls.Add(this.DBConnectionGroupBox);
        this.PanelCloud.Controls.Add(this.InstanceTextBox);
        this.PanelCloud.Controls.Add(this.InstanceLabel);
        this.PanelCloud.Controls.Add(this.AdminUserGroupTxt);
        this.PanelCloud.Controls.Add(this.SystemNameTextBox);
        this.PanelCloud.Controls.Add(this.DataSourceTextBox);
        this.PanelCloud.Controls.Add(this.DatabaseTextBox);
        this.PanelCloud.Controls.Add(this.PasswordTextBox);
        this.PanelCloud.Controls.Add(this.UserNameTextBox);
        this.PanelCloud.Controls.Add(this.ServerTextBox);
        this.PanelCloud.Dock = System.Windows.Forms.DockStyle.Fill;
        this.PanelCloud.Location = new System.Drawing.Point(3, 3);
        this.PanelCloud.Name = "PanelCloud";
        this.PanelCloud.Size = new System.Drawing.Size(509, 353);
        this.PanelCloud.TabIndex = 1;
        // 
        // AdvancedSearchEnable
        // 
        this.AdvancedSearchEnable.AutoSize = true;
        this.AdvancedSearchEnable.Location = new System.Drawing.Point(13, 26);
        this.AdvancedSearchEnable.Name = "AdvancedSearchEnable";
        this.AdvancedSearchEnable.Size = new System.Drawing.Size(153, 17);
        this.AdvancedSearchEnable.TabIndex = 80;
        this.AdvancedSearchEnable.Text = StringDecoder.DecodeString(-1405991539);
        this.AdvancedSearchEnable.UseVisualStyleBackColor = true;
        this.AdvancedSearchEnable.CheckedChanged += new System.EventHandler(this.AdvancedSearchEnable_CheckedChanged);
        // 
        // EncryptAdminUserCheckBox
        // 
        this.EncryptAdminUserCheckBox.AutoSize = true;
        this.EncryptAdminUserCheckBox.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
        this.EncryptAdminUserCheckBox.Location = new System.Drawing.Point(78, 209);
        this.EncryptAdminUserCheckBox.Name = "EncryptAdminUserCheckBox";
        this.EncryptAdminUserCheckBox.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.EncryptAdminUserCheckBox.Size = new System.Drawing.Size(70, 17);
        this.EncryptAdminUserCheckBox.TabIndex = 78;
        this.EncryptAdminUserCheckBox.Text = StringDecoder.DecodeString(-1405977048);
        this.EncryptAdminUserCheckBox.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        this.EncryptAdminUserCheckBox.UseVisualStyleBackColor = true;
        // 
        // AdminUsersLabel
        // 
        this.AdminUsersLabel.AutoSize = true;
        this.AdminUsersLabel.Location = new System.Drawing.Point(29, 238);
        this.AdminUsersLabel.Name = "AdminUsersLabel";
        this.AdminUsersLabel.Size = new System.Drawing.Size(89, 13);
        this.AdminUsersLabel.TabIndex = 76;
        this.AdminUsersLabel.Text = StringDecoder.DecodeString(-1405991448);
        // 
        // NetDomainSecurityLabel
        // 
        this.NetDomainSecurityLabel.AutoSize = true;
        this.NetDomainSecurityLabel.Location = new System.Drawing.Point(30, 212);
        this.NetDomainSecurityLabel.Name = "NetDomainSecurityLabel";
        this.NetDomainSecurityLabel.Size = new System.Drawing.Size(53, 13);
        this.NetDomainSecurityLabel.TabIndex = 68;
        this.NetDomainSecurityLabel.Text = StringDecoder.DecodeString(-1405991487);
        // 
        // SystemIDLabel
        // 
        this.SystemIDLabel.AutoSize = true;
        this.SystemIDLabel.Location = new System.Drawing.Point(30, 187);
        this.SystemIDLabel.Name = "SystemIDLabel";
        this.SystemIDLabel.Size = new System.Drawing.Size(80, 13);
        this.SystemIDLabel.TabIndex = 61;
        this.SystemIDLabel.Text = StringDecoder.DecodeString(-1405991888);
        // 
        // DataSourceLabel
        // 
        this.DataSourceLabel.AutoSize = true;
        this.DataSourceLabel.Location = new System.Drawing.Point(30, 160);
        this.DataSourceLabel.Name = "DataSourceLabel";
        this.DataSourceLabel.Size = new System.Drawing.Size(104, 13);
        this.DataSourceLabel.TabIndex = 55;
        this.DataSourceLabel.Text = StringDecoder.DecodeString(-1405991892);
        // 
        // PasswordLabel
        // 
        this.PasswordLabel.AutoSize = true;
        this.PasswordLabel.Location = new System.Drawing.Point(30, 106);
        this.PasswordLabel.Name = "PasswordLabel";
        this.PasswordLabel.Size = new System.Drawing.Size(59, 13);
        this.PasswordLabel.TabIndex = 54;
        this.PasswordLabel.Text = "Password:";
        // 
        // UserNameLabel
        // 
        this.UserNameLabel.AutoSize = true;
        this.UserNameLabel.Location = new System.Drawing.Point(30, 79);
        this.UserNameLabel.Name = "UserNameLabel";
        this.UserNameLabel.Size = new System.Drawing.Size(52, 13);
        this.UserNameLabel.TabIndex = 53;
        this.UserNameLabel.Text = StringDecoder.DecodeString(-1405991817);
        // 
        // DatabaseLabel
        // 
        this.DatabaseLabel.AutoSize = true;
        this.DatabaseLabel.Location = new System.Drawing.Point(30, 133);
        this.DatabaseLabel.Name = "DatabaseLabel";
        this.DatabaseLabel.Size = new System.Drawing.Size(65, 13);
        this.DatabaseLabel.TabIndex = 52;
        this.DatabaseLabel.Text = StringDecoder.DecodeString(-1405991833);
        // 
        // ServerLabel
        // 
        this.ServerLabel.AutoSize = true;
        this.ServerLabel.Location = new System.Drawing.Point(30, 52);
        this.ServerLabel.Name = "ServerLabel";
        this.ServerLabel.Size = new System.Drawing.Size(84, 13);
        this.ServerLabel.TabIndex = 51;
        this.ServerLabel.Text = StringDecoder.DecodeString(-1405991856);
        // 
        // SelectedInstanceLabel
        // 
        this.SelectedInstanceLabel.AutoSize = true;
        this.SelectedInstanceLabel.ForeColor = System.Drawing.Color.Red;
        this.SelectedInstanceLabel.Location = new System.Drawing.Point(10, 8);
        this.SelectedInstanceLabel.Name = "SelectedInstanceLabel";
        this.SelectedInstanceLabel.Size = new System.Drawing.Size(57, 13);
        this.SelectedInstanceLabel.TabIndex = 69;
        this.SelectedInstanceLabel.Text = StringDecoder.DecodeString(-1405977547);
        // 
        // PropertiesGroupBox
        // 
        this.PropertiesGroupBox.Controls.Add(this.chkEQP_CatalogEqpall);
        this.PropertiesGroupBox.Controls.Add(this.chkEQP_Cogs);
        this.PropertiesGroupBox.Controls.Add(this.chkEQP_Dim);
        this.PropertiesGroupBox.Controls.Add(this.chkEQP_Package);
        this.PropertiesGroupBox.Controls.Add(this.chkEQP_Dimensional);
        this.PropertiesGroupBox.Controls.Add(this.chkEQP_QboBulk);
        this.PropertiesGroupBox.Controls.Add(this.chkEQP_CatalogGenX);
        this.PropertiesGroupBox.Controls.Add(this.chkEQP_CatalogGI);
        this.PropertiesGroupBox.Controls.Add(this.chkEQP_ListTypeCatalog);
        this.PropertiesGroupBox.Controls.Add(this.chkSystemService);
        this.PropertiesGroupBox.Location = new System.Drawing.Point(7, 37);
        this.PropertiesGroupBox.Name = "PropertiesGroupBox";
        this.PropertiesGroupBox.Size = new System.Drawing.Size(143, 313);
        this.PropertiesGroupBox.TabIndex = 79;
        this.PropertiesGroupBox.TabStop = false;
        this.PropertiesGroupBox.Visible = false;
        // 
        // chkEQP_CatalogEqpall
        // 
        this.chkEQP_CatalogEqpall.AutoSize = true;
        this.chkEQP_CatalogEqpall.Location = new System.Drawing.Point(6, 293);
        this.chkEQP_CatalogEqpall.Name = "chkEQP_CatalogEqpall";
        this.chkEQP_CatalogEqpall.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.chkEQP_CatalogEqpall.Size = new System.Drawing.Size(90, 17);
        this.chkEQP_CatalogEqpall.TabIndex = 88;
        this.chkEQP_CatalogEqpall.Text = StringDecoder.DecodeString(-1405991766);
        this.chkEQP_CatalogEqpall.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        this.chkEQP_CatalogEqpall.UseVisualStyleBackColor = true;
        this.chkEQP_CatalogEqpall.Visible = false;
        this.chkEQP_CatalogEqpall.CheckedChanged += new System.EventHandler(this.chkEQP_CatalogEqpall_CheckedChanged);
        // 
        // chkEQP_Cogs
        // 
        this.chkEQP_Cogs.AutoSize = true;
        this.chkEQP_Cogs.Location = new System.Drawing.Point(6, 243);
        this.chkEQP_Cogs.Name = "chkEQP_Cogs";
        this.chkEQP_Cogs.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.chkEQP_Cogs.Size = new System.Drawing.Size(82, 17);
        this.chkEQP_Cogs.TabIndex = 87;
        this.chkEQP_Cogs.Text = StringDecoder.DecodeString(-1405991690);
        this.chkEQP_Cogs.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        this.chkEQP_Cogs.UseVisualStyleBackColor = true;
        this.chkEQP_Cogs.CheckedChanged += new System.EventHandler(this.chkEQP_Cogs_CheckedChanged);
        // 
        // chkEQP_Dim
        // 
        this.chkEQP_Dim.AutoSize = true;
        this.chkEQP_Dim.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
        this.chkEQP_Dim.Location = new System.Drawing.Point(6, 204);
        this.chkEQP_Dim.Name = "chkEQP_Dim";
        this.chkEQP_Dim.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.chkEQP_Dim.Size = new System.Drawing.Size(15, 14);
        this.chkEQP_Dim.TabIndex = 86;
        this.chkEQP_Dim.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        this.chkEQP_Dim.UseVisualStyleBackColor = true;
        this.chkEQP_Dim.CheckedChanged += new System.EventHandler(this.chkEQP_Dim_CheckedChanged);
        // 
        // chkEQP_Package
        // 
        this.chkEQP_Package.AutoSize = true;
        this.chkEQP_Package.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
        this.chkEQP_Package.Location = new System.Drawing.Point(6, 177);
        this.chkEQP_Package.Name = "chkEQP_Package";
        this.chkEQP_Package.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.chkEQP_Package.Size = new System.Drawing.Size(15, 14);
        this.chkEQP_Package.TabIndex = 85;
        this.chkEQP_Package.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        this.chkEQP_Package.UseVisualStyleBackColor = true;
        this.chkEQP_Package.CheckedChanged += new System.EventHandler(this.chkEQP_Package_CheckedChanged);
        // 
        // chkEQP_Dimensional
        // 
        this.chkEQP_Dimensional.AutoSize = true;
        this.chkEQP_Dimensional.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
        this.chkEQP_Dimensional.Location = new System.Drawing.Point(6, 150);
        this.chkEQP_Dimensional.Name = "chkEQP_Dimensional";
        this.chkEQP_Dimensional.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.chkEQP_Dimensional.Size = new System.Drawing.Size(15, 14);
        this.chkEQP_Dimensional.TabIndex = 84;
        this.chkEQP_Dimensional.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        this.chkEQP_Dimensional.UseVisualStyleBackColor = true;
        this.chkEQP_Dimensional.CheckedChanged += new System.EventHandler(this.chkEQP_Dimensional_CheckedChanged);
        // 
        // chkEQP_QboBulk
        // 
        this.chkEQP_QboBulk.AutoSize = true;
        this.chkEQP_QboBulk.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
        this.chkEQP_QboBulk.Location = new System.Drawing.Point(6, 122);
        this.chkEQP_QboBulk.Name = "chkEQP_QboBulk";
        this.chkEQP_QboBulk.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.chkEQP_QboBulk.Size = new System.Drawing.Size(15, 14);
        this.chkEQP_QboBulk.TabIndex = 83;
        this.chkEQP_QboBulk.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        this.chkEQP_QboBulk.UseVisualStyleBackColor = true;
        this.chkEQP_QboBulk.CheckedChanged += new System.EventHandler(this.chkEQP_QboBulk_CheckedChanged);
        // 
        // chkEQP_CatalogGenX
        // 
        this.chkEQP_CatalogGenX.AutoSize = true;
        this.chkEQP_CatalogGenX.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
        this.chkEQP_CatalogGenX.Location = new System.Drawing.Point(6, 96);
        this.chkEQP_CatalogGenX.Name = "chkEQP_CatalogGenX";
        this.chkEQP_CatalogGenX.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.chkEQP_CatalogGenX.Size = new System.Drawing.Size(15, 14);
        this.chkEQP_CatalogGenX.TabIndex = 82;
        this.chkEQP_CatalogGenX.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        this.chkEQP_CatalogGenX.UseVisualStyleBackColor = true;
        this.chkEQP_CatalogGenX.CheckedChanged += new System.EventHandler(this.chkEQP_CatalogGenX_CheckedChanged);
        // 
        // chkEQP_CatalogGI
        // 
        this.chkEQP_CatalogGI.AutoSize = true;
        this.chkEQP_CatalogGI.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
        this.chkEQP_CatalogGI.Location = new System.Drawing.Point(6, 69);
        this.chkEQP_CatalogGI.Name = "chkEQP_CatalogGI";
        this.chkEQP_CatalogGI.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.chkEQP_CatalogGI.Size = new System.Drawing.Size(15, 14);
        this.chkEQP_CatalogGI.TabIndex = 81;
        this.chkEQP_CatalogGI.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        this.chkEQP_CatalogGI.UseVisualStyleBackColor = true;
        this.chkEQP_CatalogGI.CheckedChanged += new System.EventHandler(this.chkEQP_CatalogGI_CheckedChanged);
        // 
        // chkEQP_ListTypeCatalog
        // 
        this.chkEQP_ListTypeCatalog.AutoSize = true;
        this.chkEQP_ListTypeCatalog.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
        this.chkEQP_ListTypeCatalog.Location = new System.Drawing.Point(6, 42);
        this.chkEQP_ListTypeCatalog.Name = "chkEQP_ListTypeCatalog";
        this.chkEQP_ListTypeCatalog.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.chkEQP_ListTypeCatalog.Size = new System.Drawing.Size(15, 14);
        this.chkEQP_ListTypeCatalog.TabIndex = 80;
        this.chkEQP_ListTypeCatalog.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        this.chkEQP_ListTypeCatalog.UseVisualStyleBackColor = true;
        this.chkEQP_ListTypeCatalog.CheckedChanged += new System.EventHandler(this.chkEQP_ListTypeCatalog_CheckedChanged);
        // 
        // chkSystemService
        // 
        this.chkSystemService.AutoSize = true;
        this.chkSystemService.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
        this.chkSystemService.Location = new System.Drawing.Point(6, 14);
        this.chkSystemService.Name = "chkSystemService";
        this.chkSystemService.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.chkSystemService.Size = new System.Drawing.Size(15, 14);
        this.chkSystemService.TabIndex = 79;
        this.chkSystemService.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        this.chkSystemService.UseVisualStyleBackColor = true;
        this.chkSystemService.CheckedChanged += new System.EventHandler(this.chkSystemService_CheckedChanged);
        // 
        // AdminOptionsGroupBox
        // 
        this.AdminOptionsGroupBox.Controls.Add(this.textBoxConversionDB);
        this.AdminOptionsGroupBox.Location = new System.Drawing.Point(502, 26);
        this.AdminOptionsGroupBox.Name = "AdminOptionsGroupBox";
        this.AdminOptionsGroupBox.Size = new System.Drawing.Size(300, 49);
        this.AdminOptionsGroupBox.TabIndex = 73;
        this.AdminOptionsGroupBox.TabStop = false;
        this.AdminOptionsGroupBox.Text = "Conversion DB";
        this.AdminOptionsGroupBox.Visible = false;
        // 
        // textBoxConversionDB
        // 
        this.textBoxConversionDB.Location = new System.Drawing.Point(6, 19);
        this.textBoxConversionDB.Name = "textBoxConversionDB";
        this.textBoxConversionDB.Size = new System.Drawing.Size(288, 20);
        this.textBoxConversionDB.TabIndex = 39;
        this.textBoxConversionDB.Text = "NCHCONVERSION";
        // 
        // ClearNetDomainButton
        // 
        this.ClearNetDomainButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.ClearNetDomainButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.ClearNetDomainButton.Location = new System.Drawing.Point(453, 207);
        this.ClearNetDomainButton.Name = "ClearNetDomainButton";
        this.ClearNetDomainButton.Size = new System.Drawing.Size(42, 23);
        this.ClearNetDomainButton.TabIndex = 75;
        this.ClearNetDomainButton.Text = "Clear";
        this.ClearNetDomainButton.UseVisualStyleBackColor = true;
        this.ClearNetDomainButton.Visible = false;
        this.ClearNetDomainButton.Click += new System.EventHandler(this.ClearNetDomain_Click);
        // 
        // AdminUsersTxtBox
        // 
        this.AdminUsersTxtBox.BackColor = System.Drawing.SystemColors.InactiveBorder;
        this.AdminUsersTxtBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.AdminUsersTxtBox.Enabled = false;
        this.AdminUsersTxtBox.Location = new System.Drawing.Point(156, 233);
        this.AdminUsersTxtBox.Name = "AdminUsersTxtBox";
        this.AdminUsersTxtBox.Size = new System.Drawing.Size(340, 20);
        this.AdminUsersTxtBox.TabIndex = 74;
        // 
        // DBConnectionGroupBox
        // 
        this.DBConnectionGroupBox.Controls.Add(this.UseAdvancedSearchCheckBox);
        this.DBConnectionGroupBox.Location = new System.Drawing.Point(150, 259);
        this.DBConnectionGroupBox.Name = "DBConnectionGroupBox";
        this.DBConnectionGroupBox.Size = new System.Drawing.Size(302, 49);
        this.DBConnectionGroupBox.TabIndex = 71;
        this.DBConnectionGroupBox.TabStop = false;
        this.DBConnectionGroupBox.Text = "Sync Search";
        // 
        // UseAdvancedSearchCheckBox
        // 
        this.UseAdvancedSearchCheckBox.AutoSize = true;
        this.UseAdvancedSearchCheckBox.Location = new System.Drawing.Point(17, 20);
        this.UseAdvancedSearchCheckBox.Name = "UseAdvancedSearchCheckBox";
        this.UseAdvancedSearchCheckBox.Size = new System.Drawing.Size(280, 17);
        this.UseAdvancedSearchCheckBox.TabIndex = 0;
        this.UseAdvancedSearchCheckBox.Text = "Use Advanced Search";
        this.UseAdvancedSearchCheckBox.UseVisualStyleBackColor = true;
        // 
        // InstanceTextBox
        // 
        this.InstanceTextBox.BackColor = System.Drawing.SystemColors.InactiveBorder;
        this.InstanceTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.InstanceTextBox.Enabled = false;
        this.InstanceTextBox.Location = new System.Drawing.Point(216, 8);
        this.InstanceTextBox.Name = "InstanceTextBox";
        this.InstanceTextBox.Size = new System.Drawing.Size(279, 20);
        this.InstanceTextBox.TabIndex = 70;
        // 
        // InstanceLabel
        // 
        this.InstanceLabel.AutoSize = true;
        this.InstanceLabel.Location = new System.Drawing.Point(172, 10);
        this.InstanceLabel.Name = "InstanceLabel";
        this.InstanceLabel.Size = new System.Drawing.Size(35, 13);
        this.InstanceLabel.TabIndex = 69;
        this.InstanceLabel.Text = "PW Sync Instance";
        // 
        // AdminUserGroupTxt
        // 
        this.AdminUserGroupTxt.BackColor = System.Drawing.SystemColors.Window;
        this.AdminUserGroupTxt.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.AdminUserGroupTxt.Location = new System.Drawing.Point(156, 207);
        this.AdminUserGroupTxt.Name = "AdminUserGroupTxt";
        this.AdminUserGroupTxt.Size = new System.Drawing.Size(296, 20);
        this.AdminUserGroupTxt.TabIndex = 66;
        this.AdminUserGroupTxt.Visible = false;
        // 
        // SystemNameTextBox
        // 
        this.SystemNameTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.SystemNameTextBox.Location = new System.Drawing.Point(157, 181);
        this.SystemNameTextBox.Name = "SystemNameTextBox";
        this.SystemNameTextBox.Size = new System.Drawing.Size(339, 20);
        this.SystemNameTextBox.TabIndex = 62;
        // 
        // DataSourceTextBox
        // 
        this.DataSourceTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.DataSourceTextBox.Location = new System.Drawing.Point(157, 154);
        this.DataSourceTextBox.Name = "DataSourceTextBox";
        this.DataSourceTextBox.Size = new System.Drawing.Size(339, 20);
        this.DataSourceTextBox.TabIndex = 60;
        // 
        // DatabaseTextBox
        // 
        this.DatabaseTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.DatabaseTextBox.Location = new System.Drawing.Point(157, 128);
        this.DatabaseTextBox.Name = "DatabaseTextBox";
        this.DatabaseTextBox.Size = new System.Drawing.Size(339, 20);
        this.DatabaseTextBox.TabIndex = 59;
        // 
        // PasswordTextBox
        // 
        this.PasswordTextBox.BackColor = System.Drawing.SystemColors.Window;
        this.PasswordTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.PasswordTextBox.Location = new System.Drawing.Point(157, 102);
        this.PasswordTextBox.Name = "PasswordTextBox";
        this.PasswordTextBox.PasswordChar = '*';
        this.PasswordTextBox.Size = new System.Drawing.Size(339, 20);
        this.PasswordTextBox.TabIndex = 58;
        // 
        // UserNameTextBox
        // 
        this.UserNameTextBox.BackColor = System.Drawing.SystemColors.InactiveBorder;
        this.UserNameTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.UserNameTextBox.Enabled = false;
        this.UserNameTextBox.Location = new System.Drawing.Point(157, 76);
        this.UserNameTextBox.Name = "UserNameTextBox";
        this.UserNameTextBox.Size = new System.Drawing.Size(339, 20);
        this.UserNameTextBox.TabIndex = 57;
        // 
        // ServerTextBox
        // 
        this.ServerTextBox.BackColor = System.Drawing.SystemColors.InactiveBorder;
        this.ServerTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.ServerTextBox.Enabled = false;
        this.ServerTextBox.Location = new System.Drawing.Point(157, 50);
        this.ServerTextBox.Name = "ServerTextBox";
        this.ServerTextBox.Size = new System.Drawing.Size(339, 20);
        this.ServerTextBox.TabIndex = 56;
        // 
        // ButtonPanel
        // 
        this.ButtonPanel.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
        this.ButtonPanel.Controls.Add(this.ShowPasswordButton);
        this.ButtonPanel.Controls.Add(this.CloseButton);
        this.ButtonPanel.Controls.Add(this.RefreshButton);
        this.ButtonPanel.Controls.Add(this.UpdateInstanceButton);
        this.ButtonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
        this.ButtonPanel.Location = new System.Drawing.Point(0, 385);
        this.ButtonPanel.Name = "ButtonPanel";
        this.ButtonPanel.Size = new System.Drawing.Size(523, 47);
        this.ButtonPanel.TabIndex = 1;
        // 
        // ShowPasswordButton
        // 
        this.ShowPasswordButton.BackColor = System.Drawing.Color.Gray;
        this.ShowPasswordButton.Cursor = System.Windows.Forms.Cursors.Hand;
        this.ShowPasswordButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(128, 128, 255);
        this.ShowPasswordButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.ShowPasswordButton.Location = new System.Drawing.Point(14, 13);
        this.ShowPasswordButton.Name = "ShowPasswordButton";
        this.ShowPasswordButton.Size = new System.Drawing.Size(86, 23);
        this.ShowPasswordButton.TabIndex = 80;
        this.ShowPasswordButton.Text = "Hide";
        this.ShowPasswordButton.UseVisualStyleBackColor = false;
        this.ShowPasswordButton.Visible = false;
        this.ShowPasswordButton.Click += new System.EventHandler(this.ShowPassword_Click);
        // 
        // CloseButton
        // 
        this.CloseButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.CloseButton.Location = new System.Drawing.Point(397, 13);
        this.CloseButton.Name = "CloseButton";
        this.CloseButton.Size = new System.Drawing.Size(75, 23);
        this.CloseButton.TabIndex = 68;
        this.CloseButton.Text = StringDecoder.DecodeString(-1405981870);
        this.CloseButton.UseVisualStyleBackColor = true;
        this.CloseButton.Click += new System.EventHandler(this.Exit_Click);
        // 
        // RefreshButton
        // 
        this.RefreshButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.RefreshButton.Location = new System.Drawing.Point(316, 13);
        this.RefreshButton.Name = "RefreshButton";
        this.RefreshButton.Size = new System.Drawing.Size(75, 23);
        this.RefreshButton.TabIndex = 67;
        this.RefreshButton.Text = "Refresh";
        this.RefreshButton.UseVisualStyleBackColor = true;
        this.RefreshButton.Click += new System.EventHandler(this.PopulateSearchResults);
        // 
        // UpdateInstanceButton
        // 
        this.UpdateInstanceButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.UpdateInstanceButton.Location = new System.Drawing.Point(235, 13);
        this.UpdateInstanceButton.Name = "UpdateInstanceButton";
        this.UpdateInstanceButton.Size = new System.Drawing.Size(75, 23);
        this.UpdateInstanceButton.TabIndex = 66;
        this.UpdateInstanceButton.Text = "Update Instance";
        this.UpdateInstanceButton.UseVisualStyleBackColor = true;
        this.UpdateInstanceButton.Click += new System.EventHandler(this.UpdateInstance_Click);
        // 
        // StatusStrip
        // 
        this.StatusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.ApplicationStatusLabel,
        this.ToolStripStatusLabel});
        this.StatusStrip.Location = new System.Drawing.Point(0, 432);
        this.StatusStrip.Name = "StatusStrip";
        this.StatusStrip.Size = new System.Drawing.Size(719, 22);
        this.StatusStrip.TabIndex = 0;
        this.StatusStrip.Text = "StatusStrip";
        // 
        // ApplicationStatusLabel
        // 
        this.ApplicationStatusLabel.Name = "ApplicationStatusLabel";
        this.ApplicationStatusLabel.Size = new System.Drawing.Size(0, 17);
        // 
        // ToolStripStatusLabel
        // 
        this.ToolStripStatusLabel.Name = "ToolStripStatusLabel";
        this.ToolStripStatusLabel.Size = new System.Drawing.Size(19, 17);
        this.ToolStripStatusLabel.Text = "PW";
        // 
        // MainForm3
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(719, 478);
        this.Controls.Add(this.PanelWholeView);
        this.Controls.Add(this.MainMenu);
        this.MainMenuStrip = this.MainMenu;
        this.Name = "MainView";
        this.Text = "[UPDATE] Sync Server Configuration";
        this.Load += new System.EventHandler((sender, e) =>
        {
            try
            {
                GetConfiguration();
                PopulateSearchResults();
            }
            catch (System.Exception x)
            {
                System.Windows.Forms.MessageBox.Show(x.Message);
            }
        });
        this.MainMenu.ResumeLayout(false);
        this.MainMenu.PerformLayout();
        this.PanelWholeView.ResumeLayout(false);
        this.PanelWholeView.PerformLayout();
        this.SplitContainer.Panel1.ResumeLayout(false);
        this.SplitContainer.Panel2.ResumeLayout(false);
        this.SplitContainer.ResumeLayout(false);
        this.TabControl.ResumeLayout(false);
        this.TabPage.ResumeLayout(false);
        this.PanelCloud.ResumeLayout(false);
        this.PanelCloud.PerformLayout();
        this.PropertiesGroupBox.ResumeLayout(false);
        this.PropertiesGroupBox.PerformLayout();
        this.AdminOptionsGroupBox.ResumeLayout(false);
        this.AdminOptionsGroupBox.PerformLayout();
        this.DBConnectionGroupBox.ResumeLayout(false);
        this.DBConnectionGroupBox.PerformLayout();
        this.ButtonPanel.ResumeLayout(false);
        this.StatusStrip.ResumeLayout(false);
        this.StatusStrip.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();

    }

    #endregion
}
