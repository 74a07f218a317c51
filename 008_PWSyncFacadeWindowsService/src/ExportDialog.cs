/*
 * Read-only multiline box showing a string the caller supplies; Close returns OK, which ends a
 * modal ShowDialog.
 */
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Shows the encrypted key that MainForm3's Copy Instance builds, for the user to copy.
/// </summary>
public sealed class ExportDialog : Form
{
    private TextBox txtKey = new TextBox();
    private Button btnClose = new Button();

    public ExportDialog()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Replaces the whole text, so it can be called before or after the dialog is shown.
    /// </summary>
    public void SetOperationsKey(string value)
    {
        txtKey.Text = value;
    }

    private void InitializeComponent()
    {
        txtKey.Location = new Point(12, 12);
        txtKey.Size = new Size(373, 120);
        txtKey.Multiline = true;
        txtKey.ReadOnly = true;
        btnClose.Location = new Point(310, 140);
        btnClose.Text = "Close";
        btnClose.DialogResult = DialogResult.OK;
        Controls.Add(txtKey);
        Controls.Add(btnClose);
        ClientSize = new Size(397, 175);
        Text = "Copy Instance";
    }
}
