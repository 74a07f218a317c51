/*
 * Three labelled text boxes and a Create button. Create trims each box and passes the class, name
 * and parent to ADSIHandle.CreateObject, and the form closes only if that succeeds. Any exception
 * is shown in a message box and the form stays open with the typed values, so the user can correct
 * them and retry.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FenleRo.Utils;

/// <summary>
/// MainForm2's "new": creates a directory object of a class, with a name, under a parent.
/// </summary>
public sealed class NewEntryForm : Form
{
    private TextBox txtClass = new TextBox();
    private TextBox txtName = new TextBox();
    private TextBox txtParent = new TextBox();
    private Button btnCreate = new Button();

    public NewEntryForm()
    {
        InitializeComponent();
    }

    private void btnCreate_Click(object sender, EventArgs e)
    {
        try
        {
            ADSIHandle.CreateObject(txtClass.Text.Trim(), txtName.Text.Trim(), null, txtParent.Text.Trim(), null, null);
            Close();
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "Error");
        }
    }

    /// <summary>
    /// Lays out one row at the given top: the label sits 3 pixels lower to line up with the box's
    /// text. The callers space rows 28 pixels apart (12, 40, 68).
    /// </summary>
    private void AddRow(string caption, TextBox box, int top)
    {
        Label label = new Label();
        label.Location = new Point(12, top + 3);
        label.Size = new Size(80, 13);
        label.Text = caption;
        box.Location = new Point(100, top);
        box.Size = new Size(300, 20);
        Controls.Add(label);
        Controls.Add(box);
    }

    private void InitializeComponent()
    {
        AddRow("Class:", txtClass, 12);
        AddRow("Name:", txtName, 40);
        AddRow("Parent DN:", txtParent, 68);
        btnCreate.Location = new Point(325, 100);
        btnCreate.Size = new Size(75, 23);
        btnCreate.Text = "Create";
        btnCreate.Click += new EventHandler(btnCreate_Click);
        Controls.Add(btnCreate);
        ClientSize = new Size(415, 135);
        Text = "New Entry";
    }
}
