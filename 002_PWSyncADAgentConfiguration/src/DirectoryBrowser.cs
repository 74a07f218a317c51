/*
 * Shows an Active Directory hierarchy in a tree view whose children load lazily and records the
 * distinguishedName of the node the user selects. The host sets the domain path and the filter
 * before the control loads. The Load handler sizes the tree and then calls ReLoad, which binds to
 * the container and adds its first level of children. Each node's Tag holds its DirectoryEntry.
 * Selecting a node that has no child nodes queries its children, filtered by object class, and
 * then stores the selected path, which GetNodeName trims to a short name.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using System.Windows.Forms;
using FenleRo.Utils;

public sealed class DirectoryBrowser : UserControl
{

    #region Private Members
    /// <summary>
    /// Root entry from the last load; an empty domain path on a later ReLoad reuses it.
    /// </summary>
    private DirectoryEntry defaultContainer;
    private IContainer components;
    private TreeView trvTarget;
    /// <summary>
    /// Distinguished name of the most recently selected node; null until a node is selected.
    /// </summary>
    private string selectedPath;
    /// <summary>
    /// Compared lowercased with "organizationalunit" and "computer"; any other value lets only
    /// domainDNS children appear below the root.
    /// </summary>
    private string targetObjectClass;
    private string configurationPath;

    #endregion

    #region Constructor
    public DirectoryBrowser()
    {
        InitializeComponent();
    }
    #endregion

    #region Getter and Setters
    public string GetSelectedPath()
    {
        return selectedPath;
    }

    public void SetSelectedPath(string value)
    {
        selectedPath = value;
    }

    /// <summary>
    /// Removes the domain path, then drops the first three characters and the last one, e.g.
    /// "OU=Sales,DC=corp,DC=local" with domain "DC=corp,DC=local" leaves "OU=Sales," and returns
    /// "Sales"; needs a selected path of at least four remaining characters.
    /// </summary>
    public string GetNodeName()
    {
        string nodePath = GetSelectedPath().Replace(this.GetDomainPath(), string.Empty);
        return nodePath.Substring(3, nodePath.Length - 4);
    }

    public string GetFilter()
    {
        return this.targetObjectClass;
    }

    public void SetFilter(string selectedObject)
    {
        this.targetObjectClass = selectedObject;
    }

    public void SetDomainPath(string value)
    {
        this.configurationPath = value;
    }

    public string GetDomainPath()
    {
        return this.configurationPath;
    }

    #endregion


    #region Events of Task Select
    private void SelectTarget_Load(object sender, EventArgs e)
    {
        // Sizing runs before ReLoad so the tree already fills the control when the nodes appear.
        SelectTarget_SizeChanged(sender, e);
        ReLoad();
    }

    private void SelectTarget_SizeChanged(object sender, EventArgs e)
    {
        this.trvTarget.Left = 0;
        this.trvTarget.Top = 0;
        this.trvTarget.Height = this.Height;
        // Overrides the designer location and size, filling the full height and leaving a 3-pixel
        // margin on the right.
        this.trvTarget.Width = this.Width - 3;

    }
    #endregion

    #region FillTreeView and Default Events
    private void ReLoad()
    {
        // An empty domain path keeps the previous container. If no path was ever set, nothing is
        // loaded. ADSIHandle puts the configured server into the path.
        if (!string.IsNullOrEmpty(GetDomainPath()))
        {
            defaultContainer = ADSIHandle.GetDirectoryContainer(null, null, string.Format("LDAP://{0}", this.GetDomainPath()));
        }
        if (defaultContainer != null)
        {
            trvTarget.Nodes.Clear();
            // Begins the updating of the treeview.
            trvTarget.BeginUpdate();
            TreeNode rootNode;
            rootNode = trvTarget.Nodes.Add(defaultContainer.Name);
            // The Tag holds the DirectoryEntry that AfterSelect reads to load children and to read
            // the distinguished name.
            rootNode.Tag = defaultContainer;

            try
            {
                foreach (DirectoryEntry childEntry in defaultContainer.Children)
                {
                    // At root level the filter is not consulted: domainDNS children are added, and
                    // a computer-class child only when its name equals "computer" ignoring case.
                    switch (childEntry.SchemaClassName.ToString())
                    {
                        case "domainDNS":
                            TreeNode nodeOU = rootNode.Nodes.Add(childEntry.Name);
                            nodeOU.Tag = childEntry;
                            break;
                        case "computer":
                            if (childEntry.Name.ToLower() == "computer")
                            {
                                TreeNode nodeNew = rootNode.Nodes.Add(childEntry.Name);
                                nodeNew.Tag = childEntry;
                            }
                            break;
                    }
                }
            }
            finally
            {
                // Ends the updating of the treeview.
                rootNode.Expand();
                trvTarget.EndUpdate();
            }
        }
    }
    #endregion

    private void trvTarget_AfterSelect(object sender, TreeViewEventArgs e)
    {

        // Children load only once per node; a node whose query added nothing still has zero nodes,
        // so selecting it again queries the directory again.
        if (e.Node.Nodes.Count == 0)
        {
            DirectoryEntry selectedDe = (DirectoryEntry)e.Node.Tag;
            if (selectedDe != null)
            {
                if (selectedDe.Children != null)
                {
                    foreach (DirectoryEntry ou in selectedDe.Children)
                    {
                        switch (ou.SchemaClassName)
                        {
                            case "domainDNS":
                                TreeNode nodeOU = e.Node.Nodes.Add(ou.Name);
                                nodeOU.Tag = ou;
                                break;
                            case "organizationalUnit":
                                // The filter must be set before a node with organizationalUnit or
                                // computer children is selected, because it is lowercased here.
                                if (this.GetFilter().ToLower() == "organizationalunit")
                                {
                                    TreeNode nodeOUn = e.Node.Nodes.Add(ou.Name);
                                    nodeOUn.Tag = ou;
                                }
                                break;
                            case "computer":
                                if (this.GetFilter().ToLower() == "computer")
                                {
                                    TreeNode nodeComp = e.Node.Nodes.Add(ou.Name);
                                    nodeComp.Tag = ou;
                                }
                                break;
                        }
                    }
                }
            }
        }
        // Every selected node updates the selected path, including one whose children were
        // loaded earlier and one that had no matching children.
        SetSelectedPath(((DirectoryEntry)e.Node.Tag).Properties["distinguishedName"].Value.ToString());
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout; the tree position and size set here are replaced by
    /// SelectTarget_SizeChanged.
    /// </summary>
    private void InitializeComponent()
    {
        this.trvTarget = new TreeView();
        this.SuspendLayout();
        // 
        // trvTarget
        // 
        this.trvTarget.Location = new Point(37, 29);
        this.trvTarget.Name = "trvTarget";
        this.trvTarget.Size = new Size(355, 235);
        this.trvTarget.TabIndex = 1;
        this.trvTarget.AfterSelect += new TreeViewEventHandler(this.trvTarget_AfterSelect);
        // 
        // DirectoryBrowser
        // 
        this.AutoScaleDimensions = new SizeF(6F, 13F);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.Controls.Add(this.trvTarget);
        this.Name = "DirectoryBrowser";
        this.Size = new Size(415, 316);
        this.Load += new EventHandler(this.SelectTarget_Load);
        this.SizeChanged += new EventHandler(this.SelectTarget_SizeChanged);
        this.ResumeLayout(false);
    }

}
