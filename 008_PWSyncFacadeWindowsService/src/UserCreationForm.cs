/*
 * Windows Forms dialog that collects details for a new directory user and creates the user when
 * Save is clicked. The save handler is attached inside InitializeComponent. It checks, in order,
 * that the trimmed user name is at most 20 characters, that the two passwords match, and that the
 * user name, full name and domain are not empty. It then builds a Hashtable of attributes, creates
 * the user through ADSIHandle, and passes the user's objectSid and the registry value "ou" to
 * ADSIHandle.AddUserToGroup. The two browse buttons fill disabled text boxes from a
 * SelectionDialog, and any exception is shown in a message box instead of propagating.
 */
using Microsoft.Win32;
using System;
using System.Collections;
using System.ComponentModel;
using System.DirectoryServices;
using System.Drawing;
using System.Windows.Forms;
using FenleRo.Utils;

public sealed class UserCreationForm : Form
{
    private IContainer components;
    private Panel topPanel;
    private Button browseProfileButton;
    private TextBox profilePathTextBox;
    private TextBox userNameTextBox;
    private TextBox fullNameTextBox;
    private Label domainLabel;
    private Label profileLabel;
    private Label fullNameLabel;
    private Label userNameLabel;
    private Panel bottomPanel;
    private Button closeButton;
    private Button saveButton;
    private TextBox domainTextBox;
    private TextBox confirmPasswordTextBox;
    private Label confirmPasswordLabel;
    private TextBox passwordTextBox;
    private Label passwordLabel;
    private Button clearProfileButton;
    private TextBox descriptionTextBox;
    private Label descriptionLabel;
    private Button clearDefaultButton;
    private Button browseDefaultButton;
    private TextBox defaultDomainTextBox;
    private Label defaultDomainLabel;
    private CheckBox denyLogonCheckBox;
    private ComboBox countryComboBox;
    private Label countryLabel;

    public UserCreationForm()
    {
        InitializeComponent();
    }

    private void BrowseProfileButton_Click(object obj, EventArgs e)
    {
        try
        {
            SelectionDialog dialog = new SelectionDialog();
            dialog.StartPosition = FormStartPosition.CenterParent;
            dialog.SetSourceKind(string.Empty);
            dialog.ShowDialog();
            // Only a confirmed selection overwrites the box; cancelling keeps its previous value.
            if (dialog.GetConfirmed())
            {
                // Stores the selected name, whereas the default-domain browse stores the selected
                // id.
                this.profilePathTextBox.Text = dialog.GetSelectedName();
            }
        }
        catch (Exception exception)
        {
            MessageBox.Show(exception.Message, "出错啦");
        }
    }

    private void CloseButton_Click(object obj, EventArgs e)
    {
        this.Close();
    }

    private void ClearProfileButton_Click(object obj, EventArgs e)
    {
        this.profilePathTextBox.Text = string.Empty;
    }

    private void ClearDefaultButton_Click(object obj, EventArgs e)
    {
        this.defaultDomainTextBox.Text = string.Empty;
    }

