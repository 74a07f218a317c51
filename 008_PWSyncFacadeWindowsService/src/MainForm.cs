/*
 * Small window with a status label and a Close button that returns OK.
 */
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// The Tools › ManPolicy window; MainForm2 tells it whether inbound is enabled.
/// </summary>
public sealed class MainForm : Form
{
    private Label lblBusy = new Label();
    private Button btnClose = new Button();

    public MainForm()
    {
        InitializeComponent();
    }

    /// <summary>
    /// The label stays empty until this is called; true shows Enabled and false shows Disabled.
    /// </summary>
    public void SetBusy(bool value)
    {
        lblBusy.Text = value ? "Inbound: Enabled" : "Inbound: Disabled";
    }

    private void InitializeComponent()
    {
        lblBusy.AutoSize = true;
        lblBusy.Location = new Point(21, 30);
        btnClose.Location = new Point(296, 86);
        btnClose.Text = "Close";
        btnClose.DialogResult = DialogResult.OK;
        Controls.Add(lblBusy);
        Controls.Add(btnClose);
        ClientSize = new Size(397, 143);
        Text = "ManPolicy";
    }
}
