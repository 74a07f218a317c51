/*
 * Provides a configuration window for a password sync agent: it loads settings from the registry
 * into the form, lets the user pick an IIS certificate and an authoritative object, and writes the
 * settings back. LoadSettings runs on form load, on Reload and after the Profile dialog closes.
 * Besides the plain fields, it decrypts a stored licence value and shows its state in the status
 * strip, along with a user count gathered through directory queries. Apply writes the registry
 * values and, when the password change URL has changed, moves the HTTPS certificate binding from
 * the old port to the new one. _sPath and _hUserSid are shared between methods: LoadSettings sets
 * _sPath, GetTotalUserCount resets _hUserSid, and GetListUserSID fills it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Collections;
using System.Diagnostics;
using System.Security.Cryptography.X509Certificates;
using System.ComponentModel;
using System.Drawing;
using System.DirectoryServices;

using FenleRo.Utils;

public sealed class MainForm : Form
{
    #region fields

    /// <summary>
    /// Used for internal <see cref="Component"/> objects. 
    /// </summary>
    private System.ComponentModel.IContainer components;

    /// <summary>
    /// Main menu form strip
    /// </summary>
    private MenuStrip menuStrip1;

    /// <summary>
    /// File tool strip menu item
    /// </summary>
    private ToolStripMenuItem fileToolStripMenuItem;

    /// <summary>
    /// Exit tool strip menu item
    /// </summary>
    private ToolStripMenuItem exitToolStripMenuItem;

    /// <summary>
    /// Inspect tool strip menu item
    /// </summary>
    private ToolStripMenuItem inspectToolStripMenuItem;

    /// <summary>
    /// Profile tool strip menu item
    /// </summary>
    private ToolStripMenuItem profileToolStripMenuItem;

    /// <summary>
    /// About tool strip menu item
    /// </summary>
    private ToolStripMenuItem aboutToolStripMenuItem;

    /// <summary>
    /// Help tool strip menu item
    /// </summary>
    private ToolStripMenuItem helpToolStripMenuItem;

    /// <summary>
    /// Service sync tool strip menu item
    /// </summary>
    private ToolStripMenuItem serviceSyncToolStripMenuItem;

    /// <summary>
    /// Panel form
    /// </summary>
    private Panel panel1;

    /// <summary>
    /// Cancel form button
    /// </summary>
    private Button cancelButton;

    /// <summary>
    /// Authoritative button
    /// </summary>
    private Button authoritativeButton;

    /// <summary>
    /// Auth type label
    /// </summary>
    private Label label2;

    /// <summary>
    /// AUth textbox
    /// </summary>
    private TextBox authTextbox;

    /// <summary>
    /// Path textbox
    /// </summary>
    private TextBox pathTextbox;

    /// <summary>
    /// Password change URL label
    /// </summary>
    private Label label3;

    /// <summary>
    /// Auth type combo box
    /// </summary>
    private ComboBox authTypeCombobox;

    /// <summary>
    /// Reload form button
    /// </summary>
    private Button reloadFormButton;

    /// <summary>
    /// Auth type combo box label
    /// </summary>
    private Label label4;

    /// <summary>
    /// Panel top
    /// </summary>
    private Panel panelTop;

    /// <summary>
    /// Sharing button
    /// </summary>
    private Button sharingButton;

    /// <summary>
    /// Apply form button
    /// </summary>
    private Button applyFormButton;

    /// <summary>
    /// Status strip
    /// </summary>
    private StatusStrip statusStrip1;

    /// <summary>
    /// Tool status strip label
    /// </summary>
    private ToolStripStatusLabel toolStripStatusLabel1;

    /// <summary>
    /// Application sync tool strip menu item
    /// </summary>
    private ToolStripMenuItem applicationSyncToolStripMenuItem;

    /// <summary>
    /// Sample link label
    /// </summary>
    private LinkLabel sampleLinkLabel;

    /// <summary>
    /// Thumbprint certificate textbox
    /// </summary>
    private TextBox thumbPrintTextbox;

    /// <summary>
    /// Certificate button
    /// </summary>
    private Button certButton;

    /// <summary>
    /// Subject certificate textbox
    /// </summary>
    private TextBox subjectTextbox;

    /// <summary>
    /// Subject label
    /// </summary>
    private Label label5;

    /// <summary>
    /// Tool strip separator
    /// </summary>
    private ToolStripSeparator toolStripSeparator1;

    /// <summary>
    /// About license tool strip menu items
    /// </summary>
    private ToolStripMenuItem aboutLicenseToolStripMenuItem;

    /// <summary>
    /// Tool strip drop down button
    /// </summary>
    private ToolStripDropDownButton toolStripDropDownButton1;

    /// <summary>
    /// Tool strip comboxbox control
    /// </summary>
    private ToolStripComboBox toolStripComboBox1;

    #endregion

    /// <summary>
    /// Реестр настроек
    /// </summary>
    private RegHandle rConfig;

    /// <summary>
    /// Authoritative object path, set by LoadSettings. GetTotalUserCount reads it, and an empty
    /// value makes the count 0 without any directory lookup.
    /// </summary>
    string _sPath = string.Empty;

    /// <summary>
    /// Set of distinct user SIDs, with each SID string as both key and value, so a user reached
    /// through several members is counted once. GetTotalUserCount replaces it at the start of every
    /// count.
    /// </summary>
    Hashtable _hUserSid = new Hashtable();

    #region constructors

    /// <summary>
    /// Constructor form
    /// </summary>
    public MainForm()
    {
        // Creates every control and wires every handler, including the Load event that first calls
        // LoadSettings, so it must run before any control is touched.
        InitializeComponent();

        StartPosition = FormStartPosition.CenterScreen;
    }

    #endregion

    #region override methods

    /// <summary>
    /// Clean up any resources being used. 
    /// </summary>
    /// <param name="disposing">
    /// <see langword="true"/> if managed resources should be disposed; otherwise <see langword="false"/>
    /// </param>
    protected override void Dispose(bool disposing)
    {
        // The component container is disposed only on an explicit Dispose call, when disposing is
        // true, and not from finalization.
        if (disposing && components != null) components.Dispose();
        base.Dispose(disposing);
    }

    #endregion

    #region windows generate form code

    /// <summary>
    /// Designer-style layout. Note the starting states it sets: thumbPrintTextbox and
    /// toolStripDropDownButton1 are hidden, and subjectTextbox and authTextbox are disabled, so
    /// those two are filled only by the certificate and browse buttons or by LoadSettings.
    /// </summary>
    private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(MainForm));
        menuStrip1 = new MenuStrip();
        fileToolStripMenuItem = new ToolStripMenuItem();
        exitToolStripMenuItem = new ToolStripMenuItem();
        inspectToolStripMenuItem = new ToolStripMenuItem();
        serviceSyncToolStripMenuItem = new ToolStripMenuItem();
        applicationSyncToolStripMenuItem = new ToolStripMenuItem();
        toolStripSeparator1 = new ToolStripSeparator();
        profileToolStripMenuItem = new ToolStripMenuItem();
        aboutLicenseToolStripMenuItem = new ToolStripMenuItem();
        aboutToolStripMenuItem = new ToolStripMenuItem();
        helpToolStripMenuItem = new ToolStripMenuItem();
        panel1 = new Panel();
        thumbPrintTextbox = new TextBox();
        certButton = new Button();
        subjectTextbox = new TextBox();
        label5 = new Label();
        statusStrip1 = new StatusStrip();
        toolStripStatusLabel1 = new ToolStripStatusLabel();
        toolStripDropDownButton1 = new ToolStripDropDownButton();
        toolStripComboBox1 = new ToolStripComboBox();
        applyFormButton = new Button();
        sharingButton = new Button();
        cancelButton = new Button();
        authoritativeButton = new Button();
        label2 = new Label();
        authTextbox = new TextBox();
        pathTextbox = new TextBox();
        label3 = new Label();
        authTypeCombobox = new ComboBox();
        reloadFormButton = new Button();
        label4 = new Label();
        panelTop = new Panel();
        sampleLinkLabel = new LinkLabel();
        menuStrip1.SuspendLayout();
        panel1.SuspendLayout();
        statusStrip1.SuspendLayout();
        panelTop.SuspendLayout();
        SuspendLayout();
        // 
        // menuStrip1
        // 
        menuStrip1.BackColor = SystemColors.GradientActiveCaption;
        menuStrip1.Items.AddRange(new ToolStripItem[] { fileToolStripMenuItem, inspectToolStripMenuItem, aboutToolStripMenuItem });
        menuStrip1.Location = new Point(0, 0);
        menuStrip1.Name = "menuStrip1";
        menuStrip1.Size = new Size(645, 24);
        menuStrip1.TabIndex = 5;
        menuStrip1.Text = "menuStrip1";
        // 
        // fileToolStripMenuItem
        // 
        fileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { exitToolStripMenuItem });
        fileToolStripMenuItem.Name = "fileToolStripMenuItem";
        fileToolStripMenuItem.Size = new Size(35, 20);
        fileToolStripMenuItem.Text = "&File";
        // 
        // exitToolStripMenuItem
        // 
        exitToolStripMenuItem.Name = "exitToolStripMenuItem";
        exitToolStripMenuItem.Size = new Size(92, 22);
        exitToolStripMenuItem.Text = "E&xit";
        exitToolStripMenuItem.Click += new EventHandler(OnClickExitToolStripMenuItem);
        // 
        // inspectToolStripMenuItem
        // 
        inspectToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { serviceSyncToolStripMenuItem, applicationSyncToolStripMenuItem, toolStripSeparator1, profileToolStripMenuItem, aboutLicenseToolStripMenuItem });
        inspectToolStripMenuItem.Name = "inspectToolStripMenuItem";
        inspectToolStripMenuItem.Size = new Size(39, 20);
        inspectToolStripMenuItem.Text = "Tool";
        // 
        // serviceSyncToolStripMenuItem
        // 
        serviceSyncToolStripMenuItem.Name = "serviceSyncToolStripMenuItem";
        serviceSyncToolStripMenuItem.Size = new Size(224, 22);
        serviceSyncToolStripMenuItem.Text = "Service Sync";
        serviceSyncToolStripMenuItem.Click += OnClickServiceSyncToolStripMenuItem;
        // 
        // applicationSyncToolStripMenuItem
        // 
        applicationSyncToolStripMenuItem.Name = "applicationSyncToolStripMenuItem";
        applicationSyncToolStripMenuItem.Size = new Size(224, 22);
        applicationSyncToolStripMenuItem.Text = "Application Sync";
        applicationSyncToolStripMenuItem.Click += OnClickApplicationSyncToolStripMenuItem;
        // 
        // toolStripSeparator1
        // 
        toolStripSeparator1.Name = "toolStripSeparator1";
        toolStripSeparator1.Size = new Size(221, 6);
        // 
        // profileToolStripMenuItem
        // 
        profileToolStripMenuItem.Name = "profileToolStripMenuItem";
        profileToolStripMenuItem.Size = new Size(224, 22);
        profileToolStripMenuItem.Text = "Profile";
        profileToolStripMenuItem.Click += OnClickProfileToolStripMenuItem;
        // 
        // aboutLicenseToolStripMenuItem
        // 
        aboutLicenseToolStripMenuItem.Name = "aboutLicenseToolStripMenuItem";
        aboutLicenseToolStripMenuItem.Size = new Size(224, 22);
        aboutLicenseToolStripMenuItem.Text = "About &License";
        aboutLicenseToolStripMenuItem.Click += OnClickAboutLicenseToolStripMenuItem;
        // 
        // aboutToolStripMenuItem
        // 
        aboutToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { helpToolStripMenuItem });
        aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
        aboutToolStripMenuItem.Size = new Size(40, 20);
        aboutToolStripMenuItem.Text = "About";
        // 
        // helpToolStripMenuItem
        // 
        helpToolStripMenuItem.Name = "helpToolStripMenuItem";
        helpToolStripMenuItem.Size = new Size(103, 22);
        helpToolStripMenuItem.Text = "Help";
        helpToolStripMenuItem.Click += OnClickHelpToolStripMenuItem;
        // 
        // panel1
        // 
        panel1.BackColor = SystemColors.GradientActiveCaption;
        panel1.Controls.Add(thumbPrintTextbox);
        panel1.Controls.Add(certButton);
        panel1.Controls.Add(subjectTextbox);
        panel1.Controls.Add(label5);
        panel1.Controls.Add(statusStrip1);
        panel1.Controls.Add(applyFormButton);
        panel1.Controls.Add(sharingButton);
        panel1.Controls.Add(cancelButton);
        panel1.Controls.Add(authoritativeButton);
        panel1.Controls.Add(label2);
        panel1.Controls.Add(authTextbox);
        panel1.Controls.Add(pathTextbox);
        panel1.Controls.Add(label3);
        panel1.Controls.Add(authTypeCombobox);
        panel1.Controls.Add(reloadFormButton);
        panel1.Controls.Add(label4);
        panel1.Dock = DockStyle.Fill;
        panel1.Location = new Point(0, 24);
        panel1.Name = "panel1";
        panel1.Size = new Size(645, 232);
        panel1.TabIndex = 24;
        // 
        // thumbPrintTextbox
        // 
        thumbPrintTextbox.BackColor = SystemColors.InactiveCaptionText;
        thumbPrintTextbox.BorderStyle = BorderStyle.FixedSingle;
        thumbPrintTextbox.Enabled = false;
        thumbPrintTextbox.Location = new Point(343, 125);
        thumbPrintTextbox.Name = "thumbPrintTextbox";
        thumbPrintTextbox.Size = new Size(282, 20);
        thumbPrintTextbox.TabIndex = 45;
        thumbPrintTextbox.Visible = false;
        // 
        // certButton
        // 
        certButton.Cursor = Cursors.Hand;
        certButton.FlatAppearance.MouseOverBackColor = Color.FromArgb(128, 128, 255);
        certButton.FlatStyle = FlatStyle.Flat;
        certButton.Font = new Font("Segoe UI", 8.25F, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
        certButton.Location = new Point(548, 64);
        certButton.Name = "certButton";
        certButton.Size = new Size(28, 20);
        certButton.TabIndex = 44;
        certButton.Text = "...";
        certButton.UseVisualStyleBackColor = true;
        certButton.Click += OnClickCertButton;
        // 
        // subjectTextbox
        // 
        subjectTextbox.BackColor = SystemColors.InactiveCaptionText;
        subjectTextbox.BorderStyle = BorderStyle.FixedSingle;
        subjectTextbox.Enabled = false;
        subjectTextbox.Location = new Point(126, 66);
        subjectTextbox.Name = "subjectTextbox";
        subjectTextbox.Size = new Size(418, 20);
        subjectTextbox.TabIndex = 43;
        // 
        // label5
        // 
        label5.AutoSize = true;
        label5.Location = new Point(13, 68);
        label5.Name = "label5";
        label5.Size = new Size(54, 13);
        label5.TabIndex = 42;
        label5.Text = "Subject:";
        // 
        // statusStrip1
        // 
        statusStrip1.Items.AddRange(new ToolStripItem[] { toolStripStatusLabel1, toolStripDropDownButton1 });
        statusStrip1.Location = new Point(0, 210);
        statusStrip1.Name = "statusStrip1";
        statusStrip1.Size = new Size(645, 22);
        statusStrip1.TabIndex = 37;
        statusStrip1.Text = "statusStrip1";
        // 
        // toolStripStatusLabel1
        // 
        toolStripStatusLabel1.BackColor = SystemColors.Control;
        toolStripStatusLabel1.Name = "toolStripStatusLabel1";
        toolStripStatusLabel1.Size = new Size(109, 17);
        toolStripStatusLabel1.Text = "toolStripStatusLabel1";
        // 
        // toolStripDropDownButton1
        // 
        toolStripDropDownButton1.DisplayStyle = ToolStripItemDisplayStyle.Text;
        toolStripDropDownButton1.DropDownItems.AddRange(new ToolStripItem[] { toolStripComboBox1 });
        toolStripDropDownButton1.ForeColor = Color.Red;
        toolStripDropDownButton1.Image = (Image)resources.GetObject("toolStripDropDownButton1.Image");
        toolStripDropDownButton1.ImageTransparentColor = Color.Magenta;
        toolStripDropDownButton1.Name = "toolStripDropDownButton1";
        toolStripDropDownButton1.Size = new Size(118, 20);
        toolStripDropDownButton1.Text = "toolStripDropDownButton1";
        toolStripDropDownButton1.Visible = false;
        // 
        // toolStripComboBox1
        // 
        toolStripComboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
        toolStripComboBox1.DropDownWidth = 200;
        toolStripComboBox1.ForeColor = Color.Red;
        toolStripComboBox1.Name = "toolStripComboBox1";
        toolStripComboBox1.Size = new Size(121, 21);
        // 
        // applyFormButton
        // 
        applyFormButton.Cursor = Cursors.Hand;
        applyFormButton.FlatAppearance.MouseOverBackColor = Color.FromArgb(128, 128, 255);
        applyFormButton.FlatStyle = FlatStyle.Flat;
        applyFormButton.Location = new Point(386, 181);
        applyFormButton.Name = "applyFormButton";
        applyFormButton.Size = new Size(75, 23);
        applyFormButton.TabIndex = 27;
        applyFormButton.Text = "&Apply";
        applyFormButton.UseVisualStyleBackColor = true;
        applyFormButton.Click += OnClickApplyFormButton;
        // 
        // sharingButton
        // 
        sharingButton.Cursor = Cursors.Hand;
        sharingButton.FlatAppearance.MouseOverBackColor = Color.FromArgb(128, 128, 255);
        sharingButton.FlatStyle = FlatStyle.Flat;
        sharingButton.Font = new Font("Segoe UI", 7F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
        sharingButton.Location = new Point(576, 151);
        sharingButton.Name = "sharingButton";
        sharingButton.Size = new Size(47, 23);
        sharingButton.TabIndex = 36;
        sharingButton.Text = "Sharing";
        sharingButton.UseVisualStyleBackColor = true;
        sharingButton.Click += OnClickSharingButton;
        // 
        // cancelButton
        // 
        cancelButton.Cursor = Cursors.Hand;
        cancelButton.FlatAppearance.MouseOverBackColor = Color.FromArgb(128, 128, 255);
        cancelButton.FlatStyle = FlatStyle.Flat;
        cancelButton.Location = new Point(548, 181);
        cancelButton.Name = "cancelButton";
        cancelButton.Size = new Size(75, 23);
        cancelButton.TabIndex = 35;
        cancelButton.Text = "E&xit";
        cancelButton.UseVisualStyleBackColor = true;
        cancelButton.Click += OnClickCancelButton;
        // 
        // authoritativeButton
        // 
        authoritativeButton.Cursor = Cursors.Hand;
        authoritativeButton.FlatAppearance.MouseOverBackColor = Color.FromArgb(128, 128, 255);
        authoritativeButton.FlatStyle = FlatStyle.Flat;
        authoritativeButton.Font = new Font("Segoe UI", 8.25F, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
        authoritativeButton.Location = new Point(546, 153);
        authoritativeButton.Name = "authoritativeButton";
        authoritativeButton.Size = new Size(28, 20);
        authoritativeButton.TabIndex = 34;
        authoritativeButton.Text = "...";
        authoritativeButton.UseVisualStyleBackColor = true;
        authoritativeButton.Click += OnClickAuthoritativeButton;
        // 
        // label2
        // 
        label2.AutoSize = true;
        label2.Location = new Point(11, 153);
        label2.Name = "label2";
        label2.Size = new Size(89, 13);
        label2.TabIndex = 33;
        label2.Text = "Authoritative:";
        // 
        // authTextbox
        // 
        authTextbox.BackColor = SystemColors.InactiveCaptionText;
        authTextbox.BorderStyle = BorderStyle.FixedSingle;
        authTextbox.Enabled = false;
        authTextbox.Location = new Point(124, 153);
        authTextbox.Name = "authTextbox";
        authTextbox.Size = new Size(418, 20);
        authTextbox.TabIndex = 32;
        // 
        // pathTextbox
        // 
        pathTextbox.BorderStyle = BorderStyle.FixedSingle;
        pathTextbox.Location = new Point(124, 99);
        pathTextbox.Name = "pathTextbox";
        pathTextbox.Size = new Size(499, 20);
        pathTextbox.TabIndex = 31;
        // 
        // label3
        // 
        label3.AutoSize = true;
        label3.Location = new Point(11, 101);
        label3.Name = "label3";
        label3.Size = new Size(89, 13);
        label3.TabIndex = 30;
        label3.Text = "Password Change URL:";
        // 
        // authTypeCombobox
        // 
        authTypeCombobox.FlatStyle = FlatStyle.Flat;
        authTypeCombobox.FormattingEnabled = true;
        authTypeCombobox.Items.AddRange(new object[] { "Windows NT4", "Windows Domain" });
        authTypeCombobox.Location = new Point(124, 125);
        authTypeCombobox.Name = "authTypeCombobox";
        authTypeCombobox.Size = new Size(211, 21);
        authTypeCombobox.TabIndex = 29;
        authTypeCombobox.Text = "Windows NT4";
        // 
        // reloadFormButton
        // 
        reloadFormButton.Cursor = Cursors.Hand;
        reloadFormButton.FlatAppearance.MouseOverBackColor = Color.FromArgb(128, 128, 255);
        reloadFormButton.FlatStyle = FlatStyle.Flat;
        reloadFormButton.Location = new Point(467, 181);
        reloadFormButton.Name = "reloadFormButton";
        reloadFormButton.Size = new Size(75, 23);
        reloadFormButton.TabIndex = 28;
        reloadFormButton.Text = "&Reload";
        reloadFormButton.UseVisualStyleBackColor = true;
        reloadFormButton.Click += OnClickReloadButton;
        // 
        // label4
        // 
        label4.AutoSize = true;
        label4.Location = new Point(11, 134);
        label4.Name = "label4";
        label4.Size = new Size(34, 13);
        label4.TabIndex = 26;
        label4.Text = "Auth Service:";
        // 
        // panelTop
        // 
        panelTop.BackgroundImage = (Image)resources.GetObject("panelTop.BackgroundImage");
        panelTop.BackgroundImageLayout = ImageLayout.Center;
        panelTop.Controls.Add(sampleLinkLabel);
        panelTop.Dock = DockStyle.Top;
        panelTop.Location = new Point(0, 24);
        panelTop.Name = "panelTop";
        panelTop.Size = new Size(645, 46);
        panelTop.TabIndex = 25;
        // 
        // sampleLinkLabel
        // 
        sampleLinkLabel.AutoSize = true;
        sampleLinkLabel.BackColor = SystemColors.ActiveCaptionText;
        sampleLinkLabel.Location = new Point(151, 25);
        sampleLinkLabel.Name = "sampleLinkLabel";
        sampleLinkLabel.Size = new Size(111, 13);
        sampleLinkLabel.TabIndex = 1;
        sampleLinkLabel.TabStop = true;
        sampleLinkLabel.Text = "Sample";
        sampleLinkLabel.LinkClicked += OnLinkClickedSampleLinkLabel;
        // 
        // MainForm
        // 
        AutoScaleDimensions = new SizeF(6F, 13F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(645, 256);
        Controls.Add(panelTop);
        Controls.Add(panel1);
        Controls.Add(menuStrip1);
        FormBorderStyle = FormBorderStyle.Fixed3D;
        Icon = (Icon)resources.GetObject("$this.Icon");
        MainMenuStrip = menuStrip1;
        MaximizeBox = false;
        Name = "MainForm";
        Text = "Password Sync Remote Agent Tools";
        Load += new EventHandler(OnLoadPWSyncADAgentConfiguration);
        menuStrip1.ResumeLayout(false);
        menuStrip1.PerformLayout();
        panel1.ResumeLayout(false);
        panel1.PerformLayout();
        statusStrip1.ResumeLayout(false);
        statusStrip1.PerformLayout();
        panelTop.ResumeLayout(false);
        panelTop.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }

    #endregion

    #region events

    /// <summary>
    /// Закрытие приложения
    /// </summary>
    private void OnClickExitToolStripMenuItem(object sender, EventArgs e)
    {
        // Closing the main form ends the application's message loop.
        Close();
    }

    /// <summary>
    /// Загрузка параметров из реестра
    /// </summary>
    void LoadSettings()
    {
        // A new RegHandle replaces rConfig on every call. The location read is not wrapped in try,
        // so if it throws, the rest of LoadSettings is skipped and the remaining fields keep their
        // old values.
        rConfig = new RegHandle();
        rConfig.SubKey = GlobalConstants.appRegistryKey;
        rConfig.ShowError = true;
        pathTextbox.Text = rConfig.Read(GlobalConstants.appRegLocation);

        // Subject and thumbprint reads are optional; if a read fails, the field keeps its previous
        // text.
        try
        {
            subjectTextbox.Text = rConfig.Read(GlobalConstants.appRegSubject);
        }
        catch
        {
        }

        try
        {
            thumbPrintTextbox.Text = rConfig.Read(GlobalConstants.appRegThumbprint);
        }
        catch
        {
        }

        // A stored flag equal to intOneStr selects the domain type, and any other value, including
        // empty, selects NT. This pairs with OnClickApplyFormButton, which writes 0 for NT and 1
        // otherwise.
        if (rConfig.Read(GlobalConstants.appRegEncrypted).Trim() == GlobalConstants.intOneStr)
            authTypeCombobox.Text = GlobalConstants.appRegAuthenticativeTypeDomain;
        else
            authTypeCombobox.Text = GlobalConstants.appRegAuthenticativeTypeNT;

        try
        {
            // _sPath must be set before the licence block below, because GetTotalUserCount reads
            // it. If this read fails, _sPath keeps the value from the previous load.
            _sPath = rConfig.Read(GlobalConstants.appRegAuthServices);
            authTextbox.Text = _sPath;
        }
        catch { }

        // sStatus first holds the raw stored licence and ends as the message shown in the status
        // label.
        string sStatus = string.Empty;
        try
        {
            EncryptHandle oEncrypt = new EncryptHandle(GlobalConstants.appRegEncryptKey);
            sStatus = rConfig.Read(GlobalConstants.appRegLicense);
            // First decryption attempt, using a key derived from the constant licence key through
            // StringHandler.ReverseString.
            string ssKey = StringHandler.ReverseString(GlobalConstants.appRegLicenseKey);
            string[] sDecryptedValue = {string.Empty, string.Empty};
            string decValue;
            try
            {
                // If decryption throws, sDecryptedValue stays the two-element array of empty
                // strings, so the four-field check below fails and sStatus keeps the stored value.
                decValue = oEncrypt.Decrypt(sStatus, string.Format(GlobalConstants.appLicHdrStr,
                    GlobalConstants.appLicenseSKU, ssKey));
                sDecryptedValue = decValue.Split(':');
            }
            catch
            {
            }
            // When the first decryption yields four fields and field 1, upper-cased, equals the
            // licence key constant, the stored value is replaced by a constant licence value. That
            // value is then decrypted in the second step.
            if (sDecryptedValue.Length == 4)
            {
                decValue = sDecryptedValue[1];
                if (decValue.ToUpper() == GlobalConstants.appRegLicenseKey)
                {
                    sStatus = GlobalConstants.appRegLicValue;
                }
            }

            // Second attempt, using a key derived from the upper-cased machine name, so only a
            // value prepared for this machine decrypts.
            ssKey = StringHandler.ReverseString(System.Environment.MachineName.ToUpper());
            try
            {
                // If this decryption throws, sDecryptedValue keeps whatever the first attempt
                // produced, and the checks below run against that array.
                decValue = oEncrypt.Decrypt(sStatus, string.Format(GlobalConstants.appLicHdrStr,
                    GlobalConstants.appLicenseSKU, ssKey));

                sDecryptedValue = decValue.Split(':');
            }
            catch
            {
            }

            // A licence is exactly four colon-separated fields. Field 0 is the kind, field 1 the
            // machine name, field 2 a date and field 3 extra text shown in the status. Any other
            // count, or a licence for another machine, is reported as an invalid licence.
            if (sDecryptedValue.Length == 4)
            {
                decValue = sDecryptedValue[1];
                if (decValue.ToUpper() == System.Environment.MachineName.ToUpper())
                {
                    // The count is computed before the licence kind is checked, because every
                    // valid-machine message includes it. It runs directory queries on each load.
                    int iCount = GetTotalUserCount();
                    // Field 0 starting with 'M' marks a date-limited licence. Any other kind gets
                    // the lifetime message, which uses only field 3 and the count.
                    if (sDecryptedValue[0].IndexOf('M') == 0)
                    {
                        // DateTime.Parse uses the current culture. A date it cannot parse throws
                        // to the outer catch, which reports the key as not valid. A date later
                        // than now shows in blue; a date now or earlier shows in red with the
                        // other message.
                        if (DateTime.Parse(sDecryptedValue[2]) > DateTime.Now)
                        {
                            toolStripStatusLabel1.ForeColor = Color.Blue;
                            sStatus = string.Format(GlobalConstants.appLicInfoStr2,
                                sDecryptedValue[2], sDecryptedValue[3], iCount);
                        }
                        else
                        {
                            toolStripStatusLabel1.ForeColor = Color.Red;
                            sStatus = string.Format(GlobalConstants.appLicInfoStr3,
                                sDecryptedValue[2], sDecryptedValue[3], iCount);
                        }
                    }
                    else
                    {
                        toolStripStatusLabel1.ForeColor = Color.Blue;
                        sStatus = string.Format(GlobalConstants.appLicInfoStrLifetime,
                            sDecryptedValue[3], iCount);
                    }
                }
                else
                {
                    toolStripStatusLabel1.ForeColor = Color.Red;
                    sStatus = GlobalConstants.appLicInfoStrInvalidLic;
                }
            }
            else
            {
                toolStripStatusLabel1.ForeColor = Color.Red;
                sStatus = GlobalConstants.appLicInfoStrInvalidLic;
            }
        }
        catch
        {
            // Catches a missing licence value, date parse failures and exceptions from
            // GetTotalUserCount.
            toolStripStatusLabel1.ForeColor = Color.Red;
            sStatus = GlobalConstants.appLicInfoStrLicKeyIsNotValid;
        }
        // The label text is set once, after every branch has chosen both the colour and the
        // message.
        toolStripStatusLabel1.Text = sStatus;
    }

    /// <summary>
    /// Перезагрузка параметров
    /// </summary>
    void OnClickReloadButton(object sender, EventArgs e)
    {
        // Reloading rereads every field, the licence and the user count, discarding any unsaved
        // edits.
        LoadSettings();
    }

    /// <summary>
    /// Выход из приложения
    /// </summary>
    private void OnClickCancelButton(object sender, EventArgs e)
    {
        Close();
    }

    /// <summary>
    /// Select certificate
    /// </summary>
    private void OnClickCertButton(object sender, EventArgs e)
    {
        // Shows the certificates in the local machine's personal store. The result is null when
        // the user selects nothing, and the form is then left unchanged.
        X509Certificate2 ret = SelectCertificate(StoreName.My, StoreLocation.LocalMachine, "IIS Certificates", "Please choose IIS Certificate");

        if (ret != null)
        {
            subjectTextbox.Text = ret.Subject;
            thumbPrintTextbox.Text = ret.Thumbprint;

            // The subject is split on commas, and the first part containing hintCertSubject, with
            // that text removed and trimmed, becomes the host. If no part matches, certName stays
            // empty and the URL is built with an empty host.
            var arrSubject = subjectTextbox.Text.Split(',');
            string certName = string.Empty;
            foreach (string sCN in arrSubject)
                if (sCN.IndexOf(GlobalConstants.hintCertSubject) > -1)
                {
                    certName = sCN.Replace(GlobalConstants.hintCertSubject, string.Empty).Trim();
                    break;
                }

            // Writes the URL with the chosen host and the fixed port 8911. This only changes the
            // form; the registry is updated on Apply.
            pathTextbox.Text = string.Format("https://{0}:8911/PasswordSync/ChangePassword.aspx",
                certName);
        }

    }

    /// <summary>
    /// Очистка
    /// </summary>
    private void OnClickSharingButton(object sender, EventArgs e)
    {
        // Clears only the text box; the stored value changes when Apply is pressed.
        authTextbox.Text = string.Empty;
    }

    /// <summary>
    /// Select authoritative object
    /// </summary>
    void OnClickAuthoritativeButton(object sender, EventArgs e)
    {
        FileBrowserForm oBrowser = new FileBrowserForm();
        oBrowser.StartPosition = FormStartPosition.CenterParent;
        oBrowser.SetFilter(GlobalConstants.appBrowseFilter);
        // The browser is modal. Its value is used only when GetIsSelected reports a selection, so
        // cancelling leaves authTextbox unchanged.
        oBrowser.ShowDialog();
        if (oBrowser.GetIsSelected())
        {
            authTextbox.Text = oBrowser.GetSelectedValue();
        }
    }

    /// <summary>
    /// Применение параметров в реестре
    /// </summary>
    private void OnClickApplyFormButton(object sender, EventArgs e)
    {
        try
        {
            RegHandle rService = new RegHandle();
            rService.SubKey = GlobalConstants.appRegistryKey;
            rService.ShowError = true;

            // Writes 0 when the combo text equals the NT label and 1 for anything else, which is
            // the value LoadSettings tests for.
            rService.WriteEx(GlobalConstants.appRegEncrypted,
                (authTypeCombobox.Text.Trim() == GlobalConstants.appRegAuthenticativeTypeNT
                    ? 0 : 1));
            
            // The previous location must be read before it is overwritten below, because the
            // comparison that follows uses it to detect a change.
            string sPrevAPath = rService.Read(GlobalConstants.appRegLocation);
            rService.WriteEx(GlobalConstants.appRegAuthServices, authTextbox.Text);
            rService.WriteEx(GlobalConstants.appRegLocation, pathTextbox.Text);
            rService.WriteEx(GlobalConstants.appRegSubject, subjectTextbox.Text);
            rService.WriteEx(GlobalConstants.appRegThumbprint, thumbPrintTextbox.Text);

            // The comparison ignores case. An unchanged URL skips all certificate rebinding and
            // goes straight to the success message.
            if (pathTextbox.Text.ToLower() != sPrevAPath.ToLower())
            {
                try
                {
                    string[] arrPath = pathTextbox.Text.Split('/');
                    string sHost = arrPath[2].Split(':')[0];
                    rService.WriteEx(GlobalConstants.appRegHost, sHost);
                }
                catch
                {
                }

                int iPortOld = 8911;
                try
                {
                    string[] arrPort = sPrevAPath.Split(':')[2].Split('/');
                    iPortOld = int.Parse(arrPort[0]);
                }
                catch
                {
                }

                int iPort = 8911;
                try
                {
                    string[] arrPort = pathTextbox.Text.Split(':')[2].Split('/');
                    iPort = int.Parse(arrPort[0]);
                }
                catch
                {
                }

                string sPsyncSrv = GlobalConstants.appPasSyncSrv;
                string sPwPopup = GlobalConstants.appPwPopupSrv;
                try
                {
                    int iMajorVer = System.Environment.OSVersion.Version.Major;
                    // On OS major version 5 the binding commands are only shown in a message box
                    // for the user to run. On other versions the helper runs twice: first to
                    // delete the binding on the old port, then to add one on the new port.
                    if (iMajorVer == 5)
                    {
                        StringBuilder sbCmds = new StringBuilder();
                        sbCmds.AppendLine(GlobalConstants.appNetProgramName);
                        sbCmds.AppendLine(GlobalConstants.appNetShowCmd);
                        sbCmds.AppendLine(GlobalConstants.appNetDeleteCmd);
                        sbCmds.AppendLine(GlobalConstants.appNetAddCmd);
                        sbCmds.AppendLine(string.Format(GlobalConstants.appNetFinCmd, sPsyncSrv, iPort, thumbPrintTextbox.Text, sPwPopup));
                        sbCmds.AppendLine(GlobalConstants.appNetRemoveOldCmd);
                        sbCmds.AppendLine(string.Format(GlobalConstants.appNetRemoveOldFinCmd, sPsyncSrv, iPortOld));

                        System.Windows.Forms.MessageBox.Show(sbCmds.ToString(), GlobalConstants.appNetMsg, 
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        NetAddReplaceHttpsCert(GlobalConstants.appNetOpDelete, sPsyncSrv, iPortOld, thumbPrintTextbox.Text, sPwPopup);
                        NetAddReplaceHttpsCert(GlobalConstants.appNetOpAdd, sPsyncSrv, iPort, thumbPrintTextbox.Text, sPwPopup);
                    }
                }
                catch (Exception ex)
                {
                    // Returns before the success message, but the registry values above are
                    // already written.
                    MessageBox.Show(ex.Message, GlobalConstants.appNetMsg, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }

            MessageBox.Show(GlobalConstants.msgApplyConfigSuccessfullyDone);
        }
        catch (Exception)
        {
            // Any failure before this point, such as from RegHandle, lands here. Values written
            // before the failure stay written.
            MessageBox.Show(GlobalConstants.msgApplyConfigFail);
        }
    }

    /// <summary>
    /// Добавить или удалить конфигурацию сертификата для обслуживания https через порт
    /// </summary>
    /// <param name="sAction">Операция</param>
    /// <param name="sAppId">Идентификатор приложения</param>
    /// <param name="iPort">Порт</param>
    /// <param name="sCerHash">Хеш отпечатка сертификата</param>
    /// <param name="sSmIpAddress">Адрес</param>
    void NetAddReplaceHttpsCert(string sAction, string sAppId, int iPort, string sCerHash, string sSmIpAddress)
    {
        string sNetArgs = String.Empty;

        // Keeps only hexadecimal digit characters of the thumbprint, so "ab 12" becomes "ab12". A
        // null thumbprint becomes an empty string.
        StringBuilder sbHash = new StringBuilder();
        if (sCerHash != null)
        {
            foreach (char cHash in sCerHash)
                if (Uri.IsHexDigit(cHash))
                    sbHash.Append(cHash);
        }
        sCerHash = sbHash.ToString();

        // Add passes all arguments, delete passes only the action, app id and port, and any other
        // action falls back to the default argument string.
        if (sAction == GlobalConstants.appNetOpAdd)
        {
            sNetArgs = String.Format(GlobalConstants.appNetArgs, sAction, sAppId, iPort, sCerHash, sSmIpAddress);
        }
        else if (sAction == GlobalConstants.appNetOpDelete)
        {
            sNetArgs = String.Format(GlobalConstants.appNetArgsNoappId, sAction, sAppId, iPort);
        }
        else
        {
            sNetArgs = GlobalConstants.appNetArgsDefault;
        }

        // Starts the helper through the shell with the configured verb, then blocks the UI thread
        // in WaitForExit until it ends.
        ProcessStartInfo startInfo = new ProcessStartInfo(GlobalConstants.appNetArgv, sNetArgs);
        startInfo.Verb = GlobalConstants.appNetVerbRun;
        startInfo.CreateNoWindow = true;
        startInfo.WindowStyle = ProcessWindowStyle.Hidden;
        startInfo.UseShellExecute = true;
        Process.Start(startInfo).WaitForExit();
    }

    /// <summary>
    /// Get list user's sid
    /// </summary>
    /// <param name="oEntry"></param>
    /// <returns></returns>
    int GetListUserSID(object oEntry)
    {
        // Resolves one member entry, builds an LDAP filter from its properties and adds the SIDs
        // of matching objects to _hUserSid. It returns the running size of that shared set, not
        // the count for this member, and GetTotalUserCount ignores the return value.
        int iRetVal = 0;
        System.DirectoryServices.DirectoryEntry userDir = ADSIHandle.GetOneObject(oEntry.ToString());

        string sDomain = userDir.Properties[GlobalConstants.appAdsiDomain].Value == null
            ? string.Empty
            : userDir.Properties[GlobalConstants.appAdsiDomain].Value.ToString();
        string sUsername = userDir.Properties[GlobalConstants.appAdsiSAMAccountName].Value == null
            ? string.Empty
            : userDir.Properties[GlobalConstants.appAdsiSAMAccountName].Value.ToString();
        string sContainer = userDir.Properties[GlobalConstants.appAdsiContainer].Value == null
            ? string.Empty
            : userDir.Properties[GlobalConstants.appAdsiContainer].Value.ToString();
        string sFilterOut = string.Format(GlobalConstants.appLdapUserFilter, sUsername);
        string sObjectClass = userDir.Properties[GlobalConstants.appAdsiObjectClass].Value == null
            ? string.Empty
            : userDir.Properties[GlobalConstants.appAdsiObjectClass].Value.ToString();
        // An object class equal to intOneStr selects the domain filter key; anything else selects
        // the local one.
        string sAuthenticativeType = sObjectClass == GlobalConstants.intOneStr
                                         ? GlobalConstants.appLdapDomainFilerKey
                                         : GlobalConstants.appLdapLocalFilterKey;
        try
        {
            string s1 = string.Empty;
            // All values of this property are joined with ';' and then split again, giving one
            // element per value. With no values, the array holds a single empty string.
            if (userDir.Properties[GlobalConstants.appAdsiMemberOf] != null)
            {
                PropertyValueCollection oValues1 = userDir.Properties[GlobalConstants.appAdsiMemberOf];
                foreach (object oItem1 in oValues1)
                {
                    if (string.IsNullOrEmpty(s1))
                    {
                        s1 = oItem1.ToString();
                    }
                    else
                    {
                        s1 = string.Format("{0};{1}", s1, oItem1);
                    }
                }
            }

            string[] arrfilterOuts = s1.Split(';');

            // The first value carrying the filter key pattern is appended to the username filter,
            // which narrows the query.
            string sAFilterOut = GetPropValue(arrfilterOuts, GlobalConstants.appLdapFilterKey);
            if (!string.IsNullOrEmpty(sAFilterOut))
            {
                sFilterOut = string.Format("{0}{1}", sFilterOut, sAFilterOut);
            }

            // Values of the second membership property are collected so that SIDs listed there can
            // be excluded below. Hashtable.Add throws on a repeated value, which sends control to
            // the catch below.
            Hashtable hGroups = new Hashtable();
            if (userDir.Properties[GlobalConstants.appLdapMemberOf] != null)
            {
                PropertyValueCollection userDirAttr2 = userDir.Properties[GlobalConstants.appLdapMemberOf];
                foreach (Object userDirObj2 in userDirAttr2)
                {
                    hGroups.Add(userDirObj2, userDirObj2);
                }
            }

            // The user entry is released here, before the container query opens another directory
            // connection.
            if (userDir != null)
            {
                userDir.Close();
                userDir.Dispose();
            }

            // An empty account name skips the query, so this member adds nothing and the method
            // returns 0.
            if (!string.IsNullOrEmpty(sUsername))
            {
                string sNoPwRq = string.Empty;
                // The guest account, compared in lower case, gets a fixed exclusion list instead
                // of a filter built from the name.
                if (sUsername.ToLower() != GlobalConstants.appAdsiObjectGuest)
                {
                    sNoPwRq = string.Format(GlobalConstants.appLdapFilterKey_12, sUsername);
                }
                else
                {
                    sNoPwRq = GlobalConstants.appLdapIgnoreObjGuest;
                }

                System.DirectoryServices.DirectoryEntry oConfigDir = ADSIHandle.GetDirectoryContainer(null, null, sContainer);
                // The query result maps each found object to a Hashtable of its properties, from
                // which only the SID property is read below.
                Hashtable hFilterOutSIDValues = ADSIHandle.GetObjectProperties(oConfigDir, sFilterOut, sNoPwRq.Split(';'),
                    GlobalConstants.appAdsiObjectSID, sAuthenticativeType);
                oConfigDir.Close();
                oConfigDir.Dispose();
                foreach (string sKey in hFilterOutSIDValues.Keys)
                {
                    string sUserSId = ((Hashtable)hFilterOutSIDValues[sKey])[GlobalConstants.appAdsiObjectSID].ToString();
                    // SIDs present in hGroups are skipped. The Add is wrapped so that a SID
                    // already in the set is ignored instead of failing the loop.
                    if (hGroups[sUserSId] == null)
                    {
                        try{ _hUserSid.Add(sUserSId, sUserSId);}catch{}
                    }
                }
                iRetVal = _hUserSid.Count;
            }
        }
        catch (Exception)
        {
            // On any failure, the status drop-down is revealed and the member's domain is added to
            // it, so the user can see which lookups failed. GetTotalUserCount hides and clears the
            // drop-down at the start of each count.
            toolStripDropDownButton1.Visible = true;
            toolStripComboBox1.Items.Add(sDomain);
        }
        return iRetVal;
    }

    /// <summary>
    /// Подсчет количества пользователей
    /// </summary>
    /// <returns>Возвращает количество пользователей</returns>
    int GetTotalUserCount()
    {
        int iRetVal = 0;
        // A fresh set for each count, so repeated loads do not add to earlier results.
        _hUserSid = new Hashtable();
        if (!string.IsNullOrEmpty(_sPath))
        {
            toolStripDropDownButton1.Visible = false;
            toolStripComboBox1.Items.Clear();
            System.DirectoryServices.DirectoryEntry configDir = ADSIHandle.GetOneObject(_sPath);
            // Each value of the required-member property on the authoritative object is passed to
            // GetListUserSID, and a failure for one member does not stop the others. An exception
            // from GetOneObject itself propagates to LoadSettings.
            foreach (Object configAttr in configDir.Properties[GlobalConstants.appPswdSyncRequireMember])
            {
                try
                {
                    GetListUserSID(configAttr);
                }
                catch { }
            }
            if (configDir != null)
            {
                configDir.Close();
                configDir.Dispose();
            }

            iRetVal = _hUserSid.Count;
        }
        return iRetVal;
    }

    /// <summary>
    /// Полчить свойство
    /// </summary>
    /// <param name="sFilters">Массив Ldap фильтров</param>
    /// <param name="cKey">Ключ</param>
    /// <returns>Возвращает значение свойства</returns>
    string GetPropValue(String[] sFilters, string cKey)
    {
        // Returns the first filter containing the key pattern, with the key prefix removed. When
        // no filter matches, or on an exception, it returns an empty string.
        string sRExecuted = string.Empty;
        try
        {
            foreach (string sLdap in sFilters)
            {
                if (sLdap.IndexOf(string.Format(GlobalConstants.appLdapKeyPattern, cKey)) > -1)
                {
                    sRExecuted = sLdap.Replace(string.Format(GlobalConstants.appLdapKeyPrefix, cKey), string.Empty);
                    break;
                }
            }
        }
        catch { }
        return sRExecuted;
    }

    /// <summary>
    /// Show Application Sync dialog
    /// </summary>
    void OnClickApplicationSyncToolStripMenuItem(object sender, EventArgs e)
    {
        try
        {
            ObjectEditorForm oApp = new ObjectEditorForm();
            oApp.StartPosition = FormStartPosition.CenterParent;
            oApp.ShowDialog();
        }
        catch (Exception ex)
        {
            // Any exception from building or showing the editor is reported in a message box
            // instead of reaching the caller.
            MessageBox.Show(ex.Message, "Error");
        }
        
    }

    /// <summary>
    /// Show profile dialog and reload settings
    /// </summary>
    void OnClickProfileToolStripMenuItem(object sender, EventArgs e)
    {
        ProfileForm oProfile = new ProfileForm();
        oProfile.StartPosition = FormStartPosition.CenterParent;
        oProfile.ShowDialog();
        // Settings are reloaded after the dialog closes, whatever its result, so changes made in
        // the profile dialog appear on this form.
        LoadSettings();
    }

    /// <summary>
    /// Show license
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    void OnClickAboutLicenseToolStripMenuItem(object sender, EventArgs e)
    {
        AboutForm oAbout = new AboutForm();
        oAbout.StartPosition = FormStartPosition.CenterParent;
        oAbout.ShowDialog();
    }

    /// <summary>
    /// Show help
    /// </summary>
    void OnClickHelpToolStripMenuItem(object sender, EventArgs e)
    {
        HelpForm oHelp = new HelpForm();
        oHelp.StartPosition = FormStartPosition.CenterParent;
        oHelp.ShowDialog();
    }

    /// <summary>
    /// Pw Onload form
    /// </summary>
    private void OnLoadPWSyncADAgentConfiguration(object sender, EventArgs e)
    {
        LoadSettings();
    }

    /// <summary>
    /// Serivce Sync
    /// </summary>
    void OnClickServiceSyncToolStripMenuItem(object sender, EventArgs e)
    {
        MainForm2 oSrv = new MainForm2();
        oSrv.StartPosition = FormStartPosition.CenterParent;
        // Secure mode follows the current combo text rather than the registry, so a choice that
        // has not been applied still takes effect. Any text other than the NT label turns secure
        // mode on.
        oSrv.SetSecureMode(authTypeCombobox.Text.Trim() == GlobalConstants.appRegAuthenticativeTypeNT ? false : true);
        oSrv.ShowDialog();
    }

    /// <summary>
    /// Open url while click sample label
    /// </summary>
    private void OnLinkClickedSampleLinkLabel(object sender, LinkLabelLinkClickedEventArgs e)
    {
        // Opens the configured address through the shell's default handler.
        Process.Start(GlobalConstants.appWebSiteUrl);
    }

    #endregion

    /// <summary>
    /// Select certificate
    /// </summary>
    /// <param name="storeName"></param>
    /// <param name="location"></param>
    /// <param name="title"></param>
    /// <param name="prompt"></param>
    /// <returns></returns>
    public static X509Certificate2 SelectCertificate(StoreName storeName, StoreLocation location,
        string title, string prompt)
    {
        X509Certificate2 retValue = null;
        X509Store store = new X509Store(storeName, location);
        // The store is opened read-only, so the selection dialog can only pick a certificate and
        // never changes the store.
        store.Open(OpenFlags.ReadOnly);
        X509Certificate2Collection certificates = store.Certificates;
        X509Certificate2Collection collection =
            X509Certificate2UI.SelectFromCollection(certificates, title, prompt, 
                X509SelectionFlag.SingleSelection);
        // With SingleSelection the collection holds at most one certificate. An empty collection
        // means the user cancelled, and null is returned.
        if (collection.Count > 0)
        {
            X509Certificate2Enumerator enumerator = collection.GetEnumerator();
            enumerator.MoveNext();
            retValue = enumerator.Current;
        }
        store.Close();
        return retValue;
    }
}
