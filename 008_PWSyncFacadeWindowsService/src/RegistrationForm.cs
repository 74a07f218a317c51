/*
 * Read-only display of this computer's name, upper-cased; Close returns OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Tools › Registration: shows the machine name that a licence key is bound to.
/// </summary>
public sealed class RegistrationForm : Form
{
    private TextBox txtMachine = new TextBox();
    private Button btnClose = new Button();

    public RegistrationForm()
    {
        InitializeComponent();
    }

    /// <summary>
    /// The machine name is read once, when the form is constructed.
    /// </summary>
    private void InitializeComponent()
    {
        txtMachine.Location = new Point(21, 34);
        txtMachine.Size = new Size(350, 20);
        txtMachine.ReadOnly = true;
        txtMachine.Text = Environment.MachineName.ToUpper();
        btnClose.Location = new Point(296, 86);
        btnClose.Text = "Close";
        btnClose.DialogResult = DialogResult.OK;
        Controls.Add(txtMachine);
        Controls.Add(btnClose);
        ClientSize = new Size(397, 143);
        Text = "Registration";
    }
}
