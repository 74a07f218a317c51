/*
 * Wraps a DirectoryTreeView with OK and Cancel buttons and hands back the chosen node. The caller
 * should set the source kind before showing the dialog, because Load and every resize pass it to
 * the tree as its filter class. OK copies the tree's search path into the selected name and its
 * display name into the selected id, then sets the confirmed flag. Cancel clears the flag, so
 * callers check GetConfirmed before using the other values.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Security;
using System.DirectoryServices;
using System.ComponentModel; 
using FenleRo.Utils;

public sealed class SelectionDialog : System.Windows.Forms.Form
{
    private IContainer components = null;

    private DirectoryTreeView commandPanel;

    private Button CancelButton;

    private Button OkButton;

    private string selectedName;

    private string sourceKind;

    private string selectedId;

    private bool okPressed;

    public SelectionDialog()
    {
        InitializeComponent();
    }

    public string GetSelectedName()
    {
        return selectedName;
    }

    public void SetSelectedName(string rtnInfo)
    {
        selectedName = rtnInfo;
    }

    public string GetSourceKind()
    {
        return sourceKind;
    }

    public void SetSourceKind(string rtnInfo)
    {
        sourceKind = rtnInfo;
    }

    public string GetSelectedId()
    {
        return selectedId;
    }

    public void SetSelectedId(string rtnInfo)
    {
        selectedId = rtnInfo;
    }

    public bool GetConfirmed()
    {
        return okPressed;
    }

    public void SetConfirmed(bool isOk)
    {
        okPressed = isOk;
    }

    /// <summary>
    /// Layout example: with Height 471 and 23-pixel buttons, the tree gets 471 - 92 = 379. Each
    /// button top is then 379 + (471 - 379 - 23) / 3 = 402, using integer division.
    /// </summary>
    private void SelectionDialog_SizeChanged(object sender, EventArgs e)
    {
        commandPanel.SetFilterClass(GetSourceKind());

        commandPanel.Left = 0;
        commandPanel.Top = 0;
        commandPanel.Height = this.Height - OkButton.Height * 4;
        commandPanel.Width = this.Width;

        OkButton.Top = commandPanel.Height + ((this.Height - commandPanel.Height - OkButton.Height) / 3);
        CancelButton.Top = commandPanel.Height + ((this.Height - commandPanel.Height - CancelButton.Height) / 3);
        OkButton.Left = this.Width - OkButton.Width - CancelButton.Width - 20;
        CancelButton.Left = this.Width - CancelButton.Width - 10;
    }

    private void SelectionDialog_Load(object sender, EventArgs e)
    {
        SelectionDialog_SizeChanged(sender, e);
    }

    private void OkPressed(object sender, EventArgs e)
    {
        // For the "behalf" kind in any letter case, a path that starts with ERROROU in any case is
        // refused. The dialog then stays open with nothing stored.
        if (GetSourceKind().ToLower() == "behalf" && commandPanel.GetSearchPath().ToUpper().IndexOf("ERROROU") == 0)
        {
            MessageBox.Show("禁止导入异常账户");
        }
        else
        {
            SetSelectedName(commandPanel.GetSearchPath());
            SetSelectedId(commandPanel.GetDisplayName());
            SetConfirmed(true);
            Close();
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.commandPanel = new DirectoryTreeView();
        this.CancelButton = new System.Windows.Forms.Button();
        this.OkButton = new System.Windows.Forms.Button();
        this.SuspendLayout();

        this.commandPanel.SetServerName(null);
        this.commandPanel.Location = new System.Drawing.Point(12, 12);
        this.commandPanel.Name = "commandPanel";
        this.commandPanel.SetSearchPath(null);
        this.commandPanel.Size = new System.Drawing.Size(369, 388);
        this.commandPanel.TabIndex = 0;
   
        this.CancelButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
        this.CancelButton.Location = new System.Drawing.Point(306, 406);
        this.CancelButton.Name = StringDecoder.DecodeString(-1405989404);
        this.CancelButton.Size = new System.Drawing.Size(75, 23);
        this.CancelButton.TabIndex = 4;
        this.CancelButton.Text = "取消";
        this.CancelButton.UseVisualStyleBackColor = true;
        this.CancelButton.Click += new System.EventHandler((object sender, EventArgs e) => {
            SetConfirmed(false);
            Close();
        });

        this.OkButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
        this.OkButton.Location = new System.Drawing.Point(225, 406);
        this.OkButton.Name = StringDecoder.DecodeString(-1405989415);
        this.OkButton.Size = new System.Drawing.Size(75, 23);
        this.OkButton.TabIndex = 3;
        this.OkButton.Text = "确定";
        this.OkButton.UseVisualStyleBackColor = true;
        this.OkButton.Click += new System.EventHandler(OkPressed);
   
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(389, 432);
        this.Controls.Add(this.CancelButton);
        this.Controls.Add(this.OkButton);
        this.Controls.Add(this.commandPanel);
        this.Name = "UtilsForm";
        this.Text = "UtilsForm";
        this.Load += new System.EventHandler(SelectionDialog_Load);
        this.SizeChanged += new System.EventHandler(SelectionDialog_SizeChanged);
        this.ResumeLayout(false);
    }

}