    private void BrowseDefaultButton_Click(object obj, EventArgs e)
    {
        try
        {
            SelectionDialog dialog = new SelectionDialog();
            dialog.StartPosition = FormStartPosition.CenterParent;
            dialog.SetSourceKind(string.Empty);
            dialog.ShowDialog();
            if (dialog.GetConfirmed())
            {
                this.defaultDomainTextBox.Text = dialog.GetSelectedId();
            }
        }
        catch (Exception exception)
        {
            MessageBox.Show(exception.Message, "出错啦");
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// The save delegate sends an empty "co" value for any country text outside the four listed
    /// items. It also swallows failures of setPasswordNeverExpires, so the user is still added to
    /// the group.
    /// </summary>
    private void InitializeComponent()
    {
        this.topPanel = new Panel();
        this.countryComboBox = new System.Windows.Forms.ComboBox();
        this.countryLabel = new System.Windows.Forms.Label();
        this.denyLogonCheckBox = new System.Windows.Forms.CheckBox();
        this.clearDefaultButton = new Button();
        this.browseDefaultButton = new Button();
        this.defaultDomainTextBox = new TextBox();
        this.defaultDomainLabel = new Label();
        this.descriptionTextBox = new TextBox();
        this.descriptionLabel = new Label();
        this.clearProfileButton = new Button();
        this.confirmPasswordTextBox = new TextBox();
        this.confirmPasswordLabel = new Label();
        this.passwordTextBox = new TextBox();
        this.passwordLabel = new Label();
        this.browseProfileButton = new Button();
        this.profilePathTextBox = new TextBox();
        this.userNameTextBox = new TextBox();
        this.fullNameTextBox = new TextBox();
        this.domainLabel = new Label();
        this.profileLabel = new Label();
        this.fullNameLabel = new Label();
        this.userNameLabel = new Label();
        this.bottomPanel = new Panel();
        this.closeButton = new Button();
        this.saveButton = new Button();
        this.domainTextBox = new TextBox();
        this.topPanel.SuspendLayout();
        this.bottomPanel.SuspendLayout();
        base.SuspendLayout();
        this.topPanel.BackColor = SystemColors.GradientActiveCaption;
        this.topPanel.Controls.Add(this.countryComboBox);
        this.topPanel.Controls.Add(this.countryLabel);
        this.topPanel.Controls.Add(this.denyLogonCheckBox);
        this.topPanel.Controls.Add(this.clearDefaultButton);
        this.topPanel.Controls.Add(this.browseDefaultButton);
        this.topPanel.Controls.Add(this.defaultDomainTextBox);
        this.topPanel.Controls.Add(this.defaultDomainLabel);
        this.topPanel.Controls.Add(this.descriptionTextBox);
        this.topPanel.Controls.Add(this.descriptionLabel);
        this.topPanel.Controls.Add(this.clearProfileButton);
        this.topPanel.Controls.Add(this.confirmPasswordTextBox);
        this.topPanel.Controls.Add(this.confirmPasswordLabel);
        this.topPanel.Controls.Add(this.passwordTextBox);
        this.topPanel.Controls.Add(this.passwordLabel);
        this.topPanel.Controls.Add(this.browseProfileButton);
        this.topPanel.Controls.Add(this.profilePathTextBox);
        this.topPanel.Controls.Add(this.userNameTextBox);
        this.topPanel.Controls.Add(this.fullNameTextBox);
        this.topPanel.Controls.Add(this.domainLabel);
        this.topPanel.Controls.Add(this.profileLabel);
        this.topPanel.Controls.Add(this.fullNameLabel);
        this.topPanel.Controls.Add(this.userNameLabel);
        this.topPanel.Dock = DockStyle.Top;
        this.topPanel.Location = new Point(0, 0);
        this.topPanel.Name = "panel1";
        this.topPanel.Size = new Size(0x1ed, 0x100);
        this.topPanel.TabIndex = 1;
        this.countryComboBox.FlatStyle = FlatStyle.Flat;
        this.countryComboBox.FormattingEnabled = true;
        this.countryComboBox.Items.AddRange(new object[] { "中国", "美国", "英国", "德国" });
        this.countryComboBox.Location = new Point(0x9c, 0xd0);
        this.countryComboBox.Name = "cmb_country";
        this.countryComboBox.Size = new Size(0x72, 21);
        this.countryComboBox.TabIndex = 0x2b;
        this.countryComboBox.Text = "中国";
        this.countryLabel.AutoSize = true;
        this.countryLabel.Location = new Point(15, 0xd3);
        this.countryLabel.Name = "label10";
        this.countryLabel.Size = new Size(0x2e, 13);
        this.countryLabel.TabIndex = 0x2a;
        this.countryLabel.Text = "国  家:";
        this.denyLogonCheckBox.AutoSize = true;
        this.denyLogonCheckBox.CheckAlign = ContentAlignment.MiddleRight;
        this.denyLogonCheckBox.Location = new Point(0x56, 0x90);
        this.denyLogonCheckBox.Name = "chk_deny";
        this.denyLogonCheckBox.RightToLeft = RightToLeft.No;
        this.denyLogonCheckBox.Size = new Size(70, 0x11);
        this.denyLogonCheckBox.TabIndex = 0x29;
        this.denyLogonCheckBox.Text = "禁止登录";
        this.denyLogonCheckBox.TextAlign = ContentAlignment.MiddleCenter;
        this.denyLogonCheckBox.UseVisualStyleBackColor = true;
        this.clearDefaultButton.Cursor = Cursors.Hand;
        this.clearDefaultButton.FlatAppearance.MouseOverBackColor = Color.FromArgb(0x80, 0x80, 0xff);
        this.clearDefaultButton.FlatStyle = FlatStyle.Flat;
        this.clearDefaultButton.Font = new Font("宋体", 7f, FontStyle.Regular, GraphicsUnit.Point, 0);
        this.clearDefaultButton.Location = new Point(0x1b4, 0x8f);
        this.clearDefaultButton.Name = "btn_offDefalut";
        this.clearDefaultButton.Size = new Size(0x2f, 0x17);
        this.clearDefaultButton.TabIndex = 0x1a;
        this.clearDefaultButton.Text = "取消默认";
        this.clearDefaultButton.UseVisualStyleBackColor = true;
        this.clearDefaultButton.Click += new EventHandler(this.ClearDefaultButton_Click);
        this.browseDefaultButton.Cursor = Cursors.Hand;
        this.browseDefaultButton.FlatAppearance.MouseOverBackColor = Color.FromArgb(0x80, 0x80, 0xff);
        this.browseDefaultButton.FlatStyle = FlatStyle.Flat;
        this.browseDefaultButton.Font = new Font("宋体", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
        this.browseDefaultButton.Location = new Point(0x197, 0x8f);
        this.browseDefaultButton.Name = "btn_defalut";
        this.browseDefaultButton.Size = new Size(0x1c, 0x17);
        this.browseDefaultButton.TabIndex = 0x19;
        this.browseDefaultButton.Text = "...";
        this.browseDefaultButton.UseVisualStyleBackColor = true;
        this.browseDefaultButton.Click += new EventHandler(this.BrowseDefaultButton_Click);
        this.defaultDomainTextBox.BackColor = SystemColors.InactiveCaptionText;
        this.defaultDomainTextBox.BorderStyle = BorderStyle.FixedSingle;
        this.defaultDomainTextBox.Enabled = false;
        this.defaultDomainTextBox.Location = new Point(0x9c, 0x8f);
        this.defaultDomainTextBox.Name = "txt_dname";
        this.defaultDomainTextBox.Size = new Size(0xf9, 20);
        this.defaultDomainTextBox.TabIndex = 40;
        this.defaultDomainLabel.AutoSize = true;
        this.defaultDomainLabel.Location = new Point(15, 0x91);
        this.defaultDomainLabel.Name = "label8";
        this.defaultDomainLabel.Size = new Size(0x4b, 13);
        this.defaultDomainLabel.TabIndex = 0x27;
        this.defaultDomainLabel.Text = "默认域名:";
        this.descriptionTextBox.BorderStyle = BorderStyle.FixedSingle;
        this.descriptionTextBox.Location = new Point(0x9c, 0xb6);
        this.descriptionTextBox.Name = "txt_des";
        this.descriptionTextBox.Size = new Size(0x147, 20);
        this.descriptionTextBox.TabIndex = 0x1b;
        this.descriptionLabel.AutoSize = true;
        this.descriptionLabel.Location = new Point(15, 0xb8);
        this.descriptionLabel.Name = "label2";
        this.descriptionLabel.Size = new Size(0x65, 13);
        this.descriptionLabel.TabIndex = 0x26;
        this.descriptionLabel.Text = "用户帐户说明:";
        this.clearProfileButton.Cursor = Cursors.Hand;
        this.clearProfileButton.FlatAppearance.MouseOverBackColor = Color.FromArgb(0x80, 0x80, 0xff);
        this.clearProfileButton.FlatStyle = FlatStyle.Flat;
        this.clearProfileButton.Font = new Font("宋体", 7f, FontStyle.Regular, GraphicsUnit.Point, 0);
        this.clearProfileButton.Location = new Point(0x1b4, 0x73);
        this.clearProfileButton.Name = "btn_offProfile";
        this.clearProfileButton.Size = new Size(0x2f, 0x17);
        this.clearProfileButton.TabIndex = 0x18;
        this.clearProfileButton.Text = "取消默认";
        this.clearProfileButton.UseVisualStyleBackColor = true;
        this.clearProfileButton.Click += new EventHandler(this.ClearProfileButton_Click);
        this.confirmPasswordTextBox.BorderStyle = BorderStyle.FixedSingle;
        this.confirmPasswordTextBox.Location = new Point(0x9c, 0x41);
        this.confirmPasswordTextBox.Name = "txt_cpwd";
        this.confirmPasswordTextBox.PasswordChar = '*';
        this.confirmPasswordTextBox.Size = new Size(0x147, 20);
        this.confirmPasswordTextBox.TabIndex = 0x15;
        this.confirmPasswordLabel.AutoSize = true;
        this.confirmPasswordLabel.Location = new Point(15, 0x43);
        this.confirmPasswordLabel.Name = "label7";
        this.confirmPasswordLabel.Size = new Size(0x5b, 13);
        this.confirmPasswordLabel.TabIndex = 0x1b;
        this.confirmPasswordLabel.Text = "确认密码:";
        this.passwordTextBox.BorderStyle = BorderStyle.FixedSingle;
        this.passwordTextBox.Location = new Point(0x9c, 0x27);
        this.passwordTextBox.Name = "txt_pwd";
        this.passwordTextBox.PasswordChar = '*';
        this.passwordTextBox.Size = new Size(0x147, 20);
        this.passwordTextBox.TabIndex = 20;
        this.passwordLabel.AutoSize = true;
        this.passwordLabel.Location = new Point(15, 0x29);
        this.passwordLabel.Name = "label6";
        this.passwordLabel.Size = new Size(0x35, 13);
        this.passwordLabel.TabIndex = 0x19;
        this.passwordLabel.Text = "密  码:";
        this.browseProfileButton.Cursor = Cursors.Hand;
        this.browseProfileButton.FlatAppearance.MouseOverBackColor = Color.FromArgb(0x80, 0x80, 0xff);
        this.browseProfileButton.FlatStyle = FlatStyle.Flat;
        this.browseProfileButton.Font = new Font("宋体", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
        this.browseProfileButton.Location = new Point(0x197, 0x75);
        this.browseProfileButton.Name = "btn_matchProfile";
        this.browseProfileButton.Size = new Size(0x1c, 20);
        this.browseProfileButton.TabIndex = 0x17;
        this.browseProfileButton.Text = "...";
        this.browseProfileButton.UseVisualStyleBackColor = true;
        this.browseProfileButton.Click += new EventHandler(this.BrowseProfileButton_Click);
        this.profilePathTextBox.BackColor = SystemColors.InactiveCaptionText;
        this.profilePathTextBox.BorderStyle = BorderStyle.FixedSingle;
        this.profilePathTextBox.Enabled = false;
        this.profilePathTextBox.Location = new Point(0x9c, 0x75);
        this.profilePathTextBox.Name = "txtprofilepath";
        this.profilePathTextBox.Size = new Size(0xf9, 20);
        this.profilePathTextBox.TabIndex = 0x17;
        this.userNameTextBox.BorderStyle = BorderStyle.FixedSingle;
        this.userNameTextBox.Location = new Point(0x9c, 13);
        this.userNameTextBox.Name = "txt_uname";
        this.userNameTextBox.Size = new Size(0x147, 20);
        this.userNameTextBox.TabIndex = 0x13;
        this.fullNameTextBox.BorderStyle = BorderStyle.FixedSingle;
        this.fullNameTextBox.Location = new Point(0x9c, 0x5b);
        this.fullNameTextBox.Name = "txt_fname";
        this.fullNameTextBox.Size = new Size(0x147, 20);
        this.fullNameTextBox.TabIndex = 0x16;
        this.domainLabel.AutoSize = true;
        this.domainLabel.Location = new Point(15, 240);
        this.domainLabel.Name = "label4";
        this.domainLabel.Size = new Size(0x23, 13);
        this.domainLabel.TabIndex = 15;
        this.domainLabel.Text = "域  名:";
        this.profileLabel.AutoSize = true;
        this.profileLabel.Location = new Point(15, 0x7b);
        this.profileLabel.Name = "label3";
        this.profileLabel.Size = new Size(0x3f, 13);
        this.profileLabel.TabIndex = 14;
        this.profileLabel.Text = "用户配置:";
        this.fullNameLabel.AutoSize = true;
        this.fullNameLabel.Location = new Point(15, 0x5b);
        this.fullNameLabel.Name = "label1";
        this.fullNameLabel.Size = new Size(0x48, 13);
        this.fullNameLabel.TabIndex = 11;
        this.fullNameLabel.Text = "姓      名:";
        this.userNameLabel.AutoSize = true;
        this.userNameLabel.Location = new Point(15, 15);
        this.userNameLabel.Name = "label5";
        this.userNameLabel.Size = new Size(0x28, 13);
        this.userNameLabel.TabIndex = 10;
        this.userNameLabel.Text = "用户名:";
        this.bottomPanel.BackColor = SystemColors.GradientActiveCaption;
        this.bottomPanel.Controls.Add(this.closeButton);
        this.bottomPanel.Controls.Add(this.saveButton);
        this.bottomPanel.Dock = DockStyle.Bottom;
        this.bottomPanel.Location = new Point(0, 0x194);
        this.bottomPanel.Name = "panel2";
        this.bottomPanel.Size = new Size(0x1ed, 0x27);
        this.bottomPanel.TabIndex = 0x1a;
        this.closeButton.Cursor = Cursors.Hand;
        this.closeButton.FlatAppearance.MouseOverBackColor = Color.FromArgb(0x80, 0x80, 0xff);
        this.closeButton.FlatStyle = FlatStyle.Flat;
        this.closeButton.Location = new Point(0x17e, 9);
        this.closeButton.Name = "btn_close";
        this.closeButton.Size = new Size(0x4b, 0x17);
        this.closeButton.TabIndex = 30;
        this.closeButton.Text = "关闭(&E)";
        this.closeButton.UseVisualStyleBackColor = true;
        this.closeButton.Click += new EventHandler(this.CloseButton_Click);
        this.saveButton.Cursor = Cursors.Hand;
        this.saveButton.FlatAppearance.MouseOverBackColor = Color.FromArgb(0x80, 0x80, 0xff);
        this.saveButton.FlatStyle = FlatStyle.Flat;
        this.saveButton.Location = new Point(0x12d, 9);
        this.saveButton.Name = "btn_save";
        this.saveButton.Size = new Size(0x4b, 0x17);
        this.saveButton.TabIndex = 0x1d;
        this.saveButton.Text = "确定(&S)";
        this.saveButton.UseVisualStyleBackColor = true;
        this.saveButton.Click += delegate(object obj, EventArgs e)
        {
            RegHandle handle = new RegHandle();
            try
            {
                if (this.userNameTextBox.Text.Trim().Length > 20)
                {
                    MessageBox.Show("用户名不得大于20!", "出错啦");
                }
                else if (this.passwordTextBox.Text != this.confirmPasswordTextBox.Text)
                {
                    MessageBox.Show("两次输入密码不一致!", "出错啦");
                }
                else if (string.IsNullOrEmpty(this.userNameTextBox.Text.Trim()))
                {
                    MessageBox.Show("请输入用户名!", "出错啦");
                    this.userNameTextBox.Focus();
                }
                else if (string.IsNullOrEmpty(this.fullNameTextBox.Text.Trim()))
                {
                    MessageBox.Show("请输入姓名!", "出错啦");
                    this.fullNameTextBox.Focus();
                }
                else if (string.IsNullOrEmpty(this.domainTextBox.Text.Trim()))
                {
                    MessageBox.Show("请输入域名!", "出错啦");
                    this.domainTextBox.Focus();
                }
                else
                {
                    string str;
                    handle.SubKey = @"software\lanrovik\syncserver";
                    handle.ShowError = true;
                    string valueString = handle.Read("ou");
                    Hashtable attribute = new Hashtable();
                    attribute.Add("sn", this.userNameTextBox.Text.Trim());
                    attribute.Add("displayName", this.fullNameTextBox.Text.Trim());
                    attribute.Add("dc", this.domainTextBox.Text.Trim());
                    attribute.Add("description", this.descriptionTextBox.Text.Trim());
                    attribute.Add("homeDirectory", @"\\");
                    if (!string.IsNullOrEmpty(this.defaultDomainTextBox.Text.Trim()))
                    {
                        attribute.Add("useDefault", this.defaultDomainTextBox.Text);
                    }
                    string upnSuffix = ADSIHandle.getUPNSuffix();
                    attribute.Add("userPrincipalName", string.Format("{0}@{1}", this.userNameTextBox.Text.Trim(), upnSuffix));
                    switch (this.countryComboBox.Text)
                    {
                        case "中国":
                            str = "037";
                            break;

                        case "美国":
                            str = "086";
                            break;

                        case "英国":
                            str = "114";
                            break;

                        case "德国":
                            str = "049";
                            break;

                        default:
                            str = string.Empty;
                            break;
                    }
                    attribute.Add("co", str);
                    DirectoryEntry childDirectoryEntryForUser = ADSIHandle.CreateUser(this.userNameTextBox.Text, attribute, this.profilePathTextBox.Text, this.passwordTextBox.Text);
                    try
                    {
                        ADSIHandle.setPasswordNeverExpires(childDirectoryEntryForUser, true);
                    }
                    catch
                    {
                    }
                    ADSIHandle.AddUserToGroup(childDirectoryEntryForUser.Properties["objectSid"].Value.ToString(), valueString).Close();
                    childDirectoryEntryForUser.Close();
                    MessageBox.Show("用户创建成功!");
                    base.Close();
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, "出错啦");
            }
        };
        this.domainTextBox.Dock = DockStyle.Fill;
        this.domainTextBox.Location = new Point(0, 0x100);
        this.domainTextBox.Multiline = true;
        this.domainTextBox.Name = "txt_roaming";
        this.domainTextBox.ScrollBars = ScrollBars.Both;
        this.domainTextBox.Size = new Size(0x1ed, 0x94);
        this.domainTextBox.TabIndex = 0x1c;
        base.AutoScaleDimensions = new SizeF(6f, 13f);
        base.AutoScaleMode = AutoScaleMode.Font;
        this.ClientSize = new Size(0x1ed, 0x1bb);
        base.Controls.Add(this.domainTextBox);
        base.Controls.Add(this.bottomPanel);
        base.Controls.Add(this.topPanel);
        base.MaximizeBox = false;
        base.Name = "wizard_Create_add_forward";
        this.Text = "创建高级设置";
        this.topPanel.ResumeLayout(false);
        this.topPanel.PerformLayout();
        this.bottomPanel.ResumeLayout(false);
        base.ResumeLayout(false);
        base.PerformLayout();
    }
}
