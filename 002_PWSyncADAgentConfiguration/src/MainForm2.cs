/*
 * Edits the directory objects listed as members of one container object. On load the form reads
 * the container path from the registry, opens each member through ADSIHandle and keeps those whose
 * state attribute is one of two resolved values or empty. Each kept object becomes a row of
 * listView1, with every attribute flattened to text and the object's distinguished name stored as
 * the row's Name. Selecting a row spreads its sub-items over the tab controls; button12_Click
 * packs the controls back into the row and writes the same values to the object through
 * ADSIHandle.SetObject. The sub-item indexes are shared by the loader, the selection handler and
 * the saver, so all three must change together.
 */
using System;
using System.Collections;
using System.Data;
using System.DirectoryServices;
using System.Text;
using System.Windows.Forms;
using FenleRo.Utils;

/// <summary>
/// One window holds the entry list, five tabs of detail controls and the dialogs that edit an
/// entry. Several handlers call MainForm2_Load again to refresh the list after a dialog closes.
/// </summary>
public sealed class MainForm2 : Form {
    /// <summary>
    /// Set once in the constructor from a registry value. When true, UpdateSecureModeView hides
    /// panel13 and clears textBox11.
    /// </summary>
    private bool secureMode;
    /// <summary>
    /// Registry accessor bound to one subkey. It is used only in the constructor, to read the
    /// container path and the secure-mode value.
    /// </summary>
    private RegHandle regHandle;
    /// <summary>
    /// Holds designer components; Dispose releases it only when it is not null.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private MenuStrip menuStrip1;
    private SplitContainer splitContainer1;
    /// <summary>
    /// Each row is one directory entry, with the sub-item layout set in MainForm2_Load and Name
    /// holding the distinguished name.
    /// </summary>
    private ListView listView1;
    private TabControl tabControl1;
    private TabPage tabPage1;
    private TextBox textBox9;
    private Panel panel1;
    private TextBox textBox3;
    private TextBox textBox2;
    private Label label4;
    private Label label3;
    private Label label2;
    private Label label1;
    private TabPage tabPage5;
    private Panel panel21;
    private TextBox textBox18;
    private Label label14;
    private Panel panel24;
    private TextBox textBox20;
    private Label label17;
    private TextBox textBox21;
    private Label label15;
    private TextBox textBox22;
    private Label label18;
    private TextBox textBox19;
    private Label label16;
    private Button button6;
    private TextBox textBox4;
    private Panel panel23;
    private Label label7;
    private CheckBox checkBox2;
    private CheckBox checkBox8;
    private ToolStripMenuItem toolStripMenuItem1;
    private ToolStripMenuItem toolStripMenuItem2;
    private ColumnHeader columnHeader1;
    private ColumnHeader columnHeader2;
    private ColumnHeader columnHeader3;
    private ColumnHeader columnHeader4;
    private ColumnHeader columnHeader5;
    private ColumnHeader columnHeader6;
    private ColumnHeader columnHeader7;
    private ColumnHeader columnHeader8;
    private ColumnHeader columnHeader9;
    private ColumnHeader columnHeader10;
    private ColumnHeader columnHeader11;
    private ColumnHeader columnHeader12;
    private ColumnHeader columnHeader13;
    private Panel panel2;
    private Button button10;
    private Button button11;
    private Button button12;
    private Panel panel20;
    private Button button28;
    private Button button29;
    private Button button30;
    private Panel panel18;
    private Panel panel19;
    private TextBox textBox25;
    private Label label20;
    private Label label21;
    private CheckBox checkBox6;
    private TextBox textBox24;
    private Panel panel22;
    private TextBox textBox23;
    private Label label19;
    private CheckBox checkBox10;
    private TextBox textBox17;
    private Label label13;
    private CheckBox checkBox11;
    private CheckBox checkBox9;
    private Button button5;
    private TextBox textBox5;
    private Label label5;
    private ColumnHeader columnHeader14;
    private ToolStripMenuItem toolStripMenuItem4;
    private CheckBox checkBox7;
    private ColumnHeader columnHeader15;
    private TabPage tabPage3;
    private Panel panel8;
    private Button button1;
    private Button button2;
    private Button button3;
    private ColumnHeader columnHeader16;
    private ColumnHeader columnHeader17;
    /// <summary>
    /// Shown only outside secure mode while textBox4 is empty; whenever UpdateSecureModeView hides
    /// it, textBox11 is cleared.
    /// </summary>
    private Panel panel13;
    private Button button16;
    private Button button17;
    private TextBox textBox11;
    private Label label10;
    private ColumnHeader columnHeader18;
    private TabPage tabPage2;
    private Panel panel3;
    /// <summary>
    /// Schedule rows: the local time as text and Name, with universal time in the second column.
    /// </summary>
    private ListView listView2;
    private ColumnHeader columnHeader23;
    private ColumnHeader columnHeader24;
    private Panel panel6;
    private Label label11;
    private Button button15;
    private Button button13;
    private DateTimePicker dateTimePicker1;
    private Panel panel4;
    private Panel panel5;
    private Label label8;
    private TextBox textBox7;
    private GroupBox groupBox1;
    private CheckBox checkBox5;
    private CheckBox checkBox4;
    private CheckBox checkBox3;
    private TabPage tabPage4;
    private Panel panel15;
    private Button button25;
    private Button button26;
    private Button button27;
    private Panel panel12;
    private ColumnHeader columnHeader19;
    private Panel panel14;
    private Button button18;
    private Button button19;
    private Button button20;
    private Button button8;
    private Button button9;
    private SplitContainer splitContainer2;
    private Panel panel7;
    private Panel panel9;
    /// <summary>
    /// First route grid, filled from sub-item 17 with domain choices taken from sub-item 20.
    /// </summary>
    private DataGridView dataGridView2;
    private Panel panel11;
    private TextBox textBox6;
    private Label label6;
    private Panel panel10;
    private Button button4;
    private ColumnHeader columnHeader20;
    private ColumnHeader columnHeader21;
    private Button button14;
    /// <summary>
    /// Second route grid, filled from sub-item 19 with domain choices taken from sub-item 21.
    /// </summary>
    private DataGridView dataGridView3;
    private Panel panel17;
    private Panel panel16;
    private Button button23;
    private Button button24;
    private TextBox textBox12;
    private Label label12;
    private DataGridViewComboBoxColumn dataGridViewComboBoxColumn1;
    private DataGridViewImageColumn dataGridViewImageColumn1;
    private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
    private DataGridViewButtonColumn dataGridViewButtonColumn1;
    private DataGridViewComboBoxColumn dataGridViewComboBoxColumn2;
    private DataGridViewImageColumn dataGridViewImageColumn2;
    private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
    private DataGridViewButtonColumn dataGridViewButtonColumn2;
    private DataGridViewImageColumn dataGridViewImageColumn3;
    private DataGridViewImageColumn dataGridViewImageColumn4;
    private CheckBox checkBox1;
    private ToolStripMenuItem toolStripMenuItem3;
    private TextBox textBox8;
    private Label label9;
    private Button button7;
    private ColumnHeader columnHeader22;
    /// <summary>
    /// Hidden and disabled box that button7_Click fills. Its text is saved as one field of the
    /// settings string.
    /// </summary>
    private TextBox textBox10;
    /// <summary>
    /// Hidden and disabled box that button31_Click fills. Its text is saved as one field of the
    /// settings string.
    /// </summary>
    private TextBox textBox13;
    private Button button31;
    /// <summary>
    /// InitializeContextMenu replaces this instance with a new menu and attaches that menu to
    /// listView1.
    /// </summary>
    private ContextMenu contextMenu = new ContextMenu();
    /// <summary>
    /// Search base passed to ADSISystem.GetServiceEntries when an entry is deleted, to find the
    /// service objects tied to it.
    /// </summary>
    private string serviceSearchBase = StringResolver.Resolve(-148790291);
    /// <summary>
    /// Path of the container whose member attribute lists the entries. While it is empty,
    /// MainForm2_Load leaves the list blank.
    /// </summary>
    private string containerPath = string.Empty;

    /// <summary>
    /// The controls and context menu are built before the registry is read because
    /// InitializeContextMenu needs listView1 to exist. The Load event later uses the containerPath
    /// set here.
    /// </summary>
    public MainForm2() {
        InitializeComponent();
        InitializeContextMenu();
        regHandle = new RegHandle();
        // Both registry reads below come from this subkey.
        regHandle.SubKey = StringResolver.Resolve(-148786466);
        regHandle.ShowError = true;
        // containerPath starts empty from its field initializer, so in the constructor this branch
        // always runs.
        if (string.IsNullOrEmpty(containerPath)) {
            containerPath = regHandle.Read(StringResolver.Resolve(-148785050));
        }
        // Secure mode is on only when the stored value equals the resolved value that also marks a
        // checked flag elsewhere in this form. A missing or different value leaves it off.
        SetSecureMode(regHandle.Read(StringResolver.Resolve(-148790390)) == StringResolver.Resolve(-148783435));
    }

    public bool IsSecureMode() {
        return secureMode;
    }

    /// <summary>
    /// Only stores the flag; UpdateSecureModeView must run before the controls reflect it.
    /// </summary>
    public void SetSecureMode(bool value) {
        secureMode = value;
    }

    /// <summary>
    /// Opens NewEntryForm modally, then reloads the list whether or not an entry was created, so a
    /// new object appears without a manual refresh.
    /// </summary>
    private void toolStripMenuItem2_Click(object sender, EventArgs e) {
        NewEntryForm form = new NewEntryForm();
        form.StartPosition = FormStartPosition.CenterParent;
        form.ShowDialog();
        MainForm2_Load(sender, e);
    }

    /// <summary>
    /// Returns the attribute's value as text, or an empty string when PropertyValueCollection.Value
    /// is null for an unset attribute. For a multi-valued attribute Value is an object array whose
    /// ToString does not give the values, so those attributes go through JoinValues instead.
    /// </summary>
    private static string GetPropertyText(DirectoryEntry entry, string name) {
        object value = entry.Properties[name].Value;
        return value == null ? string.Empty : value.ToString();
    }

    /// <summary>
    /// Folds every value of a multi-valued attribute through a two-argument format string. The
    /// first value seeds the result, so the format is applied only between values: for a, b, c it
    /// runs format(a, b) and then format(that, c). A null collection or one with no values gives an
    /// empty string.
    /// </summary>
    private static string JoinValues(PropertyValueCollection values) {
        string joined = string.Empty;
        if (values != null) {
            foreach (object value in values) {
                if (string.IsNullOrEmpty(joined)) {
                    joined = value.ToString();
                } else {
                    joined = string.Format(StringResolver.Resolve(-148786860), joined, value);
                }
            }
        }
        return joined;
    }

    /// <summary>
    /// Rebuilds listView1 from the directory. It clears the list, returns early when no container
    /// path is known, then opens each member object and adds one row for each accepted member.
    /// Other handlers call it directly as a refresh, so it has to tolerate repeated runs. Any
    /// exception is shown in a message box, and the rows added up to that point stay in the list.
    /// </summary>
    private void MainForm2_Load(object sender, EventArgs e) {
        try {
            // Clearing first means a repeated call replaces the rows instead of adding duplicates.
            listView1.Items.Clear();
            if (string.IsNullOrEmpty(containerPath)) {
                return;
            }
            DirectoryEntry container = ADSIHandle.GetOneObject(containerPath);
            // Each value of this multi-valued container attribute is a path that
            // ADSIHandle.GetOneObject can open.
            foreach (object member in container.Properties[StringResolver.Resolve(-148786842)]) {
                DirectoryEntry entry = ADSIHandle.GetOneObject(member.ToString());
                string state = GetPropertyText(entry, StringResolver.Resolve(-148786204));
                // A member whose state attribute holds anything other than the two resolved values
                // or nothing is closed and skipped. A member with no state value is kept, because
                // GetPropertyText returns an empty string for it.
                if (state != StringResolver.Resolve(-148790341) && state != StringResolver.Resolve(-148783435) && state != string.Empty) {
                    if (entry != null) {
                        entry.Close();
                        entry.Dispose();
                    }
                    continue;
                }
                // The distinguished name is read without a null check, so a member lacking this
                // attribute throws, and the catch below ends the whole load.
                string distinguishedName = entry.Properties[StringResolver.Resolve(-148783170)].Value.ToString();
                string name = GetPropertyText(entry, StringResolver.Resolve(-148786706));
                string lastName = GetPropertyText(entry, StringResolver.Resolve(-148786682));
                string column2 = GetPropertyText(entry, StringResolver.Resolve(-148783469));
                string column3 = GetPropertyText(entry, StringResolver.Resolve(-148790349));
                string column4 = GetPropertyText(entry, StringResolver.Resolve(-148790354));
                string column5 = GetPropertyText(entry, StringResolver.Resolve(-148786392));
                string column6 = GetPropertyText(entry, StringResolver.Resolve(-148787071));
                // Works like GetPropertyText but also removes every occurrence of a resolved
                // substring before display.
                string column7 = entry.Properties[StringResolver.Resolve(-148786756)].Value == null ? string.Empty : entry.Properties[StringResolver.Resolve(-148786756)].Value.ToString().Replace(StringResolver.Resolve(-148790447), string.Empty);
                string flags = GetPropertyText(entry, StringResolver.Resolve(-148787005));
                string column9 = GetPropertyText(entry, StringResolver.Resolve(-148786427));
                string column14 = GetPropertyText(entry, StringResolver.Resolve(-148783391));
                string column15 = GetPropertyText(entry, StringResolver.Resolve(-148783430));
                string password = GetPropertyText(entry, StringResolver.Resolve(-148790464));
                string column11 = GetPropertyText(entry, StringResolver.Resolve(-148786973));
                // When the attribute is unset this falls back to a resolved default text rather
                // than an empty string. textBox23 starts with the same resolved text in
                // InitializeComponent.
                string column12 = entry.Properties[StringResolver.Resolve(-148786561)].Value == null ? StringResolver.Resolve(-148786756) : entry.Properties[StringResolver.Resolve(-148786561)].Value.ToString();
                string column13 = GetPropertyText(entry, StringResolver.Resolve(-148786346));
                // The multi-valued attributes are collapsed into single strings here;
                // listView1_SelectedIndexChanged splits them again on ';'.
                string schedule = JoinValues(entry.Properties[StringResolver.Resolve(-148790410)]);
                string routes = JoinValues(entry.Properties[StringResolver.Resolve(-148786874)]);
                string customRoutes = JoinValues(entry.Properties[StringResolver.Resolve(-148790501)]);
                string domains = JoinValues(entry.Properties[StringResolver.Resolve(-148786777)]);
                string customDomains = JoinValues(entry.Properties[StringResolver.Resolve(-148785469)]);
                string settings = JoinValues(entry.Properties[StringResolver.Resolve(-148783538)]);
                // Every attribute has been copied into strings before the entry is closed, so the
                // row built below holds no directory references.
                if (entry != null) {
                    entry.Close();
                    entry.Dispose();
                }
                if (container != null) {
                    container.Close();
                    container.Dispose();
                }
                // Sub-item order sets the indexes used by the selection and save handlers. Index 0
                // is the name, 1 the last name, 2 to 7 the next six attributes, 8 the flags, 9 the
                // next field and 10 the enciphered password. After that come 11 to 15, then 16 the
                // schedule, 17 the routes, 18 the settings, 19 the custom routes, 20 the domains
                // and 21 the custom domains.
                ListViewItem item = new ListViewItem(name);
                // Name carries the distinguished name, which save, delete and the editor dialogs
                // use to address the object.
                item.Name = distinguishedName;
                item.SubItems.Add(lastName);
                item.SubItems.Add(column2);
                item.SubItems.Add(column3);
                item.SubItems.Add(column4);
                item.SubItems.Add(column5);
                item.SubItems.Add(column6);
                item.SubItems.Add(column7);
                item.SubItems.Add(flags);
                item.SubItems.Add(column9);
                item.SubItems.Add(password);
                item.SubItems.Add(column11);
                item.SubItems.Add(column12);
                item.SubItems.Add(column13);
                item.SubItems.Add(column14);
                item.SubItems.Add(column15);
                item.SubItems.Add(schedule);
                item.SubItems.Add(routes);
                item.SubItems.Add(settings);
                item.SubItems.Add(customRoutes);
                item.SubItems.Add(domains);
                item.SubItems.Add(customDomains);
                listView1.Items.Add(item);
                // Refreshes panel13 against the current textBox4 text; the result does not depend
                // on the row just added.
                UpdateSecureModeView();
            }
            // Selecting the first row raises SelectedIndexChanged, which fills the tabs. With no
            // rows, the detail controls keep whatever they showed before.
            if (listView1.Items.Count > 0) {
                listView1.Items[0].Selected = true;
            }
        } catch (Exception ex) {
            MessageBox.Show(ex.Message, StringResolver.Resolve(-148785263));
        }
    }

