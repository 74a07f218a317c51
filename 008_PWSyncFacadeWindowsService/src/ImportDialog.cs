/*
 * Dialog whose label combines a source name and a root directory; Close returns OK.
 */
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// MainForm3's Import: shows the sync root directory and the source it was opened for.
/// </summary>
public sealed class ImportDialog : Form
{
    private Label lblSource = new Label();
    private Button btnClose = new Button();
    private string rootDirectory;
    private string sourceName;

    public ImportDialog()
    {
        InitializeComponent();
    }

    public void SetRootDirectory(string value)
    {
        rootDirectory = value;
    }

    public void SetSourceName(string value)
    {
        sourceName = value;
    }

    /// <summary>
    /// The label text is built in the Load handler, so both setters must be called before the form
    /// is shown, e.g. "A" and "D:\\Sync" give "A (D:\\Sync)"; later calls do not update it.
    /// </summary>
    private void InitializeComponent()
    {
        lblSource.AutoSize = true;
        lblSource.Location = new Point(21, 30);
        btnClose.Location = new Point(296, 86);
        btnClose.Text = "Close";
        btnClose.DialogResult = DialogResult.OK;
        Controls.Add(lblSource);
        Controls.Add(btnClose);
        ClientSize = new Size(397, 143);
        Text = "Import";
        Load += delegate
        {
            lblSource.Text = string.Format("{0} ({1})", sourceName, rootDirectory);
        };
    }
}
