/*
 * A modal picker that wraps a DirectoryBrowser and adds OK and Cancel buttons. The constructor
 * roots the browser at the default naming context with the organizational-unit filter, and a
 * caller may override both before showing the form. After the form closes, the caller reads
 * GetIsSelected and then the path or name. isSelected changes only in the two button handlers, so
 * closing the window from its frame leaves it false.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FenleRo.Utils;

/// <summary>
/// Picks a directory object in a DirectoryBrowser rooted at the domain. MainForm sets the object
/// class to list; MainForm2 lists organisational units and can start at another path.
/// </summary>
public sealed class FileBrowserForm : Form
{
    private DirectoryBrowser browser;
    private Panel pnlBottom;
    private Button btnOK;
    private Button btnCancel;
    private bool isSelected = false;

    public FileBrowserForm()
    {
        InitializeComponent();
        browser.SetDomainPath(ADSIHandle.GetDefaultNamingContext(null, null));
        browser.SetFilter(GlobalConstants.appBrowseFilter);
    }

    public void SetFilter(string value)
    {
        browser.SetFilter(value);
    }

    /// <summary>
    /// An empty path keeps the domain.
    /// </summary>
    public void SetInitialPath(string value)
    {
        if (!string.IsNullOrEmpty(value))
        {
            browser.SetDomainPath(value);
        }
    }

    /// <summary>
    /// True only after OK is pressed with an object selected.
    /// </summary>
    public bool GetIsSelected()
    {
        return isSelected;
    }

    /// <summary>
    /// Gives the same answer as GetIsSelected.
    /// </summary>
    public bool IsAccepted()
    {
        return GetIsSelected();
    }

    /// <summary>
    /// The distinguished name of the selected object.
    /// </summary>
    public string GetSelectedValue()
    {
        return browser.GetSelectedPath();
    }

    /// <summary>
    /// Gives the same answer as GetSelectedValue.
    /// </summary>
    public string GetSelectedPath()
    {
        return GetSelectedValue();
    }

    public string GetSelectedName()
    {
        return browser.GetNodeName();
    }

    private void btnOK_Click(object sender, EventArgs e)
    {
        // OK with nothing selected still closes the form, but reports no selection.
        isSelected = !string.IsNullOrEmpty(browser.GetSelectedPath());
        Close();
    }

    private void btnCancel_Click(object sender, EventArgs e)
    {
        isSelected = false;
        Close();
    }

    private void InitializeComponent()
    {
        this.browser = new DirectoryBrowser();
        this.pnlBottom = new Panel();
        this.btnOK = new Button();
        this.btnCancel = new Button();
        this.pnlBottom.SuspendLayout();
        this.SuspendLayout();
        this.browser.Dock = DockStyle.Fill;
        this.browser.Name = "browser";
        this.pnlBottom.Controls.Add(this.btnOK);
        this.pnlBottom.Controls.Add(this.btnCancel);
        this.pnlBottom.Dock = DockStyle.Bottom;
        this.pnlBottom.Name = "pnlBottom";
        this.pnlBottom.Size = new Size(415, 40);
        this.btnOK.FlatStyle = FlatStyle.Flat;
        this.btnOK.Location = new Point(240, 8);
        this.btnOK.Name = "btnOK";
        this.btnOK.Size = new Size(75, 23);
        this.btnOK.Text = "OK";
        this.btnOK.Click += new EventHandler(this.btnOK_Click);
        this.btnCancel.FlatStyle = FlatStyle.Flat;
        this.btnCancel.Location = new Point(328, 8);
        this.btnCancel.Name = "btnCancel";
        this.btnCancel.Size = new Size(75, 23);
        this.btnCancel.Text = "Cancel";
        this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
        this.AutoScaleDimensions = new SizeF(6F, 13F);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.ClientSize = new Size(415, 356);
        this.Controls.Add(this.browser);
        this.Controls.Add(this.pnlBottom);
        this.Name = "FileBrowserForm";
        this.Text = "Select Object";
        this.pnlBottom.ResumeLayout(false);
        this.ResumeLayout(false);
    }
}
