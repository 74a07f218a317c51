/*
 * A WinForms user control that shows an Active Directory hierarchy as a tree and keeps the
 * distinguished name of the last selected node as its search path. On load it stretches the tree
 * over the control and builds the first level from the LDAP root of the server name. SetServerName
 * must therefore be called before the control loads. Selecting a node that has no children lists
 * its children on demand.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FenleRo.Utils;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;


public sealed class DirectoryTreeView : UserControl
{
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    public DirectoryTreeView()
    {
        InitializeComponent();
    }

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Root entry of the tree. It stays null when no server name is set, and then no tree is built.
    /// </summary>
    DirectoryEntry deRoot;
    private TreeView treeView;
    private string _searchPath;
    private string _filterClass;
    private string _serverName;

    private void InitializeComponent()
    {
        this.treeView = new System.Windows.Forms.TreeView();
        this.SuspendLayout();
        // 
        // treeView
        // 
        this.treeView.Location = new System.Drawing.Point(37, 29);
        this.treeView.Name = "treeView";
        this.treeView.Size = new System.Drawing.Size(355, 235);
        this.treeView.TabIndex = 1;
        this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(delegate(object obj, TreeViewEventArgs e)
        {
            if (e.Node.Nodes.Count == 0)
            {
                DirectoryEntry deRoot = (DirectoryEntry)e.Node.Tag;

                if (deRoot != null)
                {
                    if (deRoot.Children != null)
                    {
                        foreach (DirectoryEntry deChild in deRoot.Children)
                        {
                            switch (deChild.SchemaClassName)
                            {
                                case "organizationalUnit":
                                    TreeNode nodeOU = e.Node.Nodes.Add(deChild.Name);
                                    nodeOU.Tag = deChild;
                                    break;
                                case "container":
                                    if (GetFilterClass().ToLower() == "container")
                                    {
                                        TreeNode nodeContainer = e.Node.Nodes.Add(deChild.Name);
                                        nodeContainer.Tag = deChild;
                                    }
                                    break;
                                case "builtinDomain":
                                    if (GetFilterClass().ToLower() == "builtindomain")
                                    {
                                        TreeNode nodeDomain = e.Node.Nodes.Add(deChild.Name);
                                        nodeDomain.Tag = deChild;
                                    }
                                    break;
                            }
                        }
                    }
                }
            }
            // Every selected node sets the search path, also one whose children were listed before.
            SetSearchPath(((DirectoryEntry)e.Node.Tag).Properties["distinguishedName"].Value.ToString());
        });
        // 
        // ADTreeControl
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.treeView);
        this.Name = "ADTreeControl";
        this.Size = new System.Drawing.Size(415, 316);
        this.Load += new System.EventHandler(this.ADTreeControl_Load);
        this.SizeChanged += new System.EventHandler(this.ADTreeForm_Resize);
        this.ResumeLayout(false);

    }

    public string GetSearchPath()
    {
        return _searchPath;
    }

    public void SetSearchPath(string value)
    {
        _searchPath = value;
    }

    public string GetDisplayName()
    {
        // Example: the search path "OU=Sales,DC=corp,DC=local" with the server name
        // "DC=corp,DC=local" becomes "OU=Sales,".
        string path = GetSearchPath().Replace(GetServerName(), string.Empty);
        // This strips the three-character prefix and the trailing comma, so the example gives
        // "Sales". A remainder shorter than four characters throws.
        return path.Substring(3, path.Length - 4);
    }

    public string GetFilterClass()
    {
        return _filterClass;
    }

    /// <summary>
    /// Must be set before a node with a container or builtinDomain child is selected, because the
    /// selection handler calls ToLower on this value.
    /// </summary>
    public void SetFilterClass(string value)
    {
        _filterClass = value;
    }

    public void SetServerName(string value)
    {
        _serverName = value;
    }

    public string GetServerName()
    {
        return _serverName;
    }

    private void ADTreeForm_Resize(object sender, System.EventArgs e)
    {
        treeView.Left = 0;
        treeView.Top = 0;
        treeView.Height = this.Height;
        // The tree fills the control's full height and is three pixels narrower than it.
        treeView.Width = this.Width - 3;
        return;
    }

    private void ADTreeControl_Load(object sender, EventArgs e)
    {
        ADTreeForm_Resize(sender, e);
        BuildADTree();
    }

    private void BuildADTree()
    {
        if (!string.IsNullOrEmpty(GetServerName()))
        {
            deRoot = new DirectoryEntry("LDAP://" + GetServerName());
        }

        if (deRoot != null)
        {
            treeView.Nodes.Clear();
            treeView.BeginUpdate();

            TreeNode topNode = treeView.Nodes.Add(deRoot.Name);
            topNode.Tag = deRoot;

            try
            {
                // Only organizational units and a container named CN=Users become top-level nodes.
                // The selection handler lists the deeper levels later.
                foreach (DirectoryEntry deChild in deRoot.Children)
                {
                    switch (deChild.SchemaClassName.ToString())
                    {
                        case "organizationalUnit":
                            TreeNode nodeOU = topNode.Nodes.Add(deChild.Name);
                            nodeOU.Tag = deChild;
                            break;
                        case "container":
                            // At the top level, the only container shown is the one named "CN=Users",
                            // compared ignoring case.
                            if (deChild.Name.ToLower() == "cn=users")
                            {
                                TreeNode nodeContainer = topNode.Nodes.Add(deChild.Name);
                                nodeContainer.Tag = deChild;
                            }
                            break;
                    }
                }
            }
            finally
            {
                // Runs in a finally block so that EndUpdate always pairs with BeginUpdate, even
                // when enumerating the children throws.
                topNode.Expand();

                treeView.EndUpdate();
            }
        }

    }

}
