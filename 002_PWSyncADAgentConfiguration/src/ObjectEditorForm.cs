/*
 * Loads one directory entry's properties into a two-column grid and writes back only the cells
 * that were edited. Each row's Tag keeps the text shown at load, and btnSave_Click compares
 * against it to find changes. After a save, the object is reloaded so the tags match what was
 * written. The grid and the Save button are protected so a derived form can reuse them.
 */
using System;
using System.Collections;
using System.DirectoryServices;
using System.Drawing;
using System.Windows.Forms;
using FenleRo.Utils;

/// <summary>
/// Shows the attributes of one directory object, by distinguished name, and saves the values that
/// were changed. Multi-valued attributes show their values joined with ';'.
/// </summary>
public class ObjectEditorForm : Form
{
    private TextBox txtPath;
    private Button btnLoad;
    protected DataGridView grdAttributes;
    private Panel pnlTop;
    private Panel pnlBottom;
    protected Button btnSave;
    private Button btnClose;

    public ObjectEditorForm()
    {
        InitializeComponent();
    }

    public void LoadObject(string path)
    {
        txtPath.Text = path;
        grdAttributes.Rows.Clear();
        DirectoryEntry entry = ADSIHandle.GetOneObject(path);
        foreach (string name in entry.Properties.PropertyNames)
        {
            string text = string.Empty;
            foreach (object value in entry.Properties[name])
            {
                // Example: the values "a", "b" and "c" give "a;b;c".
                text = string.IsNullOrEmpty(text) ? value.ToString() : string.Format("{0};{1}", text, value);
            }
            int index = grdAttributes.Rows.Add(name, text);
            // The loaded text is the baseline that btnSave_Click compares against.
            grdAttributes.Rows[index].Tag = text;
        }
        // The grid keeps only strings, so the entry can be closed and disposed as soon as the rows
        // are filled.
        entry.Close();
        entry.Dispose();
    }

    private void btnLoad_Click(object sender, EventArgs e)
    {
        try
        {
            LoadObject(txtPath.Text.Trim());
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "Error");
        }
    }

    /// <summary>
    /// Writes the rows whose value differs from the loaded one; a new row is written as well.
    /// </summary>
    private void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            Hashtable attributes = new Hashtable();
            foreach (DataGridViewRow row in grdAttributes.Rows)
            {
                string value = Convert.ToString(row.Cells[1].Value);
                // A row the user added has a null Tag, so any value in it, even an empty one,
                // counts as changed and is written.
                if (!row.IsNewRow && value != (string)row.Tag)
                {
                    // Hashtable.Add throws ArgumentException on a repeated attribute name; the
                    // catch reports it before anything is written.
                    attributes.Add(Convert.ToString(row.Cells[0].Value), value);
                }
            }
            // When nothing changed, an empty table is still passed.
            ADSIHandle.SetObject(txtPath.Text.Trim(), attributes);
            // Reloading resets every Tag, so a second Save writes nothing unless cells change
            // again.
            LoadObject(txtPath.Text.Trim());
            MessageBox.Show("Saved.");
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "Error");
        }
    }

    private void btnClose_Click(object sender, EventArgs e)
    {
        Close();
    }

    private void InitializeComponent()
    {
        this.pnlTop = new Panel();
        this.txtPath = new TextBox();
        this.btnLoad = new Button();
        this.grdAttributes = new DataGridView();
        this.pnlBottom = new Panel();
        this.btnSave = new Button();
        this.btnClose = new Button();
        this.txtPath.Location = new Point(8, 9);
        this.txtPath.Name = "txtPath";
        this.txtPath.Size = new Size(480, 20);
        this.btnLoad.FlatStyle = FlatStyle.Flat;
        this.btnLoad.Location = new Point(496, 7);
        this.btnLoad.Name = "btnLoad";
        this.btnLoad.Size = new Size(75, 23);
        this.btnLoad.Text = "Load";
        this.btnLoad.Click += new EventHandler(this.btnLoad_Click);
        this.pnlTop.Controls.Add(this.txtPath);
        this.pnlTop.Controls.Add(this.btnLoad);
        this.pnlTop.Dock = DockStyle.Top;
        this.pnlTop.Size = new Size(580, 38);
        this.grdAttributes.Columns.Add("attribute", "Attribute");
        this.grdAttributes.Columns.Add("value", "Value");
        this.grdAttributes.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        this.grdAttributes.Dock = DockStyle.Fill;
        this.grdAttributes.Name = "grdAttributes";
        this.btnSave.FlatStyle = FlatStyle.Flat;
        this.btnSave.Location = new Point(408, 8);
        this.btnSave.Name = "btnSave";
        this.btnSave.Size = new Size(75, 23);
        this.btnSave.Text = "Save";
        this.btnSave.Click += new EventHandler(this.btnSave_Click);
        this.btnClose.FlatStyle = FlatStyle.Flat;
        this.btnClose.Location = new Point(496, 8);
        this.btnClose.Name = "btnClose";
        this.btnClose.Size = new Size(75, 23);
        this.btnClose.Text = "Close";
        this.btnClose.Click += new EventHandler(this.btnClose_Click);
        this.pnlBottom.Controls.Add(this.btnSave);
        this.pnlBottom.Controls.Add(this.btnClose);
        this.pnlBottom.Dock = DockStyle.Bottom;
        this.pnlBottom.Size = new Size(580, 40);
        this.ClientSize = new Size(580, 400);
        this.Controls.Add(this.grdAttributes);
        this.Controls.Add(this.pnlTop);
        this.Controls.Add(this.pnlBottom);
        this.Name = "ObjectEditorForm";
        this.Text = "Application Sync";
    }
}
