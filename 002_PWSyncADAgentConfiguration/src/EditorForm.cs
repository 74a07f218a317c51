/*
 * Lets the user edit a block of settings text, accept or cancel it, and test it. The host passes
 * stored text in through SetStoredText and an array of "name:..." entries through SetEntries,
 * shows the form, then reads IsAccepted and GetStoredText. The Test button turns the entries into
 * a table keyed by name and runs the text currently in the editor through
 * PowerShellHandle.UpdateAttributes. The results, or any exception, appear in a message box.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

public sealed class EditorForm : Form
{
    private IContainer components;
    private TextBox schemaSettings;
    private Panel pnlBottom;
    private Panel pnlButtons;
    private Button btnCancel;
    private Button btnOK;
    private Button btnUpdateAttributes;
    /// <summary>
    /// Loaded into the editor on Load and written back only by OK.
    /// </summary>
    private string textValue = string.Empty;
    private string[] settings;
    /// <summary>
    /// True only after OK; Cancel sets false, and closing the window another way leaves the
    /// previous value.
    /// </summary>
    private bool isUpdate = false;

    public EditorForm()
    {
        InitializeComponent();
    }

    public string GetStoredText()
    {
        // Restores spacing around each CR-space-LF, the reverse of SetStoredText, e.g. "a\r \nb"
        // becomes "a \r \n b".
        return textValue.Replace("\x0D \x0A", " \x0D \x0A ");
    }

    public void SetStoredText(string initSetting)
    {
        // Strips the single spaces around each CR-space-LF, so "a \r \n b" is stored as "a\r \nb".
        textValue = initSetting.Replace(" \x0D \x0A ", "\x0D \x0A");

    }

    public void SetEntries(string[] settingsArray)
    {
        settings = settingsArray;
    }

    public string[] GetEntries()
    {
        return settings;
    }

    public bool IsAccepted()
    {
        return isUpdate;
    }

    public void SetAccepted(bool isUpdate)
    {
        this.isUpdate = isUpdate;
    }

    private void Form1_Load(object sender, EventArgs e)
    {
        schemaSettings.Text = textValue;
    }

    private void btnOK_Click(object sender, EventArgs e)
    {
        textValue = schemaSettings.Text;
        SetAccepted(true);
        Close();
    }

    private void btnCancel_Click(object sender, EventArgs e)
    {
        SetAccepted(false);
        Close();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void btnUpdateAttributes_Click(object sender, EventArgs e)
    {
        // Keys are the entry names; each starts with the value "{name}", and UpdateAttributes
        // returns the table that is printed.
        Hashtable objUser = new Hashtable();
        StringBuilder configurations = new StringBuilder();
        try
        {
            string[] objSchema = GetEntries();
            foreach (string attrib in objSchema)
            {
                if (!(string.IsNullOrEmpty(attrib)))
                {
                    // An entry "mail:string" adds key "mail" with value "{mail}" and the line
                    // "mail=\t GW_mail_VALUE"; a repeated name makes Hashtable.Add throw.
                    objUser.Add(attrib.Split(':')[0], string.Format("{{{0}}}", attrib.Split(':')[0]));
                    configurations.AppendFormat("{0}=\t GW_{0}_VALUE\n", attrib.Split(':')[0]);
                }
            }

            configurations.AppendLine("-----------------");
            configurations.AppendLine("Operation Results");
            configurations.AppendLine("-----------------");
            FenleRo.Utils.PowerShellHandle powerShellHandler = new FenleRo.Utils.PowerShellHandle();

            // This runs what is currently typed in the editor box, accepted with OK or not.
            objUser = powerShellHandler.UpdateAttributes(schemaSettings.Text, objUser);

            foreach (string key in objUser.Keys)
            {
                configurations.AppendFormat("{0}=\t{1}\n", key, objUser[key].ToString());
            }

        }
        catch (Exception ex)
        {
            // A null entry array, a duplicate name or a failing script is reported in the message
            // box rather than thrown.
            configurations.AppendLine(ex.ToString());
        }
        MessageBox.Show(configurations.ToString());
    }

    private void InitializeComponent()
    {
        this.schemaSettings = new TextBox();
        this.pnlBottom = new Panel();
        this.pnlButtons = new Panel();
        this.btnCancel = new Button();
        this.btnOK = new Button();
        this.btnUpdateAttributes = new Button();
        this.pnlBottom.SuspendLayout();
        this.pnlButtons.SuspendLayout();
        this.SuspendLayout();
        // 
        // schemaSettings
        // 
        this.schemaSettings.Dock = DockStyle.Fill;
        this.schemaSettings.Location = new Point(0, 0);
        this.schemaSettings.Multiline = true;
        this.schemaSettings.Name = "schemaSettings";
        this.schemaSettings.ScrollBars = ScrollBars.Both;
        this.schemaSettings.Size = new Size(612, 297);
        this.schemaSettings.TabIndex = 0;
        // 
        // pnlBottom
        // 
        this.pnlBottom.Controls.Add(this.btnUpdateAttributes);
        this.pnlBottom.Controls.Add(this.pnlButtons);
        this.pnlBottom.Dock = DockStyle.Bottom;
        this.pnlBottom.Location = new Point(0, 297);
        this.pnlBottom.Name = "pnlBottom";
        this.pnlBottom.Size = new Size(612, 40);
        this.pnlBottom.TabIndex = 1;
        // 
        // pnlButtons
        // 
        this.pnlButtons.Controls.Add(this.btnCancel);
        this.pnlButtons.Controls.Add(this.btnOK);
        this.pnlButtons.Dock = DockStyle.Right;
        this.pnlButtons.Location = new Point(425, 0);
        this.pnlButtons.Name = "pnlButtons";
        this.pnlButtons.Size = new Size(187, 40);
        this.pnlButtons.TabIndex = 0;
        // 
        // btnCancel
        // 
        this.btnCancel.Cursor = Cursors.Hand;
        this.btnCancel.FlatStyle = FlatStyle.Flat;
        this.btnCancel.Location = new Point(103, 8);
        this.btnCancel.Name = "btnCancel";
        this.btnCancel.Size = new Size(75, 23);
        this.btnCancel.TabIndex = 33;
        this.btnCancel.Text = "Cancel";
        this.btnCancel.UseVisualStyleBackColor = true;
        this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
        // 
        // btnOK
        // 
        this.btnOK.Cursor = Cursors.Hand;
        this.btnOK.FlatStyle = FlatStyle.Flat;
        this.btnOK.Location = new Point(8, 8);
        this.btnOK.Name = "btnOK";
        this.btnOK.Size = new Size(75, 23);
        this.btnOK.TabIndex = 32;
        this.btnOK.Text = "OK";
        this.btnOK.UseVisualStyleBackColor = true;
        this.btnOK.Click += new EventHandler(this.btnOK_Click);
        // 
        // btnUpdateAttributes
        // 
        this.btnUpdateAttributes.Cursor = Cursors.Hand;
        this.btnUpdateAttributes.FlatStyle = FlatStyle.Flat;
        this.btnUpdateAttributes.Location = new Point(12, 8);
        this.btnUpdateAttributes.Name = "btnUpdateAttributes";
        this.btnUpdateAttributes.Size = new Size(75, 23);
        this.btnUpdateAttributes.TabIndex = 33;
        this.btnUpdateAttributes.Text = "Test";
        this.btnUpdateAttributes.UseVisualStyleBackColor = true;
        this.btnUpdateAttributes.Click += new EventHandler(this.btnUpdateAttributes_Click);
        // 
        // EditorForm
        // 
        this.AutoScaleDimensions = new SizeF(6F, 13F);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.ClientSize = new Size(612, 337);
        this.Controls.Add(this.schemaSettings);
        this.Controls.Add(this.pnlBottom);
        this.Name = "EditorForm";
        this.Text = "Settings";
        this.Load += new EventHandler(this.Form1_Load);
        this.pnlBottom.ResumeLayout(false);
        this.pnlButtons.ResumeLayout(false);
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