    /// <summary>
    /// Returns the first setting that contains a marker built from the key, with a second key-based
    /// text removed. Both texts come from resolved format strings that take the key as argument, so
    /// the text matched and the text stripped can differ. No match gives an empty string, and so
    /// does any exception, such as a null array or element, because the catch swallows it.
    /// </summary>
    private string GetSettingValue(string[] settings, string key) {
        string value = string.Empty;
        try {
            foreach (string setting in settings) {
                if (setting.IndexOf(string.Format(StringResolver.Resolve(-148783368), key)) > -1) {
                    value = setting.Replace(string.Format(StringResolver.Resolve(-148783372), key), string.Empty);
                    break;
                }
            }
        } catch {
        }
        return value;
    }

    /// <summary>
    /// Every click installs a new comparer, so the type check below always passes. The direction
    /// flips between ascending and descending on each click, whichever column was clicked, so a
    /// first click on a new column can sort it descending.
    /// </summary>
    private void listView1_ColumnClick(object sender, ColumnClickEventArgs e) {
        ListViewItemComparer sorter = new ListViewItemComparer();
        listView1.ListViewItemSorter = sorter;
        if (!(listView1.ListViewItemSorter is ListViewItemComparer)) {
            return;
        }
        sorter = (ListViewItemComparer)listView1.ListViewItemSorter;
        if (listView1.Sorting == SortOrder.Ascending) {
            listView1.Sorting = SortOrder.Descending;
        } else {
            listView1.Sorting = SortOrder.Ascending;
        }
        // The clicked column is set on the comparer before Sort runs.
        sorter.SetSortColumn(e.Column);
        listView1.Sort();
    }

    /// <summary>
    /// Spreads the selected row over the tabs. Plain fields go to text boxes, index 8 is split into
    /// checkboxes, index 10 is deciphered, 16 fills the schedule list, 17 and 19 fill the two route
    /// grids with 20 and 21 as their choices, and 18 is parsed into settings. It returns silently
    /// when nothing is selected, which also happens briefly while the selection moves between rows.
    /// </summary>
    private void listView1_SelectedIndexChanged(object sender, EventArgs e) {
        try {
            if (listView1.SelectedItems.Count <= 0) {
                return;
            }
            textBox3.Text = listView1.SelectedItems[0].SubItems[0].Text;
            textBox2.Text = listView1.SelectedItems[0].SubItems[1].Text;
            textBox4.Text = listView1.SelectedItems[0].SubItems[2].Text;
            textBox9.Text = listView1.SelectedItems[0].SubItems[3].Text;
            textBox19.Text = listView1.SelectedItems[0].SubItems[4].Text;
            textBox22.Text = listView1.SelectedItems[0].SubItems[5].Text;
            textBox18.Text = listView1.SelectedItems[0].SubItems[6].Text;
            textBox17.Text = listView1.SelectedItems[0].SubItems[7].Text;
            // The flag string is positional. Its first six fields drive checkBox9, 11, 8, 2, 6 and
            // 10, and fields 6 to 8 drive checkBox3, 4 and 5. With six to eight fields the first
            // block is set and the last three boxes are cleared; with fewer than six, every box is
            // cleared. For example, "a:b:c:d:e:f" has Length 6, so only the first block reads
            // values.
            string[] flags = listView1.SelectedItems[0].SubItems[8].Text.Split(':');
            if (flags.Length > 5) {
                checkBox9.Checked = flags[0] == StringResolver.Resolve(-148783435);
                checkBox11.Checked = flags[1] == StringResolver.Resolve(-148783435);
                checkBox8.Checked = flags[2] == StringResolver.Resolve(-148783435);
                checkBox2.Checked = flags[3] == StringResolver.Resolve(-148783435);
                checkBox6.Checked = flags[4] == StringResolver.Resolve(-148783435);
                checkBox10.Checked = flags[5] == StringResolver.Resolve(-148783435);
                // textBox23 follows checkBox10 here because assigning Checked its current value
                // raises no CheckedChanged event.
                textBox23.Enabled = flags[5] == StringResolver.Resolve(-148783435);
                if (flags.Length > 8) {
                    checkBox3.Checked = flags[6] == StringResolver.Resolve(-148783435);
                    checkBox4.Checked = flags[7] == StringResolver.Resolve(-148783435);
                    checkBox5.Checked = flags[8] == StringResolver.Resolve(-148783435);
                } else {
                    checkBox3.Checked = false;
                    checkBox4.Checked = false;
                    checkBox5.Checked = false;
                }
            } else {
                checkBox9.Checked = false;
                checkBox11.Checked = false;
                checkBox8.Checked = false;
                checkBox2.Checked = false;
                checkBox6.Checked = false;
                checkBox10.Checked = false;
                textBox23.Enabled = false;
                checkBox3.Checked = false;
                checkBox4.Checked = false;
                checkBox5.Checked = false;
            }
            textBox21.Text = listView1.SelectedItems[0].SubItems[9].Text;
            // Index 10 holds the enciphered text written by button12_Click, shown deciphered in
            // the masked textBox20.
            textBox20.Text = PasswordCipher.Decrypt(listView1.SelectedItems[0].SubItems[10].Text);
            textBox25.Text = listView1.SelectedItems[0].SubItems[11].Text;
            textBox23.Text = listView1.SelectedItems[0].SubItems[12].Text;
            textBox24.Text = listView1.SelectedItems[0].SubItems[13].Text;
            textBox5.Text = listView1.SelectedItems[0].SubItems[14].Text;
            // textBox6 on the route tab repeats textBox5 and is disabled, so it only displays the
            // value.
            textBox6.Text = textBox5.Text;
            checkBox1.Checked = listView1.SelectedItems[0].SubItems[15].Text == StringResolver.Resolve(-148783435);
            listView2.Items.Clear();
            // Schedule entries are split on ';', and each entry splits on '-' into a local time,
            // used as both text and Name, and a second column. An entry without '-' throws on
            // parts[1]; the empty catch then keeps a one-column item.
            string[] schedule = listView1.SelectedItems[0].SubItems[16].Text.Split(';');
            foreach (string time in schedule) {
                if (string.IsNullOrEmpty(time)) {
                    continue;
                }
                string[] parts = time.Split('-');
                ListViewItem timeItem = new ListViewItem(parts[0]);
                timeItem.Name = parts[0];
                try {
                    timeItem.SubItems.Add(parts[1]);
                } catch {
                }
                listView2.Items.Add(timeItem);
            }

            // The first route grid is rebuilt from scratch. Its combo choices come from index 20,
            // and each route in index 17 splits on ':' into a domain for the combo cell and a
            // value for the text cell.
            dataGridView2.Rows.Clear();
            string tableName = StringResolver.Resolve(-148790519);
            DataTable table = new DataTable(tableName);
            table.Columns.Add(StringResolver.Resolve(-148790478), typeof(string));
            DataSet dataSet = new DataSet();
            // Column 0 is cast to a combo column, so the designer order of combo, image, text and
            // button columns must be kept.
            DataGridViewComboBoxColumn comboColumn = (DataGridViewComboBoxColumn)dataGridView2.Columns[0];
            string[] domains = listView1.SelectedItems[0].SubItems[20].Text.Split(';');
            if (comboColumn.Items.Count > 0) {
                comboColumn.Items.Clear();
            }
            foreach (string domain in domains) {
                if (!string.IsNullOrEmpty(domain)) {
                    comboColumn.Items.Add(domain);
                    table.Rows.Add(new object[] { domain });
                }
            }
            dataSet.Tables.Add(table);
            string[] routes = listView1.SelectedItems[0].SubItems[17].Text.Split(';');
            foreach (string route in routes) {
                if (!string.IsNullOrEmpty(route)) {
                    string[] parts = route.Split(':');
                    // Adding the row raises RowsAdded, which sets the image on the last row; the
                    // image cell is also set directly just below.
                    int rowIndex = dataGridView2.Rows.Add(new DataGridViewRow());
                    DataGridViewComboBoxCell comboCell = new DataGridViewComboBoxCell();
                    // Each cell gets its own BindingSource over the one-column table, so every row
                    // offers the same domain list.
                    comboCell.DataSource = new BindingSource(table, null);
                    comboCell.DisplayMember = StringResolver.Resolve(-148790478);
                    comboCell.ValueMember = StringResolver.Resolve(-148790478);
                    comboCell.Value = parts[0];
                    dataGridView2.Rows[rowIndex].Cells[StringResolver.Resolve(-148790478)] = comboCell;
                    dataGridView2.Rows[rowIndex].Cells[StringResolver.Resolve(-148790492)].Value = Resources2.GetImage();
                    DataGridViewCell textCell = new DataGridViewTextBoxCell();
                    // A route without ':' makes parts[1] throw, and the outer catch then stops
                    // filling the remaining tabs.
                    textCell.Value = parts[1];
                    dataGridView2.Rows[rowIndex].Cells[StringResolver.Resolve(-148784281)] = textCell;
                }
            }

            // The second grid is built the same way, with choices from index 21 and routes from
            // index 19. A new table is created so the two grids do not share choices.
            dataGridView3.Rows.Clear();
            table = new DataTable(tableName);
            table.Columns.Add(StringResolver.Resolve(-148791088), typeof(string));
            dataSet = new DataSet();
            comboColumn = (DataGridViewComboBoxColumn)dataGridView3.Columns[0];
            domains = listView1.SelectedItems[0].SubItems[21].Text.Split(';');
            if (comboColumn.Items.Count > 0) {
                comboColumn.Items.Clear();
            }
            foreach (string domain in domains) {
                if (!string.IsNullOrEmpty(domain)) {
                    comboColumn.Items.Add(domain);
                    table.Rows.Add(new object[] { domain });
                }
            }
            dataSet.Tables.Add(table);
            routes = listView1.SelectedItems[0].SubItems[19].Text.Split(';');
            foreach (string route in routes) {
                if (!string.IsNullOrEmpty(route)) {
                    string[] parts = route.Split(':');
                    int rowIndex = dataGridView3.Rows.Add(new DataGridViewRow());
                    DataGridViewComboBoxCell comboCell = new DataGridViewComboBoxCell();
                    comboCell.DataSource = new BindingSource(table, null);
                    comboCell.DisplayMember = StringResolver.Resolve(-148791088);
                    comboCell.ValueMember = StringResolver.Resolve(-148791088);
                    comboCell.Value = parts[0];
                    dataGridView3.Rows[rowIndex].Cells[StringResolver.Resolve(-148791088)] = comboCell;
                    dataGridView3.Rows[rowIndex].Cells[StringResolver.Resolve(-148791041)].Value = Resources2.GetImage();
                    DataGridViewCell textCell = new DataGridViewTextBoxCell();
                    textCell.Value = parts[1];
                    dataGridView3.Rows[rowIndex].Cells[StringResolver.Resolve(-148791060)] = textCell;
                }
            }

            // Index 18 is split on ';' and each key is looked up through GetSettingValue. A
            // missing key leaves its text box empty or checkBox7 unchecked.
            string[] settings = listView1.SelectedItems[0].SubItems[18].Text.Split(';');
            textBox11.Text = GetSettingValue(settings, StringResolver.Resolve(-148791157));
            textBox7.Text = GetSettingValue(settings, StringResolver.Resolve(-148791109));
            textBox12.Text = GetSettingValue(settings, StringResolver.Resolve(-148791123));
            textBox8.Text = GetSettingValue(settings, StringResolver.Resolve(-148784973));
            checkBox7.Checked = GetSettingValue(settings, StringResolver.Resolve(-148791210)) == StringResolver.Resolve(-148783435);
            textBox10.Text = GetSettingValue(settings, StringResolver.Resolve(-148791229));
            textBox13.Text = GetSettingValue(settings, StringResolver.Resolve(-148791180));
            // This runs after the settings are filled because it may clear textBox11 again, in
            // secure mode or whenever textBox4 holds a path.
            UpdateSecureModeView();
        } catch (Exception ex) {
            MessageBox.Show(ex.Message, StringResolver.Resolve(-148785263));
        }
    }

    /// <summary>
    /// Lets the user pick a path into textBox4; a cancelled dialog leaves it as it was. The view is
    /// refreshed either way, since a non-empty textBox4 hides panel13.
    /// </summary>
    private void button6_Click(object sender, EventArgs e) {
        try {
            FileBrowserForm browser = new FileBrowserForm();
            browser.StartPosition = FormStartPosition.CenterParent;
            browser.SetInitialPath(string.Empty);
            browser.ShowDialog();
            if (browser.IsAccepted()) {
                textBox4.Text = browser.GetSelectedPath();
            }
            UpdateSecureModeView();
        } catch (Exception ex) {
            MessageBox.Show(ex.Message, StringResolver.Resolve(-148785263));
        }
    }

    /// <summary>
    /// Keeps the path field and panel13 apart. In secure mode label3 gets one caption and panel13
    /// is always hidden. Otherwise label3 gets another caption, and panel13 shows only while
    /// textBox4 is empty. Whenever panel13 is hidden textBox11 is cleared, so its setting is saved
    /// as empty.
    /// </summary>
    private void UpdateSecureModeView() {
        if (IsSecureMode()) {
            label3.Text = StringResolver.Resolve(-148791266);
            panel13.Visible = false;
            textBox11.Text = string.Empty;
            return;
        }
        label3.Text = StringResolver.Resolve(-148791282);
        if (string.IsNullOrEmpty(textBox4.Text)) {
            panel13.Visible = true;
            return;
        }
        panel13.Visible = false;
        textBox11.Text = string.Empty;
    }

