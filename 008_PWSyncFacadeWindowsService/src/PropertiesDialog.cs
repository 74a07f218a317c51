using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// MainForm3's Edit: edits the ';'-separated users of an instance; MainForm3 reads them back with
/// GetUsersInGroup. OK keeps the edited list, Close the one it was given. The instance's other
/// settings that MainForm3 sets are not shown, so their setters keep nothing.
/// </summary>
public sealed class PropertiesDialog : Form
{
    private TextBox txtUsers = new TextBox();
    private Button btnOK = new Button();
    private Button btnClose = new Button();
    private string[] usersInGroup = new string[0];

    public PropertiesDialog()
    {
        InitializeComponent();
    }

    public void SetEntryName(string value) { Text = value; }
    public void SetServer(string value) { }
    public void SetUserName(string value) { }
    public void SetPassword(string value) { }
    public void SetDatabase(string value) { }
    public void SetDataSource(string value) { }
    public void SetSystemName(string value) { }
    public void SetNetDomain(string value) { }
    public void SetConversionDatabase(string value) { }
    public void SetAdvancedSearch(string value) { }

    public void SetUsersInGroup(string[] value)
    {
        usersInGroup = value;
        txtUsers.Text = string.Join(";", value);
    }

    public string[] GetUsersInGroup()
    {
        return usersInGroup;
    }

    private void InitializeComponent()
    {
        txtUsers.Location = new Point(12, 12);
        txtUsers.Size = new Size(373, 20);
        btnOK.Location = new Point(229, 86);
        btnOK.Text = "OK";
        btnOK.Click += delegate
        {
            usersInGroup = txtUsers.Text.Split(';');
            Close();
        };
        btnClose.Location = new Point(310, 86);
        btnClose.Text = "Close";
        btnClose.DialogResult = DialogResult.Cancel;
        Controls.Add(txtUsers);
        Controls.Add(btnOK);
        Controls.Add(btnClose);
        ClientSize = new Size(397, 143);
        Text = "Properties";
    }
}
