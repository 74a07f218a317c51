using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Tool › About License: the product, its version and the machine name that a licence is made for.
/// </summary>
public sealed class AboutForm : Form
{
    private Label lblAbout = new Label();
    private Button btnOK = new Button();

    public AboutForm()
    {
        InitializeComponent();
    }

    private void InitializeComponent()
    {
        lblAbout.Location = new Point(21, 20);
        lblAbout.Size = new Size(360, 60);
        lblAbout.Text = string.Format("Password Sync Remote Agent Tools\nVersion {0}\nLicensed per machine: {1}",
            GetType().Assembly.GetName().Version, Environment.MachineName.ToUpper());
        btnOK.Location = new Point(296, 86);
        btnOK.Text = "OK";
        btnOK.DialogResult = DialogResult.OK;
        Controls.Add(lblAbout);
        Controls.Add(btnOK);
        ClientSize = new Size(397, 123);
        Text = "About License";
    }
}