    /// <summary>
    /// Saves the selected entry. It copies the controls into the row's sub-items using the loader's
    /// index layout, and packs the flags, schedule and both route grids into strings. It then sends
    /// a table of attribute name to value to ADSIHandle.SetObject for the object named by the row's
    /// Name. Five buttons across the tabs share this handler, and any exception is reported in a
    /// message box.
    /// </summary>
    private void button12_Click(object sender, EventArgs e) {
        try {
            listView1.SelectedItems[0].SubItems[0].Text = textBox3.Text;
            listView1.SelectedItems[0].SubItems[1].Text = textBox2.Text;
            listView1.SelectedItems[0].SubItems[2].Text = textBox4.Text;
            listView1.SelectedItems[0].SubItems[3].Text = textBox9.Text;
            listView1.SelectedItems[0].SubItems[4].Text = textBox19.Text;
            listView1.SelectedItems[0].SubItems[5].Text = textBox22.Text;
            listView1.SelectedItems[0].SubItems[6].Text = textBox18.Text;
            listView1.SelectedItems[0].SubItems[7].Text = textBox17.Text;
            // These are the texts written for a checked and an unchecked box. The checked text is
            // the one the loader compares each flag against.
            string on = StringResolver.Resolve(-148783435);
            string off = StringResolver.Resolve(-148790341);
            string flag9 = checkBox9.Checked ? on : off;
            string flag11 = checkBox11.Checked ? on : off;
            string flag8 = checkBox8.Checked ? on : off;
            string flag2 = checkBox2.Checked ? on : off;
            string flag6 = checkBox6.Checked ? on : off;
            string flag10 = checkBox10.Checked ? on : off;
            string flag7 = checkBox7.Checked ? on : off;
            string flag1 = checkBox1.Checked ? on : off;
            string flag3 = checkBox3.Checked ? on : off;
            string flag4 = checkBox4.Checked ? on : off;
            string flag5 = checkBox5.Checked ? on : off;
            string schedule = string.Empty;
            string routes = string.Empty;
            string customRoutes = string.Empty;
            // The schedule is rebuilt from listView2 using each item's Name and second column,
            // with one format for the first entry and another for later ones. An item without a
            // second column makes SubItems[1] throw, and the catch ends the save.
            foreach (ListViewItem timeItem in listView2.Items) {
                if (string.IsNullOrEmpty(schedule)) {
                    schedule = string.Format(StringResolver.Resolve(-148791247), timeItem.Name, timeItem.SubItems[1].Text);
                } else {
                    schedule = string.Format(StringResolver.Resolve(-148791261), schedule, timeItem.Name, timeItem.SubItems[1].Text);
                }
            }
            // Rows with no combo value, such as the grid's blank new row, are skipped. For the
            // rows kept, cell 2 is read without a null check.
            foreach (DataGridViewRow row in dataGridView2.Rows) {
                if (row.Cells[0].Value != null) {
                    string domain = row.Cells[0].Value.ToString();
                    string controller = row.Cells[2].Value.ToString();
                    if (string.IsNullOrEmpty(routes)) {
                        routes = string.Format(StringResolver.Resolve(-148785193), domain, controller);
                    } else {
                        routes = string.Format(StringResolver.Resolve(-148785215), routes, domain, controller);
                    }
                }
            }
            foreach (DataGridViewRow row in dataGridView3.Rows) {
                if (row.Cells[0].Value != null) {
                    string domain = row.Cells[0].Value.ToString();
                    string controller = row.Cells[2].Value.ToString();
                    if (string.IsNullOrEmpty(customRoutes)) {
                        customRoutes = string.Format(StringResolver.Resolve(-148785193), domain, controller);
                    } else {
                        customRoutes = string.Format(StringResolver.Resolve(-148785215), customRoutes, domain, controller);
                    }
                }
            }
            // The nine flag fields are written in the order the loader reads them: checkBox9, 11,
            // 8, 2, 6, 10, then 3, 4 and 5. checkBox7 goes into the settings and checkBox1 into
            // index 15 instead.
            listView1.SelectedItems[0].SubItems[8].Text = string.Format(StringResolver.Resolve(-148790831), new object[] { flag9, flag11, flag8, flag2, flag6, flag10, flag3, flag4, flag5 });
            listView1.SelectedItems[0].SubItems[9].Text = textBox21.Text;
            // The row keeps the enciphered text, so selecting it again deciphers correctly.
            listView1.SelectedItems[0].SubItems[10].Text = PasswordCipher.Encrypt(textBox20.Text);
            listView1.SelectedItems[0].SubItems[11].Text = textBox25.Text;
            listView1.SelectedItems[0].SubItems[12].Text = textBox23.Text;
            listView1.SelectedItems[0].SubItems[13].Text = textBox24.Text;
            listView1.SelectedItems[0].SubItems[14].Text = textBox5.Text;
            listView1.SelectedItems[0].SubItems[15].Text = flag1;
            listView1.SelectedItems[0].SubItems[16].Text = schedule;
            listView1.SelectedItems[0].SubItems[17].Text = routes;
            // Seven settings are packed with one format: textBox11, textBox7 and textBox12
            // trimmed, then checkBox7's marker, then textBox8, textBox10 and textBox13 as typed.
            // GetSettingValue reads them back by key when the row is selected.
            listView1.SelectedItems[0].SubItems[18].Text = string.Format(StringResolver.Resolve(-148790801), new object[] { textBox11.Text.Trim(), textBox7.Text.Trim(), textBox12.Text.Trim(), flag7, textBox8.Text, textBox10.Text, textBox13.Text });
            listView1.SelectedItems[0].SubItems[19].Text = customRoutes;
            // The keys are the same resolved attribute names that MainForm2_Load reads, so
            // renaming an attribute means changing both places. Hashtable.Add throws if the same
            // key is added twice.
            Hashtable attributes = new Hashtable();
            attributes.Add(StringResolver.Resolve(-148786706), textBox3.Text);
            attributes.Add(StringResolver.Resolve(-148786682), textBox2.Text);
            attributes.Add(StringResolver.Resolve(-148783469), textBox4.Text);
            attributes.Add(StringResolver.Resolve(-148790349), textBox9.Text);
            attributes.Add(StringResolver.Resolve(-148790354), textBox19.Text);
            attributes.Add(StringResolver.Resolve(-148786392), textBox22.Text);
            attributes.Add(StringResolver.Resolve(-148787071), textBox18.Text);
            attributes.Add(StringResolver.Resolve(-148786756), textBox17.Text);
            // Reuses the flag string just packed into the row rather than building it again.
            attributes.Add(StringResolver.Resolve(-148787005), listView1.SelectedItems[0].SubItems[8].Text);
            attributes.Add(StringResolver.Resolve(-148786427), textBox21.Text);
            attributes.Add(StringResolver.Resolve(-148783391), textBox5.Text);
            attributes.Add(StringResolver.Resolve(-148783430), flag1);
            attributes.Add(StringResolver.Resolve(-148790410), schedule);
            attributes.Add(StringResolver.Resolve(-148786874), routes);
            attributes.Add(StringResolver.Resolve(-148790501), customRoutes);
            // Settings text that is empty or only whitespace is written as an empty string.
            if (!string.IsNullOrEmpty(listView1.SelectedItems[0].SubItems[18].Text.Trim())) {
                attributes.Add(StringResolver.Resolve(-148783538), listView1.SelectedItems[0].SubItems[18].Text);
            } else {
                attributes.Add(StringResolver.Resolve(-148783538), string.Empty);
            }
            // An empty or whitespace-only password is written as an empty attribute rather than as
            // enciphered text.
            if (!string.IsNullOrEmpty(textBox20.Text.Trim())) {
                attributes.Add(StringResolver.Resolve(-148790464), PasswordCipher.Encrypt(textBox20.Text));
            } else {
                attributes.Add(StringResolver.Resolve(-148790464), string.Empty);
            }
            attributes.Add(StringResolver.Resolve(-148786561), textBox23.Text);
            // When checkBox6 is off, the template text and subject are reset to the built-in
            // default before they are saved.
            if (!checkBox6.Checked) {
                // The default body is built line by line, with two blank lines, and replaces
                // textBox24 on screen. Sub-items 11 and 13 were set earlier from the typed text
                // and are not reset here.
                StringBuilder builder = new StringBuilder();
                builder.AppendLine(StringResolver.Resolve(-148790943));
                builder.AppendLine(string.Empty);
                builder.AppendLine(StringResolver.Resolve(-148791034));
                builder.AppendLine(StringResolver.Resolve(-148790996));
                builder.AppendLine(StringResolver.Resolve(-148789546));
                builder.AppendLine(StringResolver.Resolve(-148789508));
                builder.AppendLine(StringResolver.Resolve(-148789524));
                builder.AppendLine(StringResolver.Resolve(-148789610));
                builder.AppendLine(string.Empty);
                builder.AppendLine(StringResolver.Resolve(-148789576));
                builder.AppendLine(StringResolver.Resolve(-148789592));
                textBox24.Text = builder.ToString();
                textBox25.Text = StringResolver.Resolve(-148789669);
            }
            // These two attributes are added after the reset, so the stored subject and body are
            // the defaults whenever checkBox6 is off.
            attributes.Add(StringResolver.Resolve(-148786973), textBox25.Text);
            attributes.Add(StringResolver.Resolve(-148786346), textBox24.Text);
            // The confirmation appears only if SetObject returns without throwing.
            ADSIHandle.SetObject(listView1.SelectedItems[0].Name, attributes);
            MessageBox.Show(StringResolver.Resolve(-148785161));
        } catch (Exception ex) {
            MessageBox.Show(ex.Message, StringResolver.Resolve(-148785263));
        }
    }

    /// <summary>
    /// Closes the form; the close button on every tab uses this handler.
    /// </summary>
    private void button10_Click(object sender, EventArgs e) {
        Close();
    }

    /// <summary>
    /// Reloads the list and tries to reselect the row at its old index. If the list changed, that
    /// index may now hold a different entry. An index past the new count throws inside the empty
    /// catch and leaves nothing selected.
    /// </summary>
    private void button11_Click(object sender, EventArgs e) {
        try {
            int selectedIndex = -1;
            if (listView1.SelectedIndices.Count > 0) {
                selectedIndex = listView1.SelectedIndices[0];
            }
            MainForm2_Load(sender, e);
            if (selectedIndex > -1) {
                try {
                    listView1.Items[selectedIndex].Selected = true;
                } catch {
                }
            }
        } catch (Exception ex) {
            MessageBox.Show(ex.Message);
        }
    }

    /// <summary>
    /// Clears the path and refreshes the view, so panel13 can appear again outside secure mode.
    /// </summary>
    private void button5_Click(object sender, EventArgs e) {
        textBox4.Text = string.Empty;
        UpdateSecureModeView();
    }

    /// <summary>
    /// Adds a schedule row from the time picker. The first column is the local time formatted with
    /// the standard time-zone name. The second is the same moment converted to universal time,
    /// using the date held by the picker, so daylight saving for that date applies. The local text
    /// is also the Name that button12_Click writes out.
    /// </summary>
    private void button13_Click(object sender, EventArgs e) {
        TimeZone timeZone = TimeZone.CurrentTimeZone;
        string localTime = string.Format(StringResolver.Resolve(-148789657), dateTimePicker1.Value, timeZone.StandardName);
        string universalTime = string.Format(StringResolver.Resolve(-148789745), timeZone.ToUniversalTime(dateTimePicker1.Value));
        ListViewItem item = new ListViewItem(localTime);
        item.Name = localTime;
        item.SubItems.Add(universalTime);
        listView2.Items.Add(item);
    }

    /// <summary>
    /// Removes the selected schedule rows. The change is stored only when a save button runs
    /// button12_Click.
    /// </summary>
    private void button15_Click(object sender, EventArgs e) {
        if (listView2.SelectedItems.Count > 0) {
            foreach (ListViewItem item in listView2.SelectedItems) {
                listView2.Items.Remove(item);
            }
        }
    }

    /// <summary>
    /// Takes GetSelectedName rather than the GetSelectedPath used by button6_Click. textBox11 is
    /// disabled, so the user changes it only through this dialog or button16.
    /// </summary>
    private void button17_Click(object sender, EventArgs e) {
        try {
            FileBrowserForm browser = new FileBrowserForm();
            browser.StartPosition = FormStartPosition.CenterParent;
            browser.SetInitialPath(string.Empty);
            browser.ShowDialog();
            if (browser.IsAccepted()) {
                textBox11.Text = browser.GetSelectedName();
            }
        } catch (Exception ex) {
            MessageBox.Show(ex.Message, StringResolver.Resolve(-148785263));
        }
    }

    private void button16_Click(object sender, EventArgs e) {
        textBox11.Text = string.Empty;
    }

    /// <summary>
    /// Replaces the menu with a new one holding two items wired to one handler, which tells them
    /// apart by text. The captions added here must stay identical to the ones compared in
    /// OnContextMenuItemClick.
    /// </summary>
    public void InitializeContextMenu() {
        contextMenu = new ContextMenu();
        listView1.ContextMenu = contextMenu;
        contextMenu.MenuItems.Add(StringResolver.Resolve(-148789705), new EventHandler(OnContextMenuItemClick));
        contextMenu.MenuItems.Add(StringResolver.Resolve(-148789300), new EventHandler(OnContextMenuItemClick));
    }

    /// <summary>
    /// Escapes the characters that are special in an LDAP search filter value as a backslash and
    /// two hex digits. For example, "a*(b)" becomes "a\2a\28b\29" and is matched literally. A
    /// backslash in the input becomes \5c, so text that already looks escaped is escaped once more.
    /// Null or empty input is returned unchanged.
    /// </summary>
    private static string EscapeFilterValue(string value) {
        if (string.IsNullOrEmpty(value)) {
            return value;
        }
        StringBuilder builder = new StringBuilder();
        foreach (char c in value) {
            switch (c) {
                case '\\':
                    builder.Append("\\5c");
                    break;
                case '*':
                    builder.Append("\\2a");
                    break;
                case '(':
                    builder.Append("\\28");
                    break;
                case ')':
                    builder.Append("\\29");
                    break;
                case '\0':
                    builder.Append("\\00");
                    break;
                default:
                    builder.Append(c);
                    break;
            }
        }
        return builder.ToString();
    }

    /// <summary>
    /// Compares the clicked item's text with the two resolved captions. For delete, each selected
    /// row with a Name is confirmed one at a time. On Yes, the service objects found under
    /// serviceSearchBase are deleted first and then the entry itself, and afterwards the list is
    /// refreshed through button11_Click. For the other caption, a single selection opens
    /// DetailsForm, and any other count shows one message.
    /// </summary>
    protected void OnContextMenuItemClick(object sender, EventArgs e) {
        try {
            string text = ((MenuItem)sender).Text;
            if (text == null) {
                return;
            }
            if (text == StringResolver.Resolve(-148789300)) {
                foreach (ListViewItem item in listView1.SelectedItems) {
                    if (string.IsNullOrEmpty(item.Name) || DialogResult.Yes != MessageBox.Show(string.Format(StringResolver.Resolve(-148789262), item.SubItems[0].Text), StringResolver.Resolve(-148785630), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation)) {
                        continue;
                    }
                    // The row text is escaped before it goes into the filter, so '*' or
                    // parentheses in a name are matched literally.
                    string filter = string.Format(StringResolver.Resolve(-148789328), EscapeFilterValue(item.Text));
                    string propertiesToLoad = StringResolver.Resolve(-148789414);
                    // The result is keyed per found object, and each value is a Hashtable of
                    // loaded properties from which the distinguished name is read.
                    Hashtable serviceEntries = ADSISystem.GetServiceEntries(serviceSearchBase, filter, propertiesToLoad.Split(';'));
                    foreach (string key in serviceEntries.Keys) {
                        // A failure on one service object is swallowed, so the remaining ones and
                        // the entry itself are still deleted.
                        try {
                            Hashtable serviceEntry = (Hashtable)serviceEntries[key];
                            string serviceDistinguishedName = serviceEntry[StringResolver.Resolve(-148783170)].ToString();
                            ADSIHandle.DeleteObject(serviceDistinguishedName);
                        } catch {
                        }
                    }
                    ADSIHandle.DeleteObject(item.Name);
                }
                // The refresh runs after the loop, even when every prompt was answered No.
                button11_Click(sender, e);
            } else if (text == StringResolver.Resolve(-148789705)) {
                if (listView1.SelectedItems.Count == 1) {
                    DetailsForm details = new DetailsForm();
                    details.LoadEntry(listView1.SelectedItems[0].Text);
                    details.ShowDialog();
                } else if (listView1.SelectedItems.Count > 1) {
                    MessageBox.Show(StringResolver.Resolve(-148790068));
                } else {
                    MessageBox.Show(StringResolver.Resolve(-148790068));
                }
            }
        } catch (Exception ex) {
            MessageBox.Show(ex.Message);
        }
    }

    /// <summary>
    /// Opens RecordEditorForm on the selected entry with SetMode(true). After the dialog closes it
    /// reloads the list and reselects the row at its old index, so edits made in the dialog appear.
    /// </summary>
    private void button4_Click(object sender, EventArgs e) {
        RecordEditorForm editor = new RecordEditorForm();
        editor.StartPosition = FormStartPosition.CenterParent;
        editor.SetMode(true);
        editor.LoadRecord(listView1.SelectedItems[0].Name);
        editor.ShowDialog();
        int selectedIndex = listView1.SelectedIndices[0];
        MainForm2_Load(sender, e);
        listView1.Items[selectedIndex].Selected = true;
    }

    /// <summary>
    /// Same flow as button4_Click, with SetMode(false).
    /// </summary>
    private void button24_Click(object sender, EventArgs e) {
        RecordEditorForm editor = new RecordEditorForm();
        editor.StartPosition = FormStartPosition.CenterParent;
        editor.SetMode(false);
        editor.LoadRecord(listView1.SelectedItems[0].Name);
        editor.ShowDialog();
        int selectedIndex = listView1.SelectedIndices[0];
        MainForm2_Load(sender, e);
        listView1.Items[selectedIndex].Selected = true;
    }

    /// <summary>
    /// Removes the clicked row when the click is in the button column, found by name, on a data
    /// row, and row 0's first cell holds a value. Removing the uncommitted new row throws, and the
    /// empty catch absorbs it.
    /// </summary>
    private void dataGridView2_CellClick(object sender, DataGridViewCellEventArgs e) {
        try {
            if (e.ColumnIndex == dataGridView2.Columns[StringResolver.Resolve(-148790034)].Index && e.RowIndex >= 0 && dataGridView2.Rows[0].Cells[0].Value != null) {
                dataGridView2.Rows.Remove(dataGridView2.Rows[e.RowIndex]);
            }
        } catch {
        }
    }

