using System.ComponentModel;
using System.Windows.Forms;
using System.DirectoryServices;



using System.Resources;

using FenleRo.Utils;

public sealed partial class ServiceEntryForm : Form
{
    private IContainer components;
    private TextBox txtboxapplication;
    private Label lblname;
    private Label lblDoumainGroup;
    private ComboBox cboBoxDomainGroup;
    private Button btnSave;
    private Button btnCancel;

    protected override void Dispose(bool disposing)
    {
        if (disposing && (this.components != null))
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }
}
