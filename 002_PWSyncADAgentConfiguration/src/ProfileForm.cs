/*
 * Lists each value under the tool's registry key, with its text in the grid and its original
 * object in the row Tag. Save writes every row back through RegHandle. A row whose loaded value
 * was an int is parsed back to an int, so a DWORD stays a DWORD; all other rows, including new
 * ones, are written as strings. If the key is missing, the grid starts empty.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FenleRo.Utils;

/// <summary>
/// Tool › Profile: every value stored under the tool's registry key. Save writes them back, a
/// number as a number; a new row adds a value.
/// </summary>
public sealed class ProfileForm : Form
{
    private DataGridView grdValues = new DataGridView();
    private Button btnSave = new Button();

    public ProfileForm()
    {
        InitializeComponent();
        RegistryKey key = Registry.LocalMachine.OpenSubKey(GlobalConstants.appRegistryKey);
        if (key != null)
        {
            foreach (string name in key.GetValueNames())
            {
                object value = key.GetValue(name);
                int index = grdValues.Rows.Add(name, Convert.ToString(value));
                grdValues.Rows[index].Tag = value;
            }
            // The key used for reading is closed here; Save writes through its own RegHandle.
            key.Close();
        }
    }

    private void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            RegHandle rConfig = new RegHandle();
            rConfig.SubKey = GlobalConstants.appRegistryKey;
            rConfig.ShowError = true;
            foreach (DataGridViewRow row in grdValues.Rows)
            {
                if (!row.IsNewRow)
                {
                    string value = Convert.ToString(row.Cells[1].Value);
                    // int.Parse throws FormatException when the edited text is not a whole number.
                    // The catch shows the error and the form stays open, but rows before that one
                    // have already been written.
                    rConfig.WriteEx(Convert.ToString(row.Cells[0].Value), row.Tag is int ? (object)int.Parse(value) : value);
                }
            }
            Close();
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "Error");
        }
    }

    private void InitializeComponent()
    {
        grdValues.Columns.Add("name", "Name");
        grdValues.Columns.Add("value", "Value");
        grdValues.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        grdValues.Location = new Point(0, 0);
        grdValues.Size = new Size(520, 220);
        btnSave.Location = new Point(433, 228);
        btnSave.Size = new Size(75, 23);
        btnSave.Text = "Save";
        btnSave.Click += new EventHandler(btnSave_Click);
        Controls.Add(grdValues);
        Controls.Add(btnSave);
        ClientSize = new Size(520, 260);
        Text = "Profile";
    }
}