    /// <summary>
    /// Gives the editor in column 2 autocomplete suggestions taken from the domain list at index
    /// 20. When the editor is not a TextBox, the list is built but never attached.
    /// </summary>
    private void dataGridView2_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e) {
        TextBox textBox = e.Control as TextBox;
        if (dataGridView2.CurrentCell.ColumnIndex != 2) {
            return;
        }
        AutoCompleteStringCollection suggestions = new AutoCompleteStringCollection();
        string[] hosts = listView1.SelectedItems[0].SubItems[20].Text.Split(';');
        suggestions.AddRange(hosts);
        if (textBox != null) {
            textBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            textBox.AutoCompleteCustomSource = suggestions;
            textBox.AutoCompleteSource = AutoCompleteSource.CustomSource;
        }
    }

    /// <summary>
    /// Sets the image on the last row whenever rows are added, which covers both the grid's own new
    /// row and rows added in code.
    /// </summary>
    private void dataGridView2_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e) {
        int lastIndex = dataGridView2.Rows.Count - 1;
        dataGridView2.Rows[lastIndex].Cells[StringResolver.Resolve(-148790492)].Value = Resources2.GetImage();
    }

    /// <summary>
    /// Adds one row to the first route grid for each domain at index 20, with the domain in both
    /// the combo cell and the text cell. Existing rows are kept, so pressing it twice adds the
    /// domains twice.
    /// </summary>
    private void button14_Click(object sender, EventArgs e) {
        string tableName = StringResolver.Resolve(-148790519);
        DataTable table = new DataTable(tableName);
        table.Columns.Add(StringResolver.Resolve(-148790478), typeof(string));
        DataSet dataSet = new DataSet();
        DataGridViewComboBoxColumn comboColumn = (DataGridViewComboBoxColumn)dataGridView2.Columns[0];
        string[] domains = listView1.SelectedItems[0].SubItems[20].Text.Split(';');
        if (comboColumn.Items.Count > 0) {
            comboColumn.Items.Clear();
        }
        foreach (string domain in domains) {
            if (!string.IsNullOrEmpty(domain)) {
                comboColumn.Items.Add(domain);
                table.Rows.Add(new object[] { domain });
            }
        }
        dataSet.Tables.Add(table);
        foreach (string domain in domains) {
            if (!string.IsNullOrEmpty(domain)) {
                int rowIndex = dataGridView2.Rows.Add(new DataGridViewRow());
                DataGridViewComboBoxCell comboCell = new DataGridViewComboBoxCell();
                comboCell.DataSource = new BindingSource(table, null);
                comboCell.DisplayMember = StringResolver.Resolve(-148790478);
                comboCell.ValueMember = StringResolver.Resolve(-148790478);
                comboCell.Value = domain;
                dataGridView2.Rows[rowIndex].Cells[StringResolver.Resolve(-148790478)] = comboCell;
                DataGridViewCell textCell = new DataGridViewTextBoxCell();
                textCell.Value = domain;
                dataGridView2.Rows[rowIndex].Cells[StringResolver.Resolve(-148784281)] = textCell;
            }
        }
    }

    /// <summary>
    /// Same as button14_Click for the second grid, using the domain list at index 21.
    /// </summary>
    private void button23_Click(object sender, EventArgs e) {
        string tableName = StringResolver.Resolve(-148790519);
        DataTable table = new DataTable(tableName);
        table.Columns.Add(StringResolver.Resolve(-148791088), typeof(string));
        DataSet dataSet = new DataSet();
        DataGridViewComboBoxColumn comboColumn = (DataGridViewComboBoxColumn)dataGridView3.Columns[0];
        string[] domains = listView1.SelectedItems[0].SubItems[21].Text.Split(';');
        if (comboColumn.Items.Count > 0) {
            comboColumn.Items.Clear();
        }
        foreach (string domain in domains) {
            if (!string.IsNullOrEmpty(domain)) {
                comboColumn.Items.Add(domain);
                table.Rows.Add(new object[] { domain });
            }
        }
        dataSet.Tables.Add(table);
        foreach (string domain in domains) {
            if (!string.IsNullOrEmpty(domain)) {
                int rowIndex = dataGridView3.Rows.Add(new DataGridViewRow());
                DataGridViewComboBoxCell comboCell = new DataGridViewComboBoxCell();
                comboCell.DataSource = new BindingSource(table, null);
                comboCell.DisplayMember = StringResolver.Resolve(-148791088);
                comboCell.ValueMember = StringResolver.Resolve(-148791088);
                comboCell.Value = domain;
                dataGridView3.Rows[rowIndex].Cells[StringResolver.Resolve(-148791088)] = comboCell;
                DataGridViewCell textCell = new DataGridViewTextBoxCell();
                textCell.Value = domain;
                dataGridView3.Rows[rowIndex].Cells[StringResolver.Resolve(-148791060)] = textCell;
            }
        }
    }

    /// <summary>
    /// Same rule as dataGridView2_CellClick, using the second grid's button column.
    /// </summary>
    private void dataGridView3_CellClick(object sender, DataGridViewCellEventArgs e) {
        try {
            if (e.ColumnIndex == dataGridView3.Columns[StringResolver.Resolve(-148790117)].Index && e.RowIndex >= 0 && dataGridView3.Rows[0].Cells[0].Value != null) {
                dataGridView3.Rows.Remove(dataGridView3.Rows[e.RowIndex]);
            }
        } catch {
        }
    }

    /// <summary>
    /// Same as dataGridView2_EditingControlShowing, with suggestions from the domain list at index
    /// 21.
    /// </summary>
    private void dataGridView3_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e) {
        TextBox textBox = e.Control as TextBox;
        if (dataGridView3.CurrentCell.ColumnIndex != 2) {
            return;
        }
        AutoCompleteStringCollection suggestions = new AutoCompleteStringCollection();
        string[] hosts = listView1.SelectedItems[0].SubItems[21].Text.Split(';');
        suggestions.AddRange(hosts);
        if (textBox != null) {
            textBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            textBox.AutoCompleteCustomSource = suggestions;
            textBox.AutoCompleteSource = AutoCompleteSource.CustomSource;
        }
    }

    /// <summary>
    /// Same as dataGridView2_RowsAdded, using the second grid's image column.
    /// </summary>
    private void dataGridView3_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e) {
        int lastIndex = dataGridView3.Rows.Count - 1;
        dataGridView3.Rows[lastIndex].Cells[StringResolver.Resolve(-148791041)].Value = Resources2.GetImage();
    }

    /// <summary>
    /// Opens ItemEditorForm, preloaded with the selected row's text when there is one. It then
    /// refreshes through button11_Click, which tries to keep the selection.
    /// </summary>
    private void toolStripMenuItem3_Click(object sender, EventArgs e) {
        ItemEditorForm editor = new ItemEditorForm();
        editor.StartPosition = FormStartPosition.CenterParent;
        if (listView1.SelectedItems.Count > 0) {
            editor.LoadItem(listView1.SelectedItems[0].Text);
        }
        editor.ShowDialog();
        button11_Click(sender, e);
    }

    /// <summary>
    /// Opens ObjectEditorForm with nothing loaded, unlike button9_Click, and does not refresh the
    /// list afterwards.
    /// </summary>
    private void toolStripMenuItem4_Click(object sender, EventArgs e) {
        try {
            ObjectEditorForm editor = new ObjectEditorForm();
            editor.StartPosition = FormStartPosition.CenterParent;
            editor.ShowDialog();
        } catch (Exception ex) {
            MessageBox.Show(ex.Message, StringResolver.Resolve(-148785263));
        }
    }

    /// <summary>
    /// Opens AttributeEditorForm on the selected object's distinguished name. With no selection the
    /// indexer throws, and the catch shows the message.
    /// </summary>
    private void button8_Click(object sender, EventArgs e) {
        try {
            AttributeEditorForm editor = new AttributeEditorForm();
            editor.LoadObject(listView1.SelectedItems[0].Name);
            editor.StartPosition = FormStartPosition.CenterParent;
            editor.ShowDialog();
        } catch (Exception ex) {
            MessageBox.Show(ex.Message, StringResolver.Resolve(-148785263));
        }
    }

    private void button9_Click(object sender, EventArgs e) {
        try {
            ObjectEditorForm editor = new ObjectEditorForm();
            editor.LoadObject(listView1.SelectedItems[0].Name);
            editor.StartPosition = FormStartPosition.CenterParent;
            editor.ShowDialog();
        } catch (Exception ex) {
            MessageBox.Show(ex.Message, StringResolver.Resolve(-148785263));
        }
    }

    /// <summary>
    /// Edits the hidden textBox10 through EditorForm, offering the route entries at index 17. The
    /// new text reaches the directory only as part of the settings string, when a save button runs.
    /// </summary>
    private void button7_Click(object sender, EventArgs e) {
        try {
            EditorForm editor = new EditorForm();
            editor.StartPosition = FormStartPosition.CenterParent;
            editor.SetStoredText(textBox10.Text);
            editor.SetEntries(listView1.SelectedItems[0].SubItems[17].Text.Split(';'));
            editor.ShowDialog();
            if (editor.IsAccepted()) {
                textBox10.Text = editor.GetStoredText();
            }
        } catch (Exception ex) {
            MessageBox.Show(ex.Message);
        }
    }

    /// <summary>
    /// Same as button7_Click for textBox13, offering the route entries at index 19.
    /// </summary>
    private void button31_Click(object sender, EventArgs e) {
        try {
            EditorForm editor = new EditorForm();
            editor.StartPosition = FormStartPosition.CenterParent;
            editor.SetStoredText(textBox13.Text);
            editor.SetEntries(listView1.SelectedItems[0].SubItems[19].Text.Split(';'));
            editor.ShowDialog();
            if (editor.IsAccepted()) {
                textBox13.Text = editor.GetStoredText();
            }
        } catch (Exception ex) {
            MessageBox.Show(ex.Message);
        }
    }

    /// <summary>
    /// textBox23 is editable only while checkBox10 is checked; the selection handler sets the same
    /// state directly.
    /// </summary>
    private void checkBox10_CheckedChanged(object sender, EventArgs e) {
        if (checkBox10.Checked) {
            textBox23.Enabled = true;
            return;
        }
        textBox23.Enabled = false;
    }

    /// <summary>
    /// The subject and body boxes are editable only while checkBox6 is checked. When it is off,
    /// button12_Click overwrites both with defaults on save.
    /// </summary>
    private void checkBox6_CheckStateChanged(object sender, EventArgs e) {
        if (checkBox6.Checked) {
            textBox24.Enabled = true;
            textBox25.Enabled = true;
            return;
        }
        textBox24.Enabled = false;
        textBox25.Enabled = false;
    }

    /// <summary>
    /// Designer components are released before the base class disposes the controls.
    /// </summary>
    protected override void Dispose(bool disposing) {
        if (disposing && components != null) {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the control tree: a menu strip, then a split with listView1 on the left and five tabs
    /// on the right. Each tab ends in a panel whose three buttons share the save, refresh and close
    /// handlers. Layout is suspended on every container first and resumed at the end, so docking is
    /// computed once. The names given to the grid columns are the keys the handlers use to reach
    /// cells, so each must match the Resolve id used there.
    /// </summary>
    private void InitializeComponent() {
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
        menuStrip1 = new System.Windows.Forms.MenuStrip();
        toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
        toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
        toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
        toolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
        splitContainer1 = new System.Windows.Forms.SplitContainer();
        listView1 = new System.Windows.Forms.ListView();
        columnHeader1 = new System.Windows.Forms.ColumnHeader();
        columnHeader2 = new System.Windows.Forms.ColumnHeader();
        columnHeader3 = new System.Windows.Forms.ColumnHeader();
        columnHeader4 = new System.Windows.Forms.ColumnHeader();
        columnHeader5 = new System.Windows.Forms.ColumnHeader();
        columnHeader6 = new System.Windows.Forms.ColumnHeader();
        columnHeader7 = new System.Windows.Forms.ColumnHeader();
        columnHeader8 = new System.Windows.Forms.ColumnHeader();
        columnHeader9 = new System.Windows.Forms.ColumnHeader();
        columnHeader10 = new System.Windows.Forms.ColumnHeader();
        columnHeader11 = new System.Windows.Forms.ColumnHeader();
        columnHeader12 = new System.Windows.Forms.ColumnHeader();
        columnHeader13 = new System.Windows.Forms.ColumnHeader();
        columnHeader14 = new System.Windows.Forms.ColumnHeader();
        columnHeader15 = new System.Windows.Forms.ColumnHeader();
        columnHeader16 = new System.Windows.Forms.ColumnHeader();
        columnHeader17 = new System.Windows.Forms.ColumnHeader();
        columnHeader18 = new System.Windows.Forms.ColumnHeader();
        columnHeader19 = new System.Windows.Forms.ColumnHeader();
        columnHeader20 = new System.Windows.Forms.ColumnHeader();
        columnHeader21 = new System.Windows.Forms.ColumnHeader();
        columnHeader22 = new System.Windows.Forms.ColumnHeader();
        tabControl1 = new System.Windows.Forms.TabControl();
        tabPage1 = new System.Windows.Forms.TabPage();
        textBox9 = new System.Windows.Forms.TextBox();
        panel2 = new System.Windows.Forms.Panel();
        button10 = new System.Windows.Forms.Button();
        button11 = new System.Windows.Forms.Button();
        button12 = new System.Windows.Forms.Button();
        panel1 = new System.Windows.Forms.Panel();
        textBox8 = new System.Windows.Forms.TextBox();
        label9 = new System.Windows.Forms.Label();
        checkBox1 = new System.Windows.Forms.CheckBox();
        button8 = new System.Windows.Forms.Button();
        button9 = new System.Windows.Forms.Button();
        panel13 = new System.Windows.Forms.Panel();
        button16 = new System.Windows.Forms.Button();
        button17 = new System.Windows.Forms.Button();
        textBox11 = new System.Windows.Forms.TextBox();
        label10 = new System.Windows.Forms.Label();
        checkBox7 = new System.Windows.Forms.CheckBox();
        textBox5 = new System.Windows.Forms.TextBox();
        label5 = new System.Windows.Forms.Label();
        button5 = new System.Windows.Forms.Button();
        button6 = new System.Windows.Forms.Button();
        textBox4 = new System.Windows.Forms.TextBox();
        textBox3 = new System.Windows.Forms.TextBox();
        textBox2 = new System.Windows.Forms.TextBox();
        label4 = new System.Windows.Forms.Label();
        label3 = new System.Windows.Forms.Label();
        label2 = new System.Windows.Forms.Label();
        label1 = new System.Windows.Forms.Label();
        tabPage2 = new System.Windows.Forms.TabPage();
        panel14 = new System.Windows.Forms.Panel();
        button18 = new System.Windows.Forms.Button();
        button19 = new System.Windows.Forms.Button();
        button20 = new System.Windows.Forms.Button();
        panel3 = new System.Windows.Forms.Panel();
        listView2 = new System.Windows.Forms.ListView();
        columnHeader23 = new System.Windows.Forms.ColumnHeader();
        columnHeader24 = new System.Windows.Forms.ColumnHeader();
        panel6 = new System.Windows.Forms.Panel();
        label11 = new System.Windows.Forms.Label();
        button15 = new System.Windows.Forms.Button();
        button13 = new System.Windows.Forms.Button();
        dateTimePicker1 = new System.Windows.Forms.DateTimePicker();
        panel4 = new System.Windows.Forms.Panel();
        panel5 = new System.Windows.Forms.Panel();
        label8 = new System.Windows.Forms.Label();
        textBox7 = new System.Windows.Forms.TextBox();
        groupBox1 = new System.Windows.Forms.GroupBox();
        checkBox5 = new System.Windows.Forms.CheckBox();
        checkBox4 = new System.Windows.Forms.CheckBox();
        checkBox3 = new System.Windows.Forms.CheckBox();
        tabPage3 = new System.Windows.Forms.TabPage();
        splitContainer2 = new System.Windows.Forms.SplitContainer();
        panel7 = new System.Windows.Forms.Panel();
        panel11 = new System.Windows.Forms.Panel();
        panel10 = new System.Windows.Forms.Panel();
        textBox10 = new System.Windows.Forms.TextBox();
        button7 = new System.Windows.Forms.Button();
        button14 = new System.Windows.Forms.Button();
        button4 = new System.Windows.Forms.Button();
        textBox6 = new System.Windows.Forms.TextBox();
        label6 = new System.Windows.Forms.Label();
        panel9 = new System.Windows.Forms.Panel();
        dataGridView2 = new System.Windows.Forms.DataGridView();
        dataGridViewComboBoxColumn1 = new System.Windows.Forms.DataGridViewComboBoxColumn();
        dataGridViewImageColumn1 = new System.Windows.Forms.DataGridViewImageColumn();
        dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        dataGridViewButtonColumn1 = new System.Windows.Forms.DataGridViewButtonColumn();
        panel8 = new System.Windows.Forms.Panel();
        button1 = new System.Windows.Forms.Button();
        button2 = new System.Windows.Forms.Button();
        button3 = new System.Windows.Forms.Button();
        tabPage4 = new System.Windows.Forms.TabPage();
        panel12 = new System.Windows.Forms.Panel();
        dataGridView3 = new System.Windows.Forms.DataGridView();
        dataGridViewComboBoxColumn2 = new System.Windows.Forms.DataGridViewComboBoxColumn();
        dataGridViewImageColumn2 = new System.Windows.Forms.DataGridViewImageColumn();
        dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        dataGridViewButtonColumn2 = new System.Windows.Forms.DataGridViewButtonColumn();
        panel17 = new System.Windows.Forms.Panel();
        panel16 = new System.Windows.Forms.Panel();
        button23 = new System.Windows.Forms.Button();
        button24 = new System.Windows.Forms.Button();
        textBox12 = new System.Windows.Forms.TextBox();
        label12 = new System.Windows.Forms.Label();
        panel15 = new System.Windows.Forms.Panel();
        button25 = new System.Windows.Forms.Button();
        button26 = new System.Windows.Forms.Button();
        button27 = new System.Windows.Forms.Button();
        tabPage5 = new System.Windows.Forms.TabPage();
        panel18 = new System.Windows.Forms.Panel();
        textBox24 = new System.Windows.Forms.TextBox();
        panel19 = new System.Windows.Forms.Panel();
        textBox25 = new System.Windows.Forms.TextBox();
        label20 = new System.Windows.Forms.Label();
        label21 = new System.Windows.Forms.Label();
        panel20 = new System.Windows.Forms.Panel();
        button28 = new System.Windows.Forms.Button();
        button29 = new System.Windows.Forms.Button();
        button30 = new System.Windows.Forms.Button();
        panel21 = new System.Windows.Forms.Panel();
        panel22 = new System.Windows.Forms.Panel();
        textBox23 = new System.Windows.Forms.TextBox();
        label19 = new System.Windows.Forms.Label();
        checkBox10 = new System.Windows.Forms.CheckBox();
        textBox17 = new System.Windows.Forms.TextBox();
        label13 = new System.Windows.Forms.Label();
        checkBox6 = new System.Windows.Forms.CheckBox();
        panel23 = new System.Windows.Forms.Panel();
        label7 = new System.Windows.Forms.Label();
        checkBox2 = new System.Windows.Forms.CheckBox();
        checkBox8 = new System.Windows.Forms.CheckBox();
        textBox18 = new System.Windows.Forms.TextBox();
        label14 = new System.Windows.Forms.Label();
        panel24 = new System.Windows.Forms.Panel();
        checkBox11 = new System.Windows.Forms.CheckBox();
        checkBox9 = new System.Windows.Forms.CheckBox();
        textBox20 = new System.Windows.Forms.TextBox();
        label17 = new System.Windows.Forms.Label();
        textBox21 = new System.Windows.Forms.TextBox();
        label15 = new System.Windows.Forms.Label();
        textBox22 = new System.Windows.Forms.TextBox();
        label18 = new System.Windows.Forms.Label();
        textBox19 = new System.Windows.Forms.TextBox();
        label16 = new System.Windows.Forms.Label();
        dataGridViewImageColumn3 = new System.Windows.Forms.DataGridViewImageColumn();
        dataGridViewImageColumn4 = new System.Windows.Forms.DataGridViewImageColumn();
        textBox13 = new System.Windows.Forms.TextBox();
        button31 = new System.Windows.Forms.Button();
        menuStrip1.SuspendLayout();
        splitContainer1.Panel1.SuspendLayout();
        splitContainer1.Panel2.SuspendLayout();
        splitContainer1.SuspendLayout();
        tabControl1.SuspendLayout();
        tabPage1.SuspendLayout();
        panel2.SuspendLayout();
        panel1.SuspendLayout();
        panel13.SuspendLayout();
        tabPage2.SuspendLayout();
        panel14.SuspendLayout();
        panel3.SuspendLayout();
        panel6.SuspendLayout();
        panel4.SuspendLayout();
        panel5.SuspendLayout();
        groupBox1.SuspendLayout();
        tabPage3.SuspendLayout();
        splitContainer2.Panel1.SuspendLayout();
        splitContainer2.Panel2.SuspendLayout();
        splitContainer2.SuspendLayout();
        panel7.SuspendLayout();
        panel11.SuspendLayout();
        panel10.SuspendLayout();
        panel9.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)dataGridView2).BeginInit();
        panel8.SuspendLayout();
        tabPage4.SuspendLayout();
        panel12.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)dataGridView3).BeginInit();
        panel17.SuspendLayout();
        panel16.SuspendLayout();
        panel15.SuspendLayout();
        tabPage5.SuspendLayout();
        panel18.SuspendLayout();
        panel19.SuspendLayout();
        panel20.SuspendLayout();
        panel21.SuspendLayout();
        panel22.SuspendLayout();
        panel23.SuspendLayout();
        panel24.SuspendLayout();
        SuspendLayout();

        menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { toolStripMenuItem1 });
        menuStrip1.Location = new System.Drawing.Point(0, 0);
        menuStrip1.Name = StringResolver.Resolve(-148790135);
        menuStrip1.Size = new System.Drawing.Size(952, 24);
        menuStrip1.TabIndex = 1;
        menuStrip1.Text = StringResolver.Resolve(-148790135);

        toolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { toolStripMenuItem2, toolStripMenuItem3, toolStripMenuItem4 });
        toolStripMenuItem1.Name = StringResolver.Resolve(-148790082);
        toolStripMenuItem1.Size = new System.Drawing.Size(40, 20);
        toolStripMenuItem1.Text = StringResolver.Resolve(-148790181);

        toolStripMenuItem2.Name = StringResolver.Resolve(-148790185);
        toolStripMenuItem2.Size = new System.Drawing.Size(181, 22);
        toolStripMenuItem2.Text = StringResolver.Resolve(-148790154);
        toolStripMenuItem2.Click += toolStripMenuItem2_Click;

        toolStripMenuItem3.Name = StringResolver.Resolve(-148790175);
        toolStripMenuItem3.Size = new System.Drawing.Size(181, 22);
        toolStripMenuItem3.Text = StringResolver.Resolve(-148790271);
        toolStripMenuItem3.Click += toolStripMenuItem3_Click;

        toolStripMenuItem4.Name = StringResolver.Resolve(-148790223);
        toolStripMenuItem4.Size = new System.Drawing.Size(181, 22);
        toolStripMenuItem4.Text = StringResolver.Resolve(-148789812);
        toolStripMenuItem4.Click += toolStripMenuItem4_Click;

        splitContainer1.BackColor = System.Drawing.SystemColors.Control;
        splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
        splitContainer1.Location = new System.Drawing.Point(0, 24);
        splitContainer1.Name = StringResolver.Resolve(-148789778);
        splitContainer1.Panel1.Controls.Add(listView1);
        splitContainer1.Panel2.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
        splitContainer1.Panel2.Controls.Add(tabControl1);
        splitContainer1.Size = new System.Drawing.Size(952, 595);
        splitContainer1.SplitterDistance = 205;
        splitContainer1.TabIndex = 2;

        listView1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            columnHeader1, columnHeader2, columnHeader3, columnHeader4, columnHeader5, columnHeader6, columnHeader7, columnHeader8,
            columnHeader9, columnHeader10, columnHeader11, columnHeader12, columnHeader13, columnHeader14, columnHeader15, columnHeader16,
            columnHeader17, columnHeader18, columnHeader19, columnHeader20, columnHeader21, columnHeader22 });
        listView1.Dock = System.Windows.Forms.DockStyle.Fill;
        listView1.FullRowSelect = true;
        listView1.HideSelection = false;
        listView1.Location = new System.Drawing.Point(0, 0);
        listView1.MultiSelect = false;
        listView1.Name = StringResolver.Resolve(-148789872);
        listView1.Size = new System.Drawing.Size(205, 595);
        listView1.Sorting = System.Windows.Forms.SortOrder.Ascending;
        listView1.TabIndex = 0;
        listView1.UseCompatibleStateImageBehavior = false;
        listView1.View = System.Windows.Forms.View.Details;
        listView1.ColumnClick += listView1_ColumnClick;
        listView1.SelectedIndexChanged += listView1_SelectedIndexChanged;

        columnHeader1.Text = StringResolver.Resolve(-148789886);
        columnHeader1.Width = 200;
        columnHeader2.Text = StringResolver.Resolve(-148789825);
        columnHeader2.Width = 200;
        columnHeader3.Text = StringResolver.Resolve(-148789843);
        columnHeader3.Width = 150;
        columnHeader4.Text = StringResolver.Resolve(-148789933);
        columnHeader4.Width = 150;
        columnHeader5.Text = StringResolver.Resolve(-148789937);
        columnHeader5.Width = 150;
        columnHeader6.Text = StringResolver.Resolve(-148789892);
        columnHeader6.Width = 150;
        columnHeader7.Text = StringResolver.Resolve(-148789905);
        columnHeader7.Width = 150;
        columnHeader8.Text = StringResolver.Resolve(-148789986);
        columnHeader8.Width = 150;
        columnHeader9.Text = StringResolver.Resolve(-148790001);
        columnHeader9.Width = 150;
        columnHeader10.Text = StringResolver.Resolve(-148790011);
        columnHeader10.Width = 150;
        columnHeader11.Text = StringResolver.Resolve(-148789961);
        columnHeader11.Width = 150;
        columnHeader12.Text = StringResolver.Resolve(-148788517);
        columnHeader12.Width = 150;
        columnHeader13.Text = StringResolver.Resolve(-148788535);
        columnHeader13.Width = 150;
        columnHeader22.Text = StringResolver.Resolve(-148788488);
        columnHeader22.Width = 0;

        tabControl1.Appearance = System.Windows.Forms.TabAppearance.FlatButtons;
        tabControl1.Controls.Add(tabPage1);
        tabControl1.Controls.Add(tabPage2);
        tabControl1.Controls.Add(tabPage3);
        tabControl1.Controls.Add(tabPage4);
        tabControl1.Controls.Add(tabPage5);
        tabControl1.Cursor = System.Windows.Forms.Cursors.Hand;
        tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
        tabControl1.Location = new System.Drawing.Point(0, 0);
        tabControl1.Margin = new System.Windows.Forms.Padding(0);
        tabControl1.Name = StringResolver.Resolve(-148788503);
        tabControl1.SelectedIndex = 0;
        tabControl1.Size = new System.Drawing.Size(743, 595);
        tabControl1.TabIndex = 5;

        tabPage1.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
        tabPage1.Controls.Add(textBox9);
        tabPage1.Controls.Add(panel2);
        tabPage1.Controls.Add(panel1);
        tabPage1.Location = new System.Drawing.Point(4, 25);
        tabPage1.Margin = new System.Windows.Forms.Padding(0);
        tabPage1.Name = StringResolver.Resolve(-148788577);
        tabPage1.Size = new System.Drawing.Size(735, 566);
        tabPage1.TabIndex = 1;
        tabPage1.Text = StringResolver.Resolve(-148785504);

        textBox9.Dock = System.Windows.Forms.DockStyle.Fill;
        textBox9.Location = new System.Drawing.Point(0, 202);
        textBox9.Multiline = true;
        textBox9.Name = StringResolver.Resolve(-148788596);
        textBox9.ScrollBars = System.Windows.Forms.ScrollBars.Both;
        textBox9.Size = new System.Drawing.Size(735, 328);
        textBox9.TabIndex = 40;

        panel2.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
        panel2.Controls.Add(button10);
        panel2.Controls.Add(button11);
        panel2.Controls.Add(button12);
        panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
        panel2.Location = new System.Drawing.Point(0, 530);
        panel2.Margin = new System.Windows.Forms.Padding(0);
        panel2.Name = StringResolver.Resolve(-148788545);
        panel2.Size = new System.Drawing.Size(735, 36);
        panel2.TabIndex = 2;

        button10.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        button10.Location = new System.Drawing.Point(169, 6);
        button10.Name = StringResolver.Resolve(-148785693);
        button10.Size = new System.Drawing.Size(75, 23);
        button10.TabIndex = 31;
        button10.Text = StringResolver.Resolve(-148785763);
        button10.UseVisualStyleBackColor = true;
        button10.Click += button10_Click;

        button11.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        button11.Location = new System.Drawing.Point(88, 6);
        button11.Name = StringResolver.Resolve(-148785784);
        button11.Size = new System.Drawing.Size(75, 23);
        button11.TabIndex = 30;
        button11.Text = StringResolver.Resolve(-148785735);
        button11.UseVisualStyleBackColor = true;
        button11.Click += button11_Click;

        button12.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        button12.Location = new System.Drawing.Point(7, 6);
        button12.Name = StringResolver.Resolve(-148785749);
        button12.Size = new System.Drawing.Size(75, 23);
        button12.TabIndex = 29;
        button12.Text = StringResolver.Resolve(-148785830);
        button12.UseVisualStyleBackColor = true;
        button12.Click += button12_Click;

        panel1.Controls.Add(textBox8);
        panel1.Controls.Add(label9);
        panel1.Controls.Add(checkBox1);
        panel1.Controls.Add(button8);
        panel1.Controls.Add(button9);
        panel1.Controls.Add(panel13);
        panel1.Controls.Add(checkBox7);
        panel1.Controls.Add(textBox5);
        panel1.Controls.Add(label5);
        panel1.Controls.Add(button5);
        panel1.Controls.Add(button6);
        panel1.Controls.Add(textBox4);
        panel1.Controls.Add(textBox3);
        panel1.Controls.Add(textBox2);
        panel1.Controls.Add(label4);
        panel1.Controls.Add(label3);
        panel1.Controls.Add(label2);
        panel1.Controls.Add(label1);
        panel1.Dock = System.Windows.Forms.DockStyle.Top;
        panel1.Location = new System.Drawing.Point(0, 0);
        panel1.Name = StringResolver.Resolve(-148784980);
        panel1.Size = new System.Drawing.Size(735, 202);
        panel1.TabIndex = 0;

        textBox8.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        textBox8.Location = new System.Drawing.Point(134, 119);
        textBox8.Name = StringResolver.Resolve(-148784932);
        textBox8.Size = new System.Drawing.Size(273, 20);
        textBox8.TabIndex = 31;

        label9.AutoSize = true;
        label9.Location = new System.Drawing.Point(8, 120);
        label9.Name = StringResolver.Resolve(-148786113);
        label9.Size = new System.Drawing.Size(29, 13);
        label9.TabIndex = 39;
        label9.Text = StringResolver.Resolve(-148784973);

        checkBox1.AutoSize = true;
        checkBox1.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
        checkBox1.Location = new System.Drawing.Point(62, 66);
        checkBox1.Name = StringResolver.Resolve(-148788568);
        checkBox1.RightToLeft = System.Windows.Forms.RightToLeft.No;
        checkBox1.Size = new System.Drawing.Size(70, 17);
        checkBox1.TabIndex = 38;
        checkBox1.Text = StringResolver.Resolve(-148788648);
        checkBox1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        checkBox1.UseVisualStyleBackColor = true;

        button8.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        button8.Font = new System.Drawing.Font(StringResolver.Resolve(-148785961), 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        button8.Location = new System.Drawing.Point(491, 37);
        button8.Name = StringResolver.Resolve(-148788661);
        button8.Size = new System.Drawing.Size(82, 23);
        button8.TabIndex = 36;
        button8.Text = StringResolver.Resolve(-148788612);
        button8.UseVisualStyleBackColor = true;
        button8.Click += button8_Click;

        button9.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        button9.Font = new System.Drawing.Font(StringResolver.Resolve(-148785961), 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        button9.Location = new System.Drawing.Point(491, 65);
        button9.Name = StringResolver.Resolve(-148788640);
        button9.Size = new System.Drawing.Size(82, 23);
        button9.TabIndex = 35;
        button9.Text = StringResolver.Resolve(-148788720);
        button9.UseVisualStyleBackColor = true;
        button9.Click += button9_Click;

        panel13.Controls.Add(button16);
        panel13.Controls.Add(button17);
        panel13.Controls.Add(textBox11);
        panel13.Controls.Add(label10);
        panel13.Location = new System.Drawing.Point(4, 144);
        panel13.Name = StringResolver.Resolve(-148788729);
        panel13.Size = new System.Drawing.Size(556, 32);
        panel13.TabIndex = 34;

        button16.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        button16.Font = new System.Drawing.Font(StringResolver.Resolve(-148785961), 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        button16.Location = new System.Drawing.Point(434, 5);
        button16.Name = StringResolver.Resolve(-148788694);
        button16.Size = new System.Drawing.Size(47, 23);
        button16.TabIndex = 37;
        button16.Text = StringResolver.Resolve(-148788269);
        button16.UseVisualStyleBackColor = true;
        button16.Click += button16_Click;

        button17.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        button17.Font = new System.Drawing.Font(StringResolver.Resolve(-148785961), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        button17.Location = new System.Drawing.Point(405, 5);
        button17.Name = StringResolver.Resolve(-148788273);
        button17.Size = new System.Drawing.Size(28, 23);
        button17.TabIndex = 36;
        button17.Text = StringResolver.Resolve(-148788233);
        button17.UseVisualStyleBackColor = true;
        button17.Click += button17_Click;

        textBox11.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
        textBox11.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        textBox11.Enabled = false;
        textBox11.Location = new System.Drawing.Point(130, 5);
        textBox11.Name = StringResolver.Resolve(-148788243);
        textBox11.Size = new System.Drawing.Size(273, 20);
        textBox11.TabIndex = 35;

        label10.AutoSize = true;
        label10.Location = new System.Drawing.Point(3, 8);
        label10.Name = StringResolver.Resolve(-148788338);
        label10.Size = new System.Drawing.Size(123, 13);
        label10.TabIndex = 34;
        label10.Text = StringResolver.Resolve(-148788296);

        checkBox7.AutoSize = true;
        checkBox7.Location = new System.Drawing.Point(418, 96);
        checkBox7.Name = StringResolver.Resolve(-148788390);
        checkBox7.Size = new System.Drawing.Size(148, 17);
        checkBox7.TabIndex = 29;
        checkBox7.Text = StringResolver.Resolve(-148788406);
        checkBox7.UseVisualStyleBackColor = true;

        textBox5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        textBox5.Location = new System.Drawing.Point(135, 93);
        textBox5.Name = StringResolver.Resolve(-148788362);
        textBox5.Size = new System.Drawing.Size(273, 20);
        textBox5.TabIndex = 27;

        label5.AutoSize = true;
        label5.Location = new System.Drawing.Point(7, 95);
        label5.Name = StringResolver.Resolve(-148788462);
        label5.Size = new System.Drawing.Size(101, 13);
        label5.TabIndex = 26;
        label5.Text = StringResolver.Resolve(-148788468);

        button5.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        button5.Font = new System.Drawing.Font(StringResolver.Resolve(-148785961), 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        button5.Location = new System.Drawing.Point(438, 65);
        button5.Name = StringResolver.Resolve(-148788437);
        button5.Size = new System.Drawing.Size(47, 23);
        button5.TabIndex = 25;
        button5.Text = StringResolver.Resolve(-148788269);
        button5.UseVisualStyleBackColor = true;
        button5.Click += button5_Click;

        button6.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        button6.Font = new System.Drawing.Font(StringResolver.Resolve(-148785961), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        button6.Location = new System.Drawing.Point(409, 65);
        button6.Name = StringResolver.Resolve(-148789030);
        button6.Size = new System.Drawing.Size(28, 23);
        button6.TabIndex = 24;
        button6.Text = StringResolver.Resolve(-148788233);
        button6.UseVisualStyleBackColor = true;
        button6.Click += button6_Click;

        textBox4.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
        textBox4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        textBox4.Enabled = false;
        textBox4.Location = new System.Drawing.Point(134, 65);
        textBox4.Name = StringResolver.Resolve(-148789036);
        textBox4.Size = new System.Drawing.Size(273, 20);
        textBox4.TabIndex = 23;

        textBox3.BackColor = System.Drawing.SystemColors.InactiveBorder;
        textBox3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        textBox3.Enabled = false;
        textBox3.Location = new System.Drawing.Point(134, 13);
        textBox3.Name = StringResolver.Resolve(-148789052);
        textBox3.Size = new System.Drawing.Size(273, 20);
        textBox3.TabIndex = 19;

        textBox2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        textBox2.Location = new System.Drawing.Point(134, 39);
        textBox2.Name = StringResolver.Resolve(-148789004);
        textBox2.Size = new System.Drawing.Size(273, 20);
        textBox2.TabIndex = 17;

        label4.AutoSize = true;
        label4.Location = new System.Drawing.Point(8, 184);
        label4.Name = StringResolver.Resolve(-148789095);
        label4.Size = new System.Drawing.Size(35, 13);
        label4.TabIndex = 15;
        label4.Text = StringResolver.Resolve(-148789933);

        label3.AutoSize = true;
        label3.Location = new System.Drawing.Point(7, 68);
        label3.Name = StringResolver.Resolve(-148789109);
        label3.Size = new System.Drawing.Size(60, 13);
        label3.TabIndex = 14;
        label3.Text = StringResolver.Resolve(-148791266);

        label2.AutoSize = true;
        label2.Location = new System.Drawing.Point(7, 39);
        label2.Name = StringResolver.Resolve(-148789063);
        label2.Size = new System.Drawing.Size(72, 13);
        label2.TabIndex = 11;
        label2.Text = StringResolver.Resolve(-148786636);

        label1.AutoSize = true;
        label1.Location = new System.Drawing.Point(7, 15);
        label1.Name = StringResolver.Resolve(-148785018);
        label1.Size = new System.Drawing.Size(40, 13);
        label1.TabIndex = 10;
        label1.Text = StringResolver.Resolve(-148789886);

        tabPage2.Controls.Add(panel14);
        tabPage2.Controls.Add(panel3);
        tabPage2.Controls.Add(panel4);
        tabPage2.Location = new System.Drawing.Point(4, 25);
        tabPage2.Name = StringResolver.Resolve(-148789078);
        tabPage2.Padding = new System.Windows.Forms.Padding(3);
        tabPage2.Size = new System.Drawing.Size(735, 566);
        tabPage2.TabIndex = 3;
        tabPage2.Text = StringResolver.Resolve(-148789154);
        tabPage2.UseVisualStyleBackColor = true;

        panel14.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
        panel14.Controls.Add(button18);
        panel14.Controls.Add(button19);
        panel14.Controls.Add(button20);
        panel14.Dock = System.Windows.Forms.DockStyle.Bottom;
        panel14.Location = new System.Drawing.Point(3, 524);
        panel14.Margin = new System.Windows.Forms.Padding(0);
        panel14.Name = StringResolver.Resolve(-148789169);
        panel14.Size = new System.Drawing.Size(729, 39);
        panel14.TabIndex = 40;

        button18.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        button18.Location = new System.Drawing.Point(169, 8);
        button18.Name = StringResolver.Resolve(-148789127);
        button18.Size = new System.Drawing.Size(75, 23);
        button18.TabIndex = 31;
        button18.Text = StringResolver.Resolve(-148785763);
        button18.UseVisualStyleBackColor = true;
        button18.Click += button10_Click;

        button19.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        button19.Location = new System.Drawing.Point(88, 8);
        button19.Name = StringResolver.Resolve(-148789141);
        button19.Size = new System.Drawing.Size(75, 23);
        button19.TabIndex = 30;
        button19.Text = StringResolver.Resolve(-148785735);
        button19.UseVisualStyleBackColor = true;
        button19.Click += button11_Click;

        button20.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        button20.Location = new System.Drawing.Point(7, 8);
        button20.Name = StringResolver.Resolve(-148789147);
        button20.Size = new System.Drawing.Size(75, 23);
        button20.TabIndex = 29;
        button20.Text = StringResolver.Resolve(-148785830);
        button20.UseVisualStyleBackColor = true;
        button20.Click += button12_Click;

        panel3.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
        panel3.Controls.Add(listView2);
        panel3.Controls.Add(panel6);
        panel3.Dock = System.Windows.Forms.DockStyle.Fill;
        panel3.Location = new System.Drawing.Point(3, 125);
        panel3.Margin = new System.Windows.Forms.Padding(0);
        panel3.Name = StringResolver.Resolve(-148789225);
        panel3.Size = new System.Drawing.Size(729, 438);
        panel3.TabIndex = 39;

        listView2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        listView2.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { columnHeader23, columnHeader24 });
        listView2.Dock = System.Windows.Forms.DockStyle.Fill;
        listView2.Location = new System.Drawing.Point(0, 34);
        listView2.Name = StringResolver.Resolve(-148789247);
        listView2.Size = new System.Drawing.Size(729, 404);
        listView2.TabIndex = 34;
        listView2.UseCompatibleStateImageBehavior = false;
        listView2.View = System.Windows.Forms.View.Details;

        columnHeader23.Text = StringResolver.Resolve(-148789197);
        columnHeader23.Width = 284;
        columnHeader24.Text = StringResolver.Resolve(-148789210);
        columnHeader24.Width = 298;

        panel6.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
        panel6.Controls.Add(label11);
        panel6.Controls.Add(button15);
        panel6.Controls.Add(button13);
        panel6.Controls.Add(dateTimePicker1);
        panel6.Dock = System.Windows.Forms.DockStyle.Top;
        panel6.Location = new System.Drawing.Point(0, 0);
        panel6.Margin = new System.Windows.Forms.Padding(0);
        panel6.Name = StringResolver.Resolve(-148788777);
        panel6.Size = new System.Drawing.Size(729, 34);
        panel6.TabIndex = 36;

        label11.AutoSize = true;
        label11.Location = new System.Drawing.Point(4, 7);
        label11.Name = StringResolver.Resolve(-148788799);
        label11.Size = new System.Drawing.Size(70, 13);
        label11.TabIndex = 40;
        label11.Text = StringResolver.Resolve(-148788749);

        button15.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        button15.Font = new System.Drawing.Font(StringResolver.Resolve(-148785961), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        button15.Location = new System.Drawing.Point(216, 6);
        button15.Name = StringResolver.Resolve(-148788761);
        button15.Size = new System.Drawing.Size(28, 23);
        button15.TabIndex = 38;
        button15.Text = StringResolver.Resolve(-148788844);
        button15.UseVisualStyleBackColor = true;
        button15.Click += button15_Click;

        button13.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        button13.Font = new System.Drawing.Font(StringResolver.Resolve(-148785961), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        button13.Location = new System.Drawing.Point(182, 6);
        button13.Name = StringResolver.Resolve(-148788852);
        button13.Size = new System.Drawing.Size(28, 23);
        button13.TabIndex = 37;
        button13.Text = StringResolver.Resolve(-148785671);
        button13.UseVisualStyleBackColor = true;
        button13.Click += button13_Click;

        dateTimePicker1.CustomFormat = StringResolver.Resolve(-148788803);
        dateTimePicker1.Format = System.Windows.Forms.DateTimePickerFormat.Time;
        dateTimePicker1.Location = new System.Drawing.Point(80, 7);
        dateTimePicker1.Name = StringResolver.Resolve(-148788823);
        dateTimePicker1.ShowUpDown = true;
        dateTimePicker1.Size = new System.Drawing.Size(96, 20);
        dateTimePicker1.TabIndex = 36;
        dateTimePicker1.Value = new System.DateTime(2013, 1, 13, 0, 0, 0, 0);

        panel4.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
        panel4.Controls.Add(panel5);
        panel4.Cursor = System.Windows.Forms.Cursors.Default;
        panel4.Dock = System.Windows.Forms.DockStyle.Top;
        panel4.Location = new System.Drawing.Point(3, 3);
        panel4.Margin = new System.Windows.Forms.Padding(0);
        panel4.Name = StringResolver.Resolve(-148788898);
        panel4.Size = new System.Drawing.Size(729, 122);
        panel4.TabIndex = 4;

        panel5.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
        panel5.Controls.Add(label8);
        panel5.Controls.Add(textBox7);
        panel5.Controls.Add(groupBox1);
        panel5.Dock = System.Windows.Forms.DockStyle.Left;
        panel5.Location = new System.Drawing.Point(0, 0);
        panel5.Margin = new System.Windows.Forms.Padding(0);
        panel5.Name = StringResolver.Resolve(-148788920);
        panel5.Size = new System.Drawing.Size(350, 122);
        panel5.TabIndex = 39;

        label8.AutoSize = true;
        label8.Location = new System.Drawing.Point(3, 91);
        label8.Name = StringResolver.Resolve(-148788870);
        label8.Size = new System.Drawing.Size(86, 13);
        label8.TabIndex = 42;
        label8.Text = StringResolver.Resolve(-148788876);

        textBox7.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        textBox7.Location = new System.Drawing.Point(89, 89);
        textBox7.Name = StringResolver.Resolve(-148788961);
        textBox7.Size = new System.Drawing.Size(252, 20);
        textBox7.TabIndex = 41;

        groupBox1.Controls.Add(checkBox5);
        groupBox1.Controls.Add(checkBox4);
        groupBox1.Controls.Add(checkBox3);
        groupBox1.Location = new System.Drawing.Point(6, 6);
        groupBox1.Name = StringResolver.Resolve(-148788988);
        groupBox1.Size = new System.Drawing.Size(335, 79);
        groupBox1.TabIndex = 32;
        groupBox1.TabStop = false;
        groupBox1.Text = StringResolver.Resolve(-148788940);

        checkBox5.AutoSize = true;
        checkBox5.Location = new System.Drawing.Point(10, 57);
        checkBox5.Name = StringResolver.Resolve(-148787498);
        checkBox5.Size = new System.Drawing.Size(120, 17);
        checkBox5.TabIndex = 2;
        checkBox5.Text = StringResolver.Resolve(-148787462);
        checkBox5.UseVisualStyleBackColor = true;

        checkBox4.AutoSize = true;
        checkBox4.Location = new System.Drawing.Point(10, 37);
        checkBox4.Name = StringResolver.Resolve(-148787486);
        checkBox4.Size = new System.Drawing.Size(124, 17);
        checkBox4.TabIndex = 1;
        checkBox4.Text = StringResolver.Resolve(-148787562);
        checkBox4.UseVisualStyleBackColor = true;

        checkBox3.AutoSize = true;
        checkBox3.Location = new System.Drawing.Point(10, 17);
        checkBox3.Name = StringResolver.Resolve(-148787524);
        checkBox3.Size = new System.Drawing.Size(124, 17);
        checkBox3.TabIndex = 0;
        checkBox3.Text = StringResolver.Resolve(-148787552);
        checkBox3.UseVisualStyleBackColor = true;

        tabPage3.Controls.Add(splitContainer2);
        tabPage3.Controls.Add(panel8);
        tabPage3.Location = new System.Drawing.Point(4, 25);
        tabPage3.Margin = new System.Windows.Forms.Padding(0);
        tabPage3.Name = StringResolver.Resolve(-148787634);
        tabPage3.Size = new System.Drawing.Size(735, 566);
        tabPage3.TabIndex = 2;
        tabPage3.Text = StringResolver.Resolve(-148787588);
        tabPage3.UseVisualStyleBackColor = true;

        splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
        splitContainer2.IsSplitterFixed = true;
        splitContainer2.Location = new System.Drawing.Point(0, 0);
        splitContainer2.Name = StringResolver.Resolve(-148787604);
        splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
        splitContainer2.Panel1.Controls.Add(panel7);
        splitContainer2.Panel2.Controls.Add(panel9);
        splitContainer2.Size = new System.Drawing.Size(735, 527);
        splitContainer2.SplitterDistance = 32;
        splitContainer2.TabIndex = 7;

        panel7.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
        panel7.Controls.Add(panel11);
        panel7.Dock = System.Windows.Forms.DockStyle.Fill;
        panel7.Location = new System.Drawing.Point(0, 0);
        panel7.Margin = new System.Windows.Forms.Padding(0);
        panel7.Name = StringResolver.Resolve(-148785236);
        panel7.Size = new System.Drawing.Size(735, 32);
        panel7.TabIndex = 7;

        panel11.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
        panel11.Controls.Add(panel10);
        panel11.Controls.Add(textBox6);
        panel11.Controls.Add(label6);
        panel11.Cursor = System.Windows.Forms.Cursors.Arrow;
        panel11.Dock = System.Windows.Forms.DockStyle.Top;
        panel11.Location = new System.Drawing.Point(0, 0);
        panel11.Margin = new System.Windows.Forms.Padding(0);
        panel11.Name = StringResolver.Resolve(-148785958);
        panel11.Size = new System.Drawing.Size(735, 30);
        panel11.TabIndex = 45;

        panel10.Controls.Add(textBox10);
        panel10.Controls.Add(button7);
        panel10.Controls.Add(button14);
        panel10.Controls.Add(button4);
        panel10.Dock = System.Windows.Forms.DockStyle.Right;
        panel10.Location = new System.Drawing.Point(311, 0);
        panel10.Name = StringResolver.Resolve(-148785998);
        panel10.Size = new System.Drawing.Size(424, 30);
        panel10.TabIndex = 47;

        textBox10.BackColor = System.Drawing.SystemColors.InactiveBorder;
        textBox10.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        textBox10.Enabled = false;
        textBox10.Location = new System.Drawing.Point(121, 5);
        textBox10.Name = StringResolver.Resolve(-148787690);
        textBox10.Size = new System.Drawing.Size(26, 20);
        textBox10.TabIndex = 47;
        textBox10.Visible = false;

        button7.Cursor = System.Windows.Forms.Cursors.Hand;
        button7.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        button7.Location = new System.Drawing.Point(3, 5);
        button7.Name = StringResolver.Resolve(-148787654);
        button7.Size = new System.Drawing.Size(112, 23);
        button7.TabIndex = 35;
        button7.Text = StringResolver.Resolve(-148787666);
        button7.UseVisualStyleBackColor = true;
        button7.Click += button7_Click;

        button14.Cursor = System.Windows.Forms.Cursors.Hand;
        button14.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        button14.Location = new System.Drawing.Point(186, 4);
        button14.Name = StringResolver.Resolve(-148787236);
        button14.Size = new System.Drawing.Size(112, 23);
        button14.TabIndex = 34;
        button14.Text = StringResolver.Resolve(-148787264);
        button14.UseVisualStyleBackColor = true;
        button14.Click += button14_Click;

        button4.Cursor = System.Windows.Forms.Cursors.Hand;
        button4.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        button4.Location = new System.Drawing.Point(304, 4);
        button4.Name = StringResolver.Resolve(-148787220);
        button4.Size = new System.Drawing.Size(112, 23);
        button4.TabIndex = 33;
        button4.Text = StringResolver.Resolve(-148787308);
        button4.UseVisualStyleBackColor = true;
        button4.Click += button4_Click;

        textBox6.BackColor = System.Drawing.SystemColors.InactiveBorder;
        textBox6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        textBox6.Enabled = false;
        textBox6.Location = new System.Drawing.Point(111, 5);
        textBox6.Name = StringResolver.Resolve(-148787268);
        textBox6.Size = new System.Drawing.Size(164, 20);
        textBox6.TabIndex = 46;

        label6.AutoSize = true;
        label6.Location = new System.Drawing.Point(4, 7);
        label6.Name = StringResolver.Resolve(-148787366);
        label6.Size = new System.Drawing.Size(101, 13);
        label6.TabIndex = 45;
        label6.Text = StringResolver.Resolve(-148788468);

        panel9.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
        panel9.Controls.Add(dataGridView2);
        panel9.Cursor = System.Windows.Forms.Cursors.Arrow;
        panel9.Dock = System.Windows.Forms.DockStyle.Fill;
        panel9.Location = new System.Drawing.Point(0, 0);
        panel9.Margin = new System.Windows.Forms.Padding(0);
        panel9.Name = StringResolver.Resolve(-148787372);
        panel9.Size = new System.Drawing.Size(735, 491);
        panel9.TabIndex = 7;

        dataGridView2.BackgroundColor = System.Drawing.SystemColors.ActiveCaptionText;
        dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
        dataGridViewCellStyle1.Font = new System.Drawing.Font(StringResolver.Resolve(-148785961), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
        dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
        dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
        dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
        dataGridView2.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
        dataGridView2.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        dataGridView2.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            dataGridViewComboBoxColumn1, dataGridViewImageColumn1, dataGridViewTextBoxColumn1, dataGridViewButtonColumn1 });
        dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
        dataGridViewCellStyle2.Font = new System.Drawing.Font(StringResolver.Resolve(-148785961), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
        dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
        dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
        dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
        dataGridView2.DefaultCellStyle = dataGridViewCellStyle2;
        dataGridView2.Dock = System.Windows.Forms.DockStyle.Fill;
        dataGridView2.Location = new System.Drawing.Point(0, 0);
        dataGridView2.Name = StringResolver.Resolve(-148787386);
        dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
        dataGridViewCellStyle3.Font = new System.Drawing.Font(StringResolver.Resolve(-148785961), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
        dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
        dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
        dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
        dataGridView2.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
        dataGridView2.Size = new System.Drawing.Size(735, 491);
        dataGridView2.TabIndex = 0;
        dataGridView2.CellClick += dataGridView2_CellClick;
        dataGridView2.EditingControlShowing += dataGridView2_EditingControlShowing;
        dataGridView2.RowsAdded += dataGridView2_RowsAdded;

        dataGridViewComboBoxColumn1.Frozen = true;
        dataGridViewComboBoxColumn1.HeaderText = StringResolver.Resolve(-148787339);
        dataGridViewComboBoxColumn1.Name = StringResolver.Resolve(-148790478);
        dataGridViewComboBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
        dataGridViewComboBoxColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
        dataGridViewComboBoxColumn1.Width = 300;

        dataGridViewImageColumn1.Frozen = true;
        dataGridViewImageColumn1.HeaderText = StringResolver.Resolve(-148787428);
        dataGridViewImageColumn1.Image = Resources2.GetImage();
        dataGridViewImageColumn1.Name = StringResolver.Resolve(-148790492);
        dataGridViewImageColumn1.ReadOnly = true;
        dataGridViewImageColumn1.Width = 51;

        dataGridViewTextBoxColumn1.Frozen = true;
        dataGridViewTextBoxColumn1.HeaderText = StringResolver.Resolve(-148787444);
        dataGridViewTextBoxColumn1.Name = StringResolver.Resolve(-148784281);
        dataGridViewTextBoxColumn1.Width = 300;

        dataGridViewButtonColumn1.Frozen = true;
        dataGridViewButtonColumn1.HeaderText = StringResolver.Resolve(-148790034);
        dataGridViewButtonColumn1.Name = StringResolver.Resolve(-148790034);
        dataGridViewButtonColumn1.ReadOnly = true;
        dataGridViewButtonColumn1.Text = StringResolver.Resolve(-148790034);
        dataGridViewButtonColumn1.UseColumnTextForButtonValue = true;
        dataGridViewButtonColumn1.Width = 50;

        panel8.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
        panel8.Controls.Add(button1);
        panel8.Controls.Add(button2);
        panel8.Controls.Add(button3);
        panel8.Cursor = System.Windows.Forms.Cursors.Arrow;
        panel8.Dock = System.Windows.Forms.DockStyle.Bottom;
        panel8.Location = new System.Drawing.Point(0, 527);
        panel8.Margin = new System.Windows.Forms.Padding(0);
        panel8.Name = StringResolver.Resolve(-148785679);
        panel8.Size = new System.Drawing.Size(735, 39);
        panel8.TabIndex = 4;

        button1.Cursor = System.Windows.Forms.Cursors.Hand;
        button1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        button1.Location = new System.Drawing.Point(169, 8);
        button1.Name = StringResolver.Resolve(-148787401);
        button1.Size = new System.Drawing.Size(75, 23);
        button1.TabIndex = 31;
        button1.Text = StringResolver.Resolve(-148785763);
        button1.UseVisualStyleBackColor = true;
        button1.Click += button10_Click;

        button2.Cursor = System.Windows.Forms.Cursors.Hand;
        button2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        button2.Location = new System.Drawing.Point(88, 8);
        button2.Name = StringResolver.Resolve(-148787418);
        button2.Size = new System.Drawing.Size(75, 23);
        button2.TabIndex = 30;
        button2.Text = StringResolver.Resolve(-148785735);
        button2.UseVisualStyleBackColor = true;
        button2.Click += button11_Click;

        button3.Cursor = System.Windows.Forms.Cursors.Hand;
        button3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        button3.Location = new System.Drawing.Point(7, 8);
        button3.Name = StringResolver.Resolve(-148788012);
        button3.Size = new System.Drawing.Size(75, 23);
        button3.TabIndex = 29;
        button3.Text = StringResolver.Resolve(-148785830);
        button3.UseVisualStyleBackColor = true;
        button3.Click += button12_Click;

        tabPage4.Controls.Add(panel12);
        tabPage4.Controls.Add(panel15);
        tabPage4.Location = new System.Drawing.Point(4, 25);
        tabPage4.Name = StringResolver.Resolve(-148788028);
        tabPage4.Size = new System.Drawing.Size(735, 566);
        tabPage4.TabIndex = 4;
        tabPage4.Text = StringResolver.Resolve(-148787989);
        tabPage4.UseVisualStyleBackColor = true;

        panel12.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
        panel12.Controls.Add(dataGridView3);
        panel12.Controls.Add(panel17);
        panel12.Dock = System.Windows.Forms.DockStyle.Fill;
        panel12.Location = new System.Drawing.Point(0, 0);
        panel12.Margin = new System.Windows.Forms.Padding(0);
        panel12.Name = StringResolver.Resolve(-148788072);
        panel12.Size = new System.Drawing.Size(735, 527);
        panel12.TabIndex = 6;

        dataGridView3.BackgroundColor = System.Drawing.SystemColors.ActiveCaptionText;
        dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
        dataGridViewCellStyle4.Font = new System.Drawing.Font(StringResolver.Resolve(-148785961), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
        dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
        dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
        dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
        dataGridView3.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle4;
        dataGridView3.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        dataGridView3.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            dataGridViewComboBoxColumn2, dataGridViewImageColumn2, dataGridViewTextBoxColumn2, dataGridViewButtonColumn2 });
        dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Window;
        dataGridViewCellStyle5.Font = new System.Drawing.Font(StringResolver.Resolve(-148785961), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.ControlText;
        dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
        dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
        dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
        dataGridView3.DefaultCellStyle = dataGridViewCellStyle5;
        dataGridView3.Dock = System.Windows.Forms.DockStyle.Fill;
        dataGridView3.Location = new System.Drawing.Point(0, 31);
        dataGridView3.Name = StringResolver.Resolve(-148788086);
        dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Control;
        dataGridViewCellStyle6.Font = new System.Drawing.Font(StringResolver.Resolve(-148785961), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        dataGridViewCellStyle6.ForeColor = System.Drawing.SystemColors.WindowText;
        dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Highlight;
        dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
        dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
        dataGridView3.RowHeadersDefaultCellStyle = dataGridViewCellStyle6;
        dataGridView3.Size = new System.Drawing.Size(735, 496);
        dataGridView3.TabIndex = 44;
        dataGridView3.CellClick += dataGridView3_CellClick;
        dataGridView3.EditingControlShowing += dataGridView3_EditingControlShowing;
        dataGridView3.RowsAdded += dataGridView3_RowsAdded;

        dataGridViewComboBoxColumn2.Frozen = true;
        dataGridViewComboBoxColumn2.HeaderText = StringResolver.Resolve(-148787339);
        dataGridViewComboBoxColumn2.Name = StringResolver.Resolve(-148791088);
        dataGridViewComboBoxColumn2.Resizable = System.Windows.Forms.DataGridViewTriState.True;
        dataGridViewComboBoxColumn2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
        dataGridViewComboBoxColumn2.Width = 300;

        dataGridViewImageColumn2.Frozen = true;
        dataGridViewImageColumn2.HeaderText = StringResolver.Resolve(-148787428);
        dataGridViewImageColumn2.Image = Resources2.GetImage();
        dataGridViewImageColumn2.Name = StringResolver.Resolve(-148791041);
        dataGridViewImageColumn2.ReadOnly = true;
        dataGridViewImageColumn2.Width = 51;

        dataGridViewTextBoxColumn2.Frozen = true;
        dataGridViewTextBoxColumn2.HeaderText = StringResolver.Resolve(-148787444);
        dataGridViewTextBoxColumn2.Name = StringResolver.Resolve(-148791060);
        dataGridViewTextBoxColumn2.Width = 300;

        dataGridViewButtonColumn2.Frozen = true;
        dataGridViewButtonColumn2.HeaderText = StringResolver.Resolve(-148790034);
        dataGridViewButtonColumn2.Name = StringResolver.Resolve(-148790117);
        dataGridViewButtonColumn2.ReadOnly = true;
        dataGridViewButtonColumn2.Text = StringResolver.Resolve(-148790034);
        dataGridViewButtonColumn2.UseColumnTextForButtonValue = true;
        dataGridViewButtonColumn2.Width = 50;

        panel17.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
        panel17.Controls.Add(panel16);
        panel17.Controls.Add(textBox12);
        panel17.Controls.Add(label12);
        panel17.Dock = System.Windows.Forms.DockStyle.Top;
        panel17.Location = new System.Drawing.Point(0, 0);
        panel17.Name = StringResolver.Resolve(-148788046);
        panel17.Size = new System.Drawing.Size(735, 31);
        panel17.TabIndex = 43;

        panel16.Controls.Add(textBox13);
        panel16.Controls.Add(button31);
        panel16.Controls.Add(button23);
        panel16.Controls.Add(button24);
        panel16.Dock = System.Windows.Forms.DockStyle.Right;
        panel16.Location = new System.Drawing.Point(277, 0);
        panel16.Name = StringResolver.Resolve(-148786095);
        panel16.Size = new System.Drawing.Size(458, 31);
        panel16.TabIndex = 48;

        button23.Cursor = System.Windows.Forms.Cursors.Hand;
        button23.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        button23.Location = new System.Drawing.Point(225, 3);
        button23.Name = StringResolver.Resolve(-148788052);
        button23.Size = new System.Drawing.Size(112, 23);
        button23.TabIndex = 34;
        button23.Text = StringResolver.Resolve(-148787264);
        button23.UseVisualStyleBackColor = true;
        button23.Click += button23_Click;

        button24.Cursor = System.Windows.Forms.Cursors.Hand;
        button24.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        button24.Location = new System.Drawing.Point(343, 3);
        button24.Name = StringResolver.Resolve(-148788139);
        button24.Size = new System.Drawing.Size(112, 23);
        button24.TabIndex = 33;
        button24.Text = StringResolver.Resolve(-148787308);
        button24.UseVisualStyleBackColor = true;
        button24.Click += button24_Click;

        textBox12.BackColor = System.Drawing.SystemColors.Window;
        textBox12.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        textBox12.Location = new System.Drawing.Point(103, 6);
        textBox12.Name = StringResolver.Resolve(-148788110);
        textBox12.Size = new System.Drawing.Size(168, 20);
        textBox12.TabIndex = 44;

        label12.AutoSize = true;
        label12.Location = new System.Drawing.Point(4, 8);
        label12.Name = StringResolver.Resolve(-148788205);
        label12.Size = new System.Drawing.Size(101, 13);
        label12.TabIndex = 43;
        label12.Text = StringResolver.Resolve(-148788468);

        panel15.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
        panel15.Controls.Add(button25);
        panel15.Controls.Add(button26);
        panel15.Controls.Add(button27);
        panel15.Dock = System.Windows.Forms.DockStyle.Bottom;
        panel15.Location = new System.Drawing.Point(0, 527);
        panel15.Margin = new System.Windows.Forms.Padding(0);
        panel15.Name = StringResolver.Resolve(-148788211);
        panel15.Size = new System.Drawing.Size(735, 39);
        panel15.TabIndex = 43;

        button25.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        button25.Location = new System.Drawing.Point(169, 8);
        button25.Name = StringResolver.Resolve(-148788161);
        button25.Size = new System.Drawing.Size(75, 23);
        button25.TabIndex = 31;
        button25.Text = StringResolver.Resolve(-148785763);
        button25.UseVisualStyleBackColor = true;
        button25.Click += button10_Click;

        button26.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        button26.Location = new System.Drawing.Point(88, 8);
        button26.Name = StringResolver.Resolve(-148788190);
        button26.Size = new System.Drawing.Size(75, 23);
        button26.TabIndex = 30;
        button26.Text = StringResolver.Resolve(-148785735);
        button26.UseVisualStyleBackColor = true;
        button26.Click += button11_Click;

        button27.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        button27.Location = new System.Drawing.Point(7, 8);
        button27.Name = StringResolver.Resolve(-148787756);
        button27.Size = new System.Drawing.Size(75, 23);
        button27.TabIndex = 29;
        button27.Text = StringResolver.Resolve(-148785830);
        button27.UseVisualStyleBackColor = true;
        button27.Click += button12_Click;

        tabPage5.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
        tabPage5.Controls.Add(panel18);
        tabPage5.Controls.Add(panel20);
        tabPage5.Controls.Add(panel21);
        tabPage5.Location = new System.Drawing.Point(4, 25);
        tabPage5.Name = StringResolver.Resolve(-148787717);
        tabPage5.Size = new System.Drawing.Size(735, 566);
        tabPage5.TabIndex = 0;
        tabPage5.Text = StringResolver.Resolve(-148787743);

        panel18.Controls.Add(textBox24);
        panel18.Controls.Add(panel19);
        panel18.Dock = System.Windows.Forms.DockStyle.Fill;
        panel18.Location = new System.Drawing.Point(0, 279);
        panel18.Margin = new System.Windows.Forms.Padding(0);
        panel18.Name = StringResolver.Resolve(-148787831);
        panel18.Size = new System.Drawing.Size(735, 253);
        panel18.TabIndex = 4;

        textBox24.Dock = System.Windows.Forms.DockStyle.Fill;
        textBox24.Enabled = false;
        textBox24.Location = new System.Drawing.Point(0, 49);
        textBox24.Multiline = true;
        textBox24.Name = StringResolver.Resolve(-148787782);
        textBox24.ScrollBars = System.Windows.Forms.ScrollBars.Both;
        textBox24.Size = new System.Drawing.Size(735, 204);
        textBox24.TabIndex = 40;

        panel19.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
        panel19.Controls.Add(textBox25);
        panel19.Controls.Add(label20);
        panel19.Controls.Add(label21);
        panel19.Dock = System.Windows.Forms.DockStyle.Top;
        panel19.Location = new System.Drawing.Point(0, 0);
        panel19.Margin = new System.Windows.Forms.Padding(0);
        panel19.Name = StringResolver.Resolve(-148787800);
        panel19.Size = new System.Drawing.Size(735, 49);
        panel19.TabIndex = 4;

        textBox25.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        textBox25.Enabled = false;
        textBox25.Location = new System.Drawing.Point(85, 4);
        textBox25.Name = StringResolver.Resolve(-148787803);
        textBox25.Size = new System.Drawing.Size(329, 20);
        textBox25.TabIndex = 28;

        label20.AutoSize = true;
        label20.Location = new System.Drawing.Point(11, 8);
        label20.Name = StringResolver.Resolve(-148787894);
        label20.Size = new System.Drawing.Size(43, 13);
        label20.TabIndex = 34;
        label20.Text = StringResolver.Resolve(-148787900);

        label21.AutoSize = true;
        label21.Location = new System.Drawing.Point(10, 29);
        label21.Name = StringResolver.Resolve(-148787850);
        label21.Size = new System.Drawing.Size(77, 13);
        label21.TabIndex = 32;
        label21.Text = StringResolver.Resolve(-148787869);

        panel20.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
        panel20.Controls.Add(button28);
        panel20.Controls.Add(button29);
        panel20.Controls.Add(button30);
        panel20.Dock = System.Windows.Forms.DockStyle.Bottom;
        panel20.Location = new System.Drawing.Point(0, 532);
        panel20.Margin = new System.Windows.Forms.Padding(0);
        panel20.Name = StringResolver.Resolve(-148787946);
        panel20.Size = new System.Drawing.Size(735, 34);
        panel20.TabIndex = 3;

        button28.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        button28.Location = new System.Drawing.Point(166, 6);
        button28.Name = StringResolver.Resolve(-148787965);
        button28.Size = new System.Drawing.Size(75, 23);
        button28.TabIndex = 31;
        button28.Text = StringResolver.Resolve(-148785763);
        button28.UseVisualStyleBackColor = true;
        button28.Click += button10_Click;

        button29.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        button29.Location = new System.Drawing.Point(85, 6);
        button29.Name = StringResolver.Resolve(-148787918);
        button29.Size = new System.Drawing.Size(75, 23);
        button29.TabIndex = 30;
        button29.Text = StringResolver.Resolve(-148785735);
        button29.UseVisualStyleBackColor = true;
        button29.Click += button11_Click;

        button30.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        button30.Location = new System.Drawing.Point(4, 6);
        button30.Name = StringResolver.Resolve(-148787936);
        button30.Size = new System.Drawing.Size(75, 23);
        button30.TabIndex = 30;
        button30.Text = StringResolver.Resolve(-148785830);
        button30.UseVisualStyleBackColor = true;
        button30.Click += button12_Click;

        panel21.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
        panel21.Controls.Add(panel22);
        panel21.Controls.Add(checkBox6);
        panel21.Controls.Add(panel23);
        panel21.Controls.Add(textBox18);
        panel21.Controls.Add(label14);
        panel21.Controls.Add(panel24);
        panel21.Controls.Add(textBox22);
        panel21.Controls.Add(label18);
        panel21.Controls.Add(textBox19);
        panel21.Controls.Add(label16);
        panel21.Dock = System.Windows.Forms.DockStyle.Top;
        panel21.Location = new System.Drawing.Point(0, 0);
        panel21.Margin = new System.Windows.Forms.Padding(0);
        panel21.Name = StringResolver.Resolve(-148784349);
        panel21.Size = new System.Drawing.Size(735, 279);
        panel21.TabIndex = 0;

        panel22.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        panel22.Controls.Add(textBox23);
        panel22.Controls.Add(label19);
        panel22.Controls.Add(checkBox10);
        panel22.Controls.Add(textBox17);
        panel22.Controls.Add(label13);
        panel22.Location = new System.Drawing.Point(13, 91);
        panel22.Name = StringResolver.Resolve(-148794672);
        panel22.Size = new System.Drawing.Size(423, 61);
        panel22.TabIndex = 28;

        textBox23.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        textBox23.Location = new System.Drawing.Point(318, 35);
        textBox23.Name = StringResolver.Resolve(-148794675);
        textBox23.Size = new System.Drawing.Size(89, 20);
        textBox23.TabIndex = 28;
        textBox23.Text = StringResolver.Resolve(-148786756);

        label19.AutoSize = true;
        label19.Location = new System.Drawing.Point(208, 38);
        label19.Name = StringResolver.Resolve(-148794633);
        label19.Size = new System.Drawing.Size(111, 13);
        label19.TabIndex = 29;
        label19.Text = StringResolver.Resolve(-148794655);

        checkBox10.AutoSize = true;
        checkBox10.Location = new System.Drawing.Point(80, 35);
        checkBox10.Name = StringResolver.Resolve(-148794746);
        checkBox10.Size = new System.Drawing.Size(98, 17);
        checkBox10.TabIndex = 27;
        checkBox10.Text = StringResolver.Resolve(-148794699);
        checkBox10.UseVisualStyleBackColor = true;
        checkBox10.CheckedChanged += checkBox10_CheckedChanged;

        textBox17.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        textBox17.Location = new System.Drawing.Point(80, 9);
        textBox17.Name = StringResolver.Resolve(-148794787);
        textBox17.Size = new System.Drawing.Size(327, 20);
        textBox17.TabIndex = 25;

        label13.AutoSize = true;
        label13.Location = new System.Drawing.Point(4, 11);
        label13.Name = StringResolver.Resolve(-148794815);
        label13.Size = new System.Drawing.Size(57, 13);
        label13.TabIndex = 26;
        label13.Text = StringResolver.Resolve(-148789986);

        checkBox6.AutoSize = true;
        checkBox6.Location = new System.Drawing.Point(14, 261);
        checkBox6.Name = StringResolver.Resolve(-148794766);
        checkBox6.Size = new System.Drawing.Size(120, 17);
        checkBox6.TabIndex = 27;
        checkBox6.Text = StringResolver.Resolve(-148794772);
        checkBox6.UseVisualStyleBackColor = true;
        checkBox6.CheckStateChanged += checkBox6_CheckStateChanged;

        panel23.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        panel23.Controls.Add(label7);
        panel23.Controls.Add(checkBox2);
        panel23.Controls.Add(checkBox8);
        panel23.Location = new System.Drawing.Point(13, 234);
        panel23.Name = StringResolver.Resolve(-148794860);
        panel23.Size = new System.Drawing.Size(423, 27);
        panel23.TabIndex = 26;

        label7.AutoSize = true;
        label7.Location = new System.Drawing.Point(14, 6);
        label7.Name = StringResolver.Resolve(-148794879);
        label7.Size = new System.Drawing.Size(64, 13);
        label7.TabIndex = 25;
        label7.Text = StringResolver.Resolve(-148788517);

        checkBox2.AutoSize = true;
        checkBox2.Location = new System.Drawing.Point(246, 5);
        checkBox2.Name = StringResolver.Resolve(-148794830);
        checkBox2.Size = new System.Drawing.Size(48, 17);
        checkBox2.TabIndex = 26;
        checkBox2.Text = StringResolver.Resolve(-148785263);
        checkBox2.UseVisualStyleBackColor = true;

        checkBox8.AutoSize = true;
        checkBox8.Location = new System.Drawing.Point(129, 5);
        checkBox8.Name = StringResolver.Resolve(-148794835);
        checkBox8.Size = new System.Drawing.Size(67, 17);
        checkBox8.TabIndex = 25;
        checkBox8.Text = StringResolver.Resolve(-148794414);
        checkBox8.UseVisualStyleBackColor = true;

        textBox18.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        textBox18.Location = new System.Drawing.Point(94, 65);
        textBox18.Name = StringResolver.Resolve(-148794420);
        textBox18.Size = new System.Drawing.Size(327, 20);
        textBox18.TabIndex = 19;

        label14.AutoSize = true;
        label14.Location = new System.Drawing.Point(17, 72);
        label14.Name = StringResolver.Resolve(-148794382);
        label14.Size = new System.Drawing.Size(52, 13);
        label14.TabIndex = 25;
        label14.Text = StringResolver.Resolve(-148794385);

        panel24.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        panel24.Controls.Add(checkBox11);
        panel24.Controls.Add(checkBox9);
        panel24.Controls.Add(textBox20);
        panel24.Controls.Add(label17);
        panel24.Controls.Add(textBox21);
        panel24.Controls.Add(label15);
        panel24.Location = new System.Drawing.Point(13, 157);
        panel24.Name = StringResolver.Resolve(-148794465);
        panel24.Size = new System.Drawing.Size(423, 73);
        panel24.TabIndex = 23;

        checkBox11.AutoSize = true;
        checkBox11.Location = new System.Drawing.Point(209, 4);
        checkBox11.Name = StringResolver.Resolve(-148794487);
        checkBox11.Size = new System.Drawing.Size(81, 17);
        checkBox11.TabIndex = 26;
        checkBox11.Text = StringResolver.Resolve(-148794436);
        checkBox11.UseVisualStyleBackColor = true;

        checkBox9.AutoSize = true;
        checkBox9.Location = new System.Drawing.Point(92, 4);
        checkBox9.Name = StringResolver.Resolve(-148794452);
        checkBox9.Size = new System.Drawing.Size(68, 17);
        checkBox9.TabIndex = 25;
        checkBox9.Text = StringResolver.Resolve(-148794535);
        checkBox9.UseVisualStyleBackColor = true;

        textBox20.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        textBox20.Location = new System.Drawing.Point(91, 48);
        textBox20.Name = StringResolver.Resolve(-148794549);
        textBox20.PasswordChar = '*';
        textBox20.Size = new System.Drawing.Size(273, 20);
        textBox20.TabIndex = 24;

        label17.AutoSize = true;
        label17.Location = new System.Drawing.Point(14, 51);
        label17.Name = StringResolver.Resolve(-148794553);
        label17.Size = new System.Drawing.Size(53, 13);
        label17.TabIndex = 12;
        label17.Text = StringResolver.Resolve(-148794512);

        textBox21.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        textBox21.Location = new System.Drawing.Point(91, 22);
        textBox21.Name = StringResolver.Resolve(-148794525);
        textBox21.Size = new System.Drawing.Size(273, 20);
        textBox21.TabIndex = 23;

        label15.AutoSize = true;
        label15.Location = new System.Drawing.Point(14, 25);
        label15.Name = StringResolver.Resolve(-148794593);
        label15.Size = new System.Drawing.Size(18, 13);
        label15.TabIndex = 10;
        label15.Text = StringResolver.Resolve(-148794616);

        textBox22.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        textBox22.Location = new System.Drawing.Point(94, 39);
        textBox22.Name = StringResolver.Resolve(-148794623);
        textBox22.Size = new System.Drawing.Size(327, 20);
        textBox22.TabIndex = 17;

        label18.AutoSize = true;
        label18.Location = new System.Drawing.Point(17, 46);
        label18.Name = StringResolver.Resolve(-148794569);
        label18.Size = new System.Drawing.Size(59, 13);
        label18.TabIndex = 18;
        label18.Text = StringResolver.Resolve(-148794592);

        textBox19.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        textBox19.Location = new System.Drawing.Point(94, 13);
        textBox19.Name = StringResolver.Resolve(-148795184);
        textBox19.Size = new System.Drawing.Size(327, 20);
        textBox19.TabIndex = 16;

        label16.AutoSize = true;
        label16.Location = new System.Drawing.Point(17, 20);
        label16.Name = StringResolver.Resolve(-148795196);
        label16.Size = new System.Drawing.Size(71, 13);
        label16.TabIndex = 15;
        label16.Text = StringResolver.Resolve(-148795146);

        dataGridViewImageColumn3.Frozen = true;
        dataGridViewImageColumn3.HeaderText = StringResolver.Resolve(-148787428);
        dataGridViewImageColumn3.Image = Resources2.GetImage();
        dataGridViewImageColumn3.Name = StringResolver.Resolve(-148795164);
        dataGridViewImageColumn3.ReadOnly = true;
        dataGridViewImageColumn3.Width = 50;

        dataGridViewImageColumn4.Frozen = true;
        dataGridViewImageColumn4.HeaderText = StringResolver.Resolve(-148787428);
        dataGridViewImageColumn4.Image = Resources2.GetImage();
        dataGridViewImageColumn4.Name = StringResolver.Resolve(-148795257);
        dataGridViewImageColumn4.ReadOnly = true;
        dataGridViewImageColumn4.Width = 50;

        textBox13.BackColor = System.Drawing.SystemColors.InactiveBorder;
        textBox13.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        textBox13.Enabled = false;
        textBox13.Location = new System.Drawing.Point(155, 5);
        textBox13.Name = StringResolver.Resolve(-148795226);
        textBox13.Size = new System.Drawing.Size(26, 20);
        textBox13.TabIndex = 49;
        textBox13.Visible = false;

        button31.Cursor = System.Windows.Forms.Cursors.Hand;
        button31.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        button31.Location = new System.Drawing.Point(37, 5);
        button31.Name = StringResolver.Resolve(-148795313);
        button31.Size = new System.Drawing.Size(112, 23);
        button31.TabIndex = 48;
        button31.Text = StringResolver.Resolve(-148787666);
        button31.UseVisualStyleBackColor = true;
        button31.Click += button31_Click;

        AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        BackColor = System.Drawing.SystemColors.GradientActiveCaption;
        ClientSize = new System.Drawing.Size(952, 619);
        Controls.Add(splitContainer1);
        Controls.Add(menuStrip1);
        MainMenuStrip = menuStrip1;
        Name = StringResolver.Resolve(-148795276);
        Text = StringResolver.Resolve(-148795367);
        Load += MainForm2_Load;
        menuStrip1.ResumeLayout(false);
        menuStrip1.PerformLayout();
        splitContainer1.Panel1.ResumeLayout(false);
        splitContainer1.Panel2.ResumeLayout(false);
        splitContainer1.ResumeLayout(false);
        tabControl1.ResumeLayout(false);
        tabPage1.ResumeLayout(false);
        tabPage1.PerformLayout();
        panel2.ResumeLayout(false);
        panel1.ResumeLayout(false);
        panel1.PerformLayout();
        panel13.ResumeLayout(false);
        panel13.PerformLayout();
        tabPage2.ResumeLayout(false);
        panel14.ResumeLayout(false);
        panel3.ResumeLayout(false);
        panel6.ResumeLayout(false);
        panel6.PerformLayout();
        panel4.ResumeLayout(false);
        panel5.ResumeLayout(false);
        panel5.PerformLayout();
        groupBox1.ResumeLayout(false);
        groupBox1.PerformLayout();
        tabPage3.ResumeLayout(false);
        splitContainer2.Panel1.ResumeLayout(false);
        splitContainer2.Panel2.ResumeLayout(false);
        splitContainer2.ResumeLayout(false);
        panel7.ResumeLayout(false);
        panel11.ResumeLayout(false);
        panel11.PerformLayout();
        panel10.ResumeLayout(false);
        panel10.PerformLayout();
        panel9.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)dataGridView2).EndInit();
        panel8.ResumeLayout(false);
        tabPage4.ResumeLayout(false);
        panel12.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)dataGridView3).EndInit();
        panel17.ResumeLayout(false);
        panel17.PerformLayout();
        panel16.ResumeLayout(false);
        panel16.PerformLayout();
        panel15.ResumeLayout(false);
        tabPage5.ResumeLayout(false);
        panel18.ResumeLayout(false);
        panel18.PerformLayout();
        panel19.ResumeLayout(false);
        panel19.PerformLayout();
        panel20.ResumeLayout(false);
        panel21.ResumeLayout(false);
        panel21.PerformLayout();
        panel22.ResumeLayout(false);
        panel22.PerformLayout();
        panel23.ResumeLayout(false);
        panel23.PerformLayout();
        panel24.ResumeLayout(false);
        panel24.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }
}
