/*
 * A read-only multiline text box fills a fixed-size window, with its lines joined by CRLF so the
 * Windows text box breaks them.
 */
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// About › Help: what the main window's settings are.
/// </summary>
public sealed class HelpForm : Form
{
    private TextBox txtHelp = new TextBox();

    public HelpForm()
    {
        InitializeComponent();
    }

    private void InitializeComponent()
    {
        txtHelp.Dock = DockStyle.Fill;
        txtHelp.Multiline = true;
        txtHelp.ReadOnly = true;
        txtHelp.Text = string.Join("\r\n", new string[] {
            "Subject (...): the certificate of the password change page.",
            "Password Change URL: the address of the password change page.",
            "Auth Service: Windows NT4 or Windows Domain.",
            "Authoritative (...): the directory object whose members are synchronised; Sharing clears it.",
            "Apply writes the settings to the registry; Reload reads them back.",
            "Tool > Service Sync, Application Sync: the synchronised services and directory objects.",
            "Tool > Profile: every stored setting. Tool > About License: the machine a licence is made for." });
        Controls.Add(txtHelp);
        ClientSize = new Size(520, 160);
        Text = "Help";
    }
}
