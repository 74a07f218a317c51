/*
 * Fixed dialog with one product label; OK returns DialogResult.OK and closes it.
 */
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Help › About.
/// </summary>
public sealed class HelpDialog : Form
{
    private Label lblProduct = new Label();
    private Button btnOK = new Button();

    public HelpDialog()
    {
        InitializeComponent();
    }

    private void InitializeComponent()
    {
        lblProduct.AutoSize = true;
        lblProduct.Location = new Point(21, 30);
        lblProduct.Text = "PWSync Server Configuration";
        btnOK.Location = new Point(296, 86);
        btnOK.Text = "OK";
        btnOK.DialogResult = DialogResult.OK;
        Controls.Add(lblProduct);
        Controls.Add(btnOK);
        ClientSize = new Size(397, 143);
        Text = "About";
    }
}
