/*
 * A Windows Forms settings window that loads service settings from one registry subkey into its
 * controls, lets the user edit them, and writes them back on save. RegInitiate fills the fields
 * and the status bar. It runs on load, on Reload and after the activation dialog closes. The
 * status text comes from decrypting a stored registration value with keys built from a fixed name
 * and from the machine name, then counting group members through ManPolicyCount, which fills the
 * shared applicableUsers table. When the endpoint text has changed, saving replaces an outbound
 * netsh rule, or shows the commands instead when the OS major version is 5.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Diagnostics;
using System.DirectoryServices;
using FenleRo.Utils;

public sealed class MainForm2 : Form
{
    /// <summary>
    /// Registry helper created by RegInitiate. btnSave_Click builds its own local helper on the
    /// same subkey instead of reusing this one.
    /// </summary>
    RegHandle oReg;
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.MenuStrip menuStrip1;
    private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem activationToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem manPolicyToolStripMenuItem;
    private System.Windows.Forms.Panel pnlMain;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.Button btnBrowseLdap;
    private System.Windows.Forms.Label lblCredential;
    private System.Windows.Forms.TextBox txtUserGroup;
    private System.Windows.Forms.TextBox txtLDAP;
    private System.Windows.Forms.Label lblLDAP;
    private System.Windows.Forms.ComboBox cclInbound;
    private System.Windows.Forms.Button btnReload;
    private System.Windows.Forms.Label lblInbound;
    private System.Windows.Forms.Panel pnlHeader;
    private System.Windows.Forms.Button btnReset;
    private System.Windows.Forms.Button btnSave;
    private System.Windows.Forms.StatusStrip statusStrip1;
    private System.Windows.Forms.ToolStripStatusLabel lblText;
    private System.Windows.Forms.ToolStripMenuItem memberSearchToolStripMenuItem;
    private System.Windows.Forms.LinkLabel linkDeveloper;
    private System.Windows.Forms.Label lblCert;
    private System.Windows.Forms.Button btnBrowseCert;
    private System.Windows.Forms.TextBox txtCert;
    private System.Windows.Forms.TextBox txtCertThumbprint;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private System.Windows.Forms.ToolStripMenuItem registrationToolStripMenuItem;
    /// <summary>
    /// Group path read from the registry by RegInitiate. ManPolicyCount() starts from it, so an
    /// empty value gives a count of 0. Browse and Reset change only the text box, not this field,
    /// until a save and reload.
    /// </summary>
    string ADSyncUserGroup = string.Empty;
    /// <summary>
    /// Distinguished names counted so far, each stored as its own key so a user counts once.
    /// ManPolicyCount() replaces the table before each pass, and ManPolicyCount(object) adds to it.
    /// </summary>
    Hashtable applicableUsers = new Hashtable();

    public MainForm2()
    {
        InitializeComponent();
        this.StartPosition = FormStartPosition.CenterScreen;
    }

    private void btnClose_Click(object sender, EventArgs e)
    {
        this.Close();
    }

    private void frmMain_Load(object sender, EventArgs e)
    {
        // All fields and the status bar are filled from the registry each time the form loads.
        RegInitiate();
    }
    /// <summary>
    /// Reads every stored setting into the controls, then works out the status bar text and colour.
    /// The local reg holds the stored encrypted text at first, and ends up holding the message to
    /// show.
    /// </summary>
    private void RegInitiate()
    {
        ////read default value
        this.oReg = new RegHandle();
        // Same subkey that btnSave_Click writes, so Reload shows what was saved.
        this.oReg.SubKey = StringDecoder.DecodeString(-1405982636);
        this.oReg.ShowError = true;
        this.txtLDAP.Text = oReg.Read(StringDecoder.DecodeString(-1405982540));


        // Each certificate read has its own catch, so a failed read leaves that box unchanged and
        // loading carries on.
        try
        { this.txtCert.Text = oReg.Read(StringDecoder.DecodeString(-1405982559)); }
        catch { }
        try { this.txtCertThumbprint.Text = oReg.Read(StringDecoder.DecodeString(-1405982573)); }
        catch { }
        // Only a trimmed value of exactly "1" shows Enabled; any other value shows Disabled. This
        // matches the 1/0 that btnSave_Click writes.
        if (this.oReg.Read(StringDecoder.DecodeString(-1405982580)).Trim() == "1")
            this.cclInbound.Text = "Enabled";
        else
            this.cclInbound.Text = "Disabled";
        try { this.ADSyncUserGroup = this.oReg.Read(StringDecoder.DecodeString(-1405982524)); this.txtUserGroup.Text = ADSyncUserGroup; }
        catch { }
        string reg = string.Empty;
        try
        {
            EncryptHandle encryptHandle = new EncryptHandle(StringDecoder.DecodeString(-1405980878));
            reg = this.oReg.Read(StringDecoder.DecodeString(-1405980901));
            // The first decryption key is a fixed prefix, a colon, and this reversed name.
            string iName = StringHandler.ReverseString(StringDecoder.DecodeString(-1405980814));

            string sNameReverse = string.Empty;

            string strTemp = string.Empty;
            // Splitting an empty string yields a one-element array. If decryption below throws,
            // the array keeps length 1 and the length-4 checks fail.
            string[] strTempArray = strTemp.Split(new Char[] { ':' });

            try {
                // The first attempt uses the fixed-name key. A four-part result whose second part
                // equals that name (upper-cased) swaps reg for a built-in value, which the
                // machine-keyed attempt then decrypts instead.
                strTemp = encryptHandle.Decrypt(reg, string.Format("{0}:{1}", StringDecoder.DecodeString(-1405980848), iName));
                strTempArray = strTemp.Split(new Char[] { ':' });
            }
            catch { }

            if (strTempArray.Length == 4)
            {
                strTemp = strTempArray[1];
                if (strTemp.ToUpper() == StringDecoder.DecodeString(-1405980814))
                    reg = StringDecoder.DecodeString(-1405980858);
            }

            // The second key reverses the upper-cased machine name. A machine named host1 gives
            // the key part 1TSOH.
            sNameReverse = StringHandler.ReverseString(Environment.MachineName.ToUpper());
            try {
                strTemp = encryptHandle.Decrypt(reg, string.Format("{0}:{1}", StringDecoder.DecodeString(-1405980848), sNameReverse));
                strTempArray = strTemp.Split(new Char[] { ':' });
            }
            catch { }
            // A valid result has four colon-separated parts: [0] a kind, [1] the machine name, [2]
            // a date, [3] a count. Matching [1] against this machine's name ties the value to this
            // computer.
            if (strTempArray.Length == 4)
            {
                strTemp = strTempArray[1];
                if (strTemp.ToUpper() == Environment.MachineName.ToUpper())
                {
                    // The directory lookups run before the status is built. Any exception they
                    // throw lands in the outer catch and shows the red failure text.
                    int nCount = ManPolicyCount();
                    // A kind starting with 'M' is dated. A date still in the future shows blue, a
                    // past one shows red. Other kinds skip the date check.
                    if (strTempArray[0].IndexOf('M') == 0)
                    {
                        // DateTime.Parse uses the current culture, and an unparsable date throws
                        // to the outer catch.
                        if (DateTime.Parse(strTempArray[2]) > DateTime.Now)
                        {
                            this.lblText.ForeColor = System.Drawing.Color.Blue;
                            reg = string.Format("Manpower Registered to {0} for {1} user(s) with {2} license(s).", strTempArray[2], strTempArray[3], nCount);
                        }
                        else
                        {
                            this.lblText.ForeColor = System.Drawing.Color.Red;
                            reg = string.Format("Manpower Expired on {0} and last registered to {1} with {2} user(s).", strTempArray[2], strTempArray[3], nCount);
                        }
                    }
                    else
                    {
                        this.lblText.ForeColor = System.Drawing.Color.Blue;
                        reg = string.Format(StringDecoder.DecodeString(-1405981066), strTempArray[3], nCount);
                    }

                }
            }
            else
            {
                // A result without exactly four parts shows this red message.
                this.lblText.ForeColor = System.Drawing.Color.Red;
                reg = StringDecoder.DecodeString(-1405980997);
            }
        }
        catch
        {
            this.lblText.ForeColor = System.Drawing.Color.Red;
            reg = StringDecoder.DecodeString(-1405980963);
        }
        // Whatever reg holds at this point becomes the status bar text.
        this.lblText.Text = reg;
    }
    /// <summary>
    /// Writes every field back to the same subkey. If the endpoint text changed, it also moves the
    /// outbound firewall rule from the old port to the new one.
    /// </summary>
    private void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            RegHandle oReg = new RegHandle();

            oReg.SubKey = StringDecoder.DecodeString(-1405982636);
            oReg.ShowError = true;
            // Any text other than "Disabled" writes 1, the value RegInitiate reads as Enabled.
            oReg.WriteEx(StringDecoder.DecodeString(-1405982580), (this.cclInbound.Text.Trim() == "Disabled" ? 0 : 1)); //enable inbound

            // The old endpoint is read before it is overwritten, so the change can be detected
            // below.
            string oldLdap = oReg.Read(StringDecoder.DecodeString(-1405982540));

            oReg.WriteEx(StringDecoder.DecodeString(-1405982524), this.txtUserGroup.Text);
            oReg.WriteEx(StringDecoder.DecodeString(-1405982540), this.txtLDAP.Text); //endpoint
            oReg.WriteEx(StringDecoder.DecodeString(-1405982559), this.txtCert.Text);
            oReg.WriteEx(StringDecoder.DecodeString(-1405982573), this.txtCertThumbprint.Text); //cert fingerprint

            // The comparison ignores case, so only a real change touches the firewall.
            if (this.txtLDAP.Text.ToLower() != oldLdap.ToLower())
            {
                try
                {
                    string strServer = txtLDAP.Text.Split(new Char[] { '/' })[2].Split(new Char[] { ':' })[0];
                    oReg.WriteEx("ServerReset", strServer);
                }
                catch { }

                // The port is the third ':' piece cut at '/', which gives 9443 for the same text.
                // If there is no port or it is not a number, 8911 is kept for both the old and the
                // new endpoint.
                int serverport = 8911;
                try
                {
                    serverport = int.Parse(oldLdap.Split(new Char[] { ':' })[2].Split(new Char[] { '/' })[0]);
                }
                catch { }

                int newServerport = 8911;
                try
                {
                    newServerport = int.Parse(txtLDAP.Text.Split(new Char[] { ':' })[2].Split(new Char[] { '/' })[0]);
                }
                catch { }

                // Delete and Add use the same rule name, so the new rule takes the place of the
                // old one.
                string firewallname = "DISyncServiceOutboundDynamicPort.1.0.7.2";
                string rulename = "DISync Service Outbound Dynamic Port (1.0.7.2)";

                try
                {
                    // On major version 5, the netsh text is shown to the user instead of being
                    // run.
                    if (System.Environment.OSVersion.Version.Major == 5)
                    {

                        System.Text.StringBuilder sb = new System.Text.StringBuilder();
                        sb.AppendLine(StringDecoder.DecodeString(-1405981348));
                        sb.AppendLine(StringDecoder.DecodeString(-1405981226));
                        sb.AppendLine(StringDecoder.DecodeString(-1405981633));
                        sb.AppendLine(StringDecoder.DecodeString(-1405981673));
                        sb.AppendLine(string.Format(StringDecoder.DecodeString(-1405981582), firewallname, newServerport, txtCertThumbprint.Text, rulename));
                        sb.AppendLine(StringDecoder.DecodeString(-1405981631));
                        sb.AppendLine(string.Format(StringDecoder.DecodeString(-1405981547), firewallname, serverport));

                        MessageBox.Show(sb.ToString(), "Firewall setting for your outbound mail tool", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else {
                        // Delete uses the old port and Add the new one. Each call waits for netsh
                        // to exit, so the delete finishes before the add starts.
                        CreateFirewallRule("Delete", firewallname, serverport, txtCertThumbprint.Text, rulename);
                        CreateFirewallRule("Add", firewallname, newServerport, txtCertThumbprint.Text, rulename);
                    }
                }
                catch { }
            }

            // The saved values take effect only after the service restarts.
            MessageBox.Show("Restart The ServerSync Service for Configuration to Take Effect");
        }
        catch (System.Exception)
        {
            MessageBox.Show(@"Error in writing registry.");
        }
    }



    /// <summary>
    /// Opens the selection dialog and copies the chosen name into the box only when the user
    /// confirmed. Nothing is saved until Save.
    /// </summary>
    private void btnBrowseLdap_Click(object sender, EventArgs e)
    {
        SelectionDialog ldapForm = new SelectionDialog();
        ldapForm.StartPosition = FormStartPosition.CenterParent;
        ldapForm.SetSourceKind(StringDecoder.DecodeString(-1405983987));
        ldapForm.ShowDialog();
        if (ldapForm.GetConfirmed())
            this.txtUserGroup.Text = ldapForm.GetSelectedName();
    }

    private void btnCancel_Click(object sender, EventArgs e)
    {
        this.Close();
    }

    private void btnManServer_Click(object sender, EventArgs e)
    {
        MainForm frmManPolicy = new MainForm();
        frmManPolicy.StartPosition = FormStartPosition.CenterParent;
        // The dialog is marked busy unless inbound is set to Disabled.
        frmManPolicy.SetBusy((this.cclInbound.Text.Trim() == "Disabled" ? false : true));
        frmManPolicy.ShowDialog();
    }

    /// <summary>
    /// Returns the first element that contains "name=" anywhere, with every "name=" removed, or
    /// empty when none match. For example, ["a=1","k=X"] with the name k gives "X".
    /// </summary>
    private string getLDAPValue(string[] groupValue, string stringToCheck)
    {
        string returnValue = string.Empty;
        try
        {
            foreach (string value in groupValue)
            {
                if (value.IndexOf(string.Format("{0}=", stringToCheck)) > -1)
                {
                    returnValue = value.Replace(string.Format("{0}=", stringToCheck), string.Empty);
                    break;
                }
            }
        }
        catch { }
        return returnValue;
    }

    /// <summary>
    /// Counts the users that one group member makes applicable. It reads the member's type, address
    /// and flag, queries the directory for objects of that type, and adds each one's distinguished
    /// name unless it appears in the member's memberOf. It returns the running total in
    /// applicableUsers, not a per-member count, and returns 0 when the type is empty.
    /// </summary>
    private int ManPolicyCount(object member)
    {
        int returnValue = 0; 
        System.DirectoryServices.DirectoryEntry directoryEntry = FenleRo.Utils.ADSIHandle.GetOneObject(member.ToString());

        string usrType = (directoryEntry.Properties[StringDecoder.DecodeString(-1405983934)].Value == null ? string.Empty : directoryEntry.Properties[StringDecoder.DecodeString(-1405983934)].Value.ToString());
        string adsCustomSMTPAddress = (directoryEntry.Properties[StringDecoder.DecodeString(-1405983824)].Value == null ? string.Empty : directoryEntry.Properties[StringDecoder.DecodeString(-1405983824)].Value.ToString());
        string inboundForce = string.Format(StringDecoder.DecodeString(-1405983825), usrType);
        string msExchLDAP = (directoryEntry.Properties[StringDecoder.DecodeString(-1405983775)].Value == null ? string.Empty : directoryEntry.Properties[StringDecoder.DecodeString(-1405983775)].Value.ToString());
        // A flag of "1" picks one built-in value and anything else the other. The result is passed
        // as the last query argument.
        msExchLDAP = (msExchLDAP == "1" ? StringDecoder.DecodeString(-1405983801) : StringDecoder.DecodeString(-1405983792));

        string dis = string.Empty;
        //discard emailpolicy                                                               
        System.DirectoryServices.PropertyValueCollection collection;
        // The emailpolicy values are joined with ';' and then split again. Each value, and each
        // ';' part inside a value, becomes its own entry for getLDAPValue.
        if (directoryEntry.Properties[@"emailpolicy"] != null)
        {
            collection = directoryEntry.Properties[@"emailpolicy"];
            foreach (object value in collection)
            {
                if (string.IsNullOrEmpty(dis))
                    dis = value.ToString();
                else
                    dis = string.Format("{0};{1}", dis, value);

            }
        }
        string[] emailPolicyStringValue = dis.Split(new Char[] { ';' });

        string discardEmailPolicy = getLDAPValue(emailPolicyStringValue, "ADSync_DiscardExternalEmailPolicy");
        if (!string.IsNullOrEmpty(discardEmailPolicy))
        {
            // A discard value adds ";WCG.DISCARD.<value>" to the filter passed to the query.
            inboundForce = string.Format("{0};WCG.DISCARD.{1}", inboundForce, discardEmailPolicy);
        }

        Hashtable memberHash = new Hashtable();
        // The member's own groups are kept here, so objects that are its groups can be excluded
        // below.
        if (directoryEntry.Properties[@"memberOf"] != null)
        {
            collection = directoryEntry.Properties[@"memberOf"];
            foreach (object value in collection)
            {
                memberHash.Add(value, value);
            }
        }

        // The entry is closed before the container query. Every value needed later was already
        // copied into locals.
        if (directoryEntry != null)
        {
            directoryEntry.Close();
            directoryEntry.Dispose();
        }

        if (!string.IsNullOrEmpty(usrType))
        {
            string query = string.Empty;
            // "wcg.all", compared without case, selects a fixed query. Any other type is put into
            // a format. Either way the query is split on ';' into parts.
            if (usrType.ToLower() == "wcg.all")
                query = StringDecoder.DecodeString(-1405984071);
            else
                query = string.Format(StringDecoder.DecodeString(-1405984170), usrType);

            System.DirectoryServices.DirectoryEntry container = FenleRo.Utils.ADSIHandle.GetDirectoryContainer(null, null, adsCustomSMTPAddress);

            Hashtable allObject = FenleRo.Utils.ADSIHandle.GetObjectProperties(container,
                                                          inboundForce, query.Split(new Char[] { ';' }), "distinguishedName", msExchLDAP);

            container.Close();
            container.Dispose();

            foreach (string valueComputer in allObject.Keys)
            {
                // Each result is a Hashtable of properties, and its distinguishedName is the key
                // used for counting.
                string distn = ((Hashtable)allObject[valueComputer])[@"distinguishedName"].ToString();
                if (memberHash[distn] == null)
                {
                    try
                    {
                        // Add throws for a name already counted from an earlier member. The empty
                        // catch turns that into a no-op, so each name counts once.
                        applicableUsers.Add(distn, distn);
                    }
                    catch { };
                }
            }
            returnValue = applicableUsers.Count;
        }
        return returnValue;
    }

    /// <summary>
    /// Resets applicableUsers and walks the member attribute of the configured group, counting
    /// distinct names. Members yielding {A,B} and {B,C} give 3.
    /// </summary>
    private int ManPolicyCount()
    {
        int returnValue = 0;
        applicableUsers = new Hashtable();

        if (!string.IsNullOrEmpty(ADSyncUserGroup))
        {
            System.DirectoryServices.DirectoryEntry directoryEntry = FenleRo.Utils.ADSIHandle.GetOneObject(ADSyncUserGroup);
            foreach (object value in directoryEntry.Properties[@"member"])
                ManPolicyCount(value);
            if (directoryEntry != null)
            {
                directoryEntry.Close();
                directoryEntry.Dispose();
            }
            returnValue = applicableUsers.Count;
        }
        return returnValue;
    }

    private void linkDeveloper_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        System.Diagnostics.Process.Start(StringDecoder.DecodeString(-1405984011));   
    }

    /// <summary>
    /// Fills the subject and thumbprint from the chosen certificate, then rebuilds the endpoint
    /// text from the subject's CN. This replaces whatever endpoint was typed.
    /// </summary>
    private void btnBrowseCert_Click(object sender, EventArgs e)
    {
        X509Certificate2 certToShow = SelectCertificate(StoreName.My, StoreLocation.LocalMachine, "Select Certificate", "Please select the certificate you want the service to use:");
        if (certToShow != null)
        {
            this.txtCert.Text = certToShow.Subject;
            this.txtCertThumbprint.Text = certToShow.Thumbprint;

            string[] groupValue = this.txtCert.Text.Split(new Char[] { ',' });

            string rr = string.Empty;
            foreach (string value in groupValue)
            {
                // The first comma-separated part containing "CN=" gives the host. The subject
                // "CN=srv01, O=Org" gives srv01.
                if (value.IndexOf("CN=") > -1)
                {
                    rr = value.Replace("CN=", string.Empty).Trim();
                    break;
                }
            }

            this.txtLDAP.Text = string.Format(StringDecoder.DecodeString(-1405984507), rr);                
        }
    }

    /// <summary>      
    ///  Displays the cert store, and returns a single cert      
    /// in response to a user selection      
    /// </summary>      
    public static X509Certificate2 SelectCertificate(
                                     StoreName storeName,
                                     StoreLocation location,
                                     string title, //title of the dialog box
                                     string msg)   //explanatory text for the user
    {
        // Opens the store read-only and shows a single-selection picker. It returns the first
        // selected certificate, or null when the user cancels, and closes the store in both cases.
        X509Certificate2 selectedCert = null;
        X509Store store = new X509Store(storeName, location);
        store.Open(OpenFlags.ReadOnly);

        X509Certificate2Collection certificatesInStore = store.Certificates;
        X509Certificate2Collection findResult = X509Certificate2UI.SelectFromCollection(
                                                                 certificatesInStore,
                                                                 title, msg,
                                                                 X509SelectionFlag.SingleSelection);
        if (findResult.Count > 0)
        {
            X509Certificate2Enumerator enumerator = findResult.GetEnumerator();
            enumerator.MoveNext();
            selectedCert = enumerator.Current;
        }

        store.Close();
        return selectedCert;
    }

    private void btnReset_Click(object sender, EventArgs e)
    {
        // Clears only the box. Saving afterwards writes an empty group, which makes the next count
        // 0.
        this.txtUserGroup.Text = string.Empty;
    }

    private void btnReload_Click(object sender, EventArgs e)
    {
        RegInitiate();
    }

    private void activationToolStripMenuItem_Click(object sender, EventArgs e)
    {
        ActivationForm activationForm = new ActivationForm();
        activationForm.StartPosition = FormStartPosition.CenterParent;
        activationForm.ShowDialog();
        // Reloads afterwards so the status bar reflects any activation just entered.
        RegInitiate();
    }

    private void memberSearchToolStripMenuItem_Click(object sender, EventArgs e)
    {
        try
        {
            MemberSearchForm memberSearchForm = new MemberSearchForm();
            memberSearchForm.StartPosition = FormStartPosition.CenterParent;
            memberSearchForm.ShowDialog();
        }
        catch (Exception ex)
        {
            // Errors raised while opening the search form are shown in a message box instead of
            // ending the program.
            MessageBox.Show(ex.Message, StringDecoder.DecodeString(-1405982624));
        }
    }

    private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
    {
        HelpDialog helpDialog = new HelpDialog();
        helpDialog.StartPosition = FormStartPosition.CenterParent;
        helpDialog.ShowDialog();
    }

    private void registrationToolStripMenuItem_Click(object sender, EventArgs e)
    {
        RegistrationForm registrationForm = new RegistrationForm();
        registrationForm.StartPosition = FormStartPosition.CenterParent;
        registrationForm.ShowDialog();
    }

    /// <summary>
    /// Runs netsh with arguments built from a format chosen by the action: Add uses all five
    /// values, Delete uses the action, name and port, and any other action uses a fixed command. It
    /// blocks until netsh exits.
    /// </summary>
    private void CreateFirewallRule(string action, string firewallname, int serverport, string certificate, string rulename)
    {
        string command = string.Empty;
        // Double quotes are removed so the certificate text cannot end a quoted argument early. A
        // null certificate becomes an empty string.
        string safeCertificate = (certificate ?? string.Empty).Replace("\"", string.Empty);

        if (action == "Add")
        {
            command = string.Format(StringDecoder.DecodeString(-1405984415), new object[] { action, firewallname, serverport, safeCertificate, rulename });
        }
        else if (action == "Delete")
        {
            command = string.Format(StringDecoder.DecodeString(-1405984346), action, firewallname, serverport);
        }
        else
        {
            command = StringDecoder.DecodeString(-1405984372);
        }

        ProcessStartInfo p = new ProcessStartInfo(@"netsh", command);
        // The runas verb asks for elevation and only works with UseShellExecute true. If the user
        // declines, Process.Start throws to the caller.
        p.Verb = @"runas";
        p.CreateNoWindow = true;
        p.WindowStyle = ProcessWindowStyle.Hidden;
        p.UseShellExecute = true;
        Process process = Process.Start(p);
        process.WaitForExit();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the controls and hooks the events. The combo items "Disabled" and "Enabled" must keep
    /// matching the text compared in RegInitiate, btnSave_Click and btnManServer_Click.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm2));
        this.menuStrip1 = new System.Windows.Forms.MenuStrip();
        this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.activationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.manPolicyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.memberSearchToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.pnlMain = new System.Windows.Forms.Panel();
        this.txtCertThumbprint = new System.Windows.Forms.TextBox();
        this.btnBrowseCert = new System.Windows.Forms.Button();
        this.txtCert = new System.Windows.Forms.TextBox();
        this.lblCert = new System.Windows.Forms.Label();
        this.statusStrip1 = new System.Windows.Forms.StatusStrip();
        this.lblText = new System.Windows.Forms.ToolStripStatusLabel();
        this.btnSave = new System.Windows.Forms.Button();
        this.btnReset = new System.Windows.Forms.Button();
        this.btnCancel = new System.Windows.Forms.Button();
        this.btnBrowseLdap = new System.Windows.Forms.Button();
        this.lblCredential = new System.Windows.Forms.Label();
        this.txtUserGroup = new System.Windows.Forms.TextBox();
        this.txtLDAP = new System.Windows.Forms.TextBox();
        this.lblLDAP = new System.Windows.Forms.Label();
        this.cclInbound = new System.Windows.Forms.ComboBox();
        this.btnReload = new System.Windows.Forms.Button();
        this.lblInbound = new System.Windows.Forms.Label();
        this.pnlHeader = new System.Windows.Forms.Panel();
        this.linkDeveloper = new System.Windows.Forms.LinkLabel();
        this.registrationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
        this.menuStrip1.SuspendLayout();
        this.pnlMain.SuspendLayout();
        this.statusStrip1.SuspendLayout();
        this.pnlHeader.SuspendLayout();
        this.SuspendLayout();
        // 
        // menuStrip1
        // 
        this.menuStrip1.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
        this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.toolsToolStripMenuItem,
            this.helpToolStripMenuItem});
        this.menuStrip1.Location = new System.Drawing.Point(0, 0);
        this.menuStrip1.Name = StringDecoder.DecodeString(-1405984680);
        this.menuStrip1.Size = new System.Drawing.Size(645, 24);
        this.menuStrip1.TabIndex = 5;
        this.menuStrip1.Text = StringDecoder.DecodeString(-1405984680);
        // 
        // fileToolStripMenuItem
        // 
        this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exitToolStripMenuItem});
        this.fileToolStripMenuItem.Name = StringDecoder.DecodeString(-1405984695);
        this.fileToolStripMenuItem.Size = new System.Drawing.Size(35, 20);
        this.fileToolStripMenuItem.Text = StringDecoder.DecodeString(-1405984595);
        // 
        // exitToolStripMenuItem
        // 
        this.exitToolStripMenuItem.Name = StringDecoder.DecodeString(-1405984624);
        this.exitToolStripMenuItem.Size = new System.Drawing.Size(92, 22);
        this.exitToolStripMenuItem.Text = StringDecoder.DecodeString(-1405984524);
        this.exitToolStripMenuItem.Click += new System.EventHandler(this.btnClose_Click);
        // 
        // toolsToolStripMenuItem
        // 
        this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.manPolicyToolStripMenuItem,
            this.memberSearchToolStripMenuItem,
            this.toolStripSeparator1,
            this.activationToolStripMenuItem,
            this.registrationToolStripMenuItem});
        this.toolsToolStripMenuItem.Name = StringDecoder.DecodeString(-1405984513);
        this.toolsToolStripMenuItem.Size = new System.Drawing.Size(39, 20);
        this.toolsToolStripMenuItem.Text = StringDecoder.DecodeString(-1405984557);
        // 
        // activationToolStripMenuItem
        // 
        this.activationToolStripMenuItem.Name = StringDecoder.DecodeString(-1405984570);
        this.activationToolStripMenuItem.Size = new System.Drawing.Size(224, 22);
        this.activationToolStripMenuItem.Text = StringDecoder.DecodeString(-1405982938);
        this.activationToolStripMenuItem.Click += new System.EventHandler(this.activationToolStripMenuItem_Click);
        // 
        // manPolicyToolStripMenuItem
        // 
        this.manPolicyToolStripMenuItem.Name = StringDecoder.DecodeString(-1405982955);
        this.manPolicyToolStripMenuItem.Size = new System.Drawing.Size(224, 22);
        this.manPolicyToolStripMenuItem.Text = StringDecoder.DecodeString(-1405982963);
        this.manPolicyToolStripMenuItem.Click += new System.EventHandler(this.btnManServer_Click);
        // 
        // memberSearchToolStripMenuItem
        // 
        this.memberSearchToolStripMenuItem.Name = StringDecoder.DecodeString(-1405982874);
        this.memberSearchToolStripMenuItem.Size = new System.Drawing.Size(224, 22);
        this.memberSearchToolStripMenuItem.Text = StringDecoder.DecodeString(-1405982903);
        this.memberSearchToolStripMenuItem.Click += new System.EventHandler(this.memberSearchToolStripMenuItem_Click);
        // 
        // helpToolStripMenuItem
        // 
        this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutToolStripMenuItem});
        this.helpToolStripMenuItem.Name = StringDecoder.DecodeString(-1405982801);
        this.helpToolStripMenuItem.Size = new System.Drawing.Size(40, 20);
        this.helpToolStripMenuItem.Text = StringDecoder.DecodeString(-1405982845);
        // 
        // aboutToolStripMenuItem
        // 
        this.aboutToolStripMenuItem.Name = StringDecoder.DecodeString(-1405982730);
        this.aboutToolStripMenuItem.Size = new System.Drawing.Size(103, 22);
        this.aboutToolStripMenuItem.Text = StringDecoder.DecodeString(-1405982741);
        this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
        // 
        // pnlMain
        // 
        this.pnlMain.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
        this.pnlMain.Controls.Add(this.txtCertThumbprint);
        this.pnlMain.Controls.Add(this.btnBrowseCert);
        this.pnlMain.Controls.Add(this.txtCert);
        this.pnlMain.Controls.Add(this.lblCert);
        this.pnlMain.Controls.Add(this.statusStrip1);
        this.pnlMain.Controls.Add(this.btnSave);
        this.pnlMain.Controls.Add(this.btnReset);
        this.pnlMain.Controls.Add(this.btnCancel);
        this.pnlMain.Controls.Add(this.btnBrowseLdap);
        this.pnlMain.Controls.Add(this.lblCredential);
        this.pnlMain.Controls.Add(this.txtUserGroup);
        this.pnlMain.Controls.Add(this.txtLDAP);
        this.pnlMain.Controls.Add(this.lblLDAP);
        this.pnlMain.Controls.Add(this.cclInbound);
        this.pnlMain.Controls.Add(this.btnReload);
        this.pnlMain.Controls.Add(this.lblInbound);
        this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
        this.pnlMain.Location = new System.Drawing.Point(0, 24);
        this.pnlMain.Name = StringDecoder.DecodeString(-1405982753);
        this.pnlMain.Size = new System.Drawing.Size(645, 232);
        this.pnlMain.TabIndex = 24;
        // 
        // txtCertThumbprint
        // 
        this.txtCertThumbprint.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
        this.txtCertThumbprint.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.txtCertThumbprint.Enabled = false;
        this.txtCertThumbprint.Location = new System.Drawing.Point(341, 120);
        this.txtCertThumbprint.Name = StringDecoder.DecodeString(-1405982772);
        this.txtCertThumbprint.Size = new System.Drawing.Size(282, 20);
        this.txtCertThumbprint.TabIndex = 41;
        this.txtCertThumbprint.Visible = false;
        // 
        // btnBrowseCert
        // 
        this.btnBrowseCert.Cursor = System.Windows.Forms.Cursors.Hand;
        this.btnBrowseCert.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(128, 128, 255);
        this.btnBrowseCert.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.btnBrowseCert.Font = new System.Drawing.Font(StringDecoder.DecodeString(-1405983176), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.btnBrowseCert.Location = new System.Drawing.Point(546, 59);
        this.btnBrowseCert.Name = StringDecoder.DecodeString(-1405983213);
        this.btnBrowseCert.Size = new System.Drawing.Size(28, 20);
        this.btnBrowseCert.TabIndex = 40;
        this.btnBrowseCert.Text = StringDecoder.DecodeString(-1405983224);
        this.btnBrowseCert.UseVisualStyleBackColor = true;
        this.btnBrowseCert.Click += new System.EventHandler(this.btnBrowseCert_Click);
        // 
        // txtCert
        // 
        this.txtCert.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
        this.txtCert.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.txtCert.Enabled = false;
        this.txtCert.Location = new System.Drawing.Point(124, 61);
        this.txtCert.Name = StringDecoder.DecodeString(-1405983118);
        this.txtCert.Size = new System.Drawing.Size(418, 20);
        this.txtCert.TabIndex = 39;
        // 
        // lblCert
        // 
        this.lblCert.AutoSize = true;
        this.lblCert.Location = new System.Drawing.Point(11, 63);
        this.lblCert.Name = StringDecoder.DecodeString(-1405983121);
        this.lblCert.Size = new System.Drawing.Size(54, 13);
        this.lblCert.TabIndex = 38;
        this.lblCert.Text = StringDecoder.DecodeString(-1405982559);
        // 
        // statusStrip1
        // 
        this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblText});
        this.statusStrip1.Location = new System.Drawing.Point(0, 210);
        this.statusStrip1.Name = StringDecoder.DecodeString(-1405983140);
        this.statusStrip1.Size = new System.Drawing.Size(645, 22);
        this.statusStrip1.TabIndex = 37;
        this.statusStrip1.Text = StringDecoder.DecodeString(-1405983140);
        // 
        // lblText
        // 
        this.lblText.BackColor = System.Drawing.SystemColors.Control;
        this.lblText.Name = StringDecoder.DecodeString(-1405983153);
        this.lblText.Size = new System.Drawing.Size(109, 17);
        this.lblText.Text = StringDecoder.DecodeString(-1405983153);
        // 
        // btnSave
        // 
        this.btnSave.Cursor = System.Windows.Forms.Cursors.Hand;
        this.btnSave.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(128, 128, 255);
        this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.btnSave.Location = new System.Drawing.Point(386, 181);
        this.btnSave.Name = StringDecoder.DecodeString(-1405983069);
        this.btnSave.Size = new System.Drawing.Size(75, 23);
        this.btnSave.TabIndex = 27;
        this.btnSave.Text = StringDecoder.DecodeString(-1405983086);
        this.btnSave.UseVisualStyleBackColor = true;
        this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
        // 
        // btnReset
        // 
        this.btnReset.Cursor = System.Windows.Forms.Cursors.Hand;
        this.btnReset.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(128, 128, 255);
        this.btnReset.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.btnReset.Font = new System.Drawing.Font(StringDecoder.DecodeString(-1405983176), 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.btnReset.Location = new System.Drawing.Point(576, 146);
        this.btnReset.Name = StringDecoder.DecodeString(-1405983098);
        this.btnReset.Size = new System.Drawing.Size(47, 23);
        this.btnReset.TabIndex = 36;
        this.btnReset.Text = StringDecoder.DecodeString(-1405982987);
        this.btnReset.UseVisualStyleBackColor = true;
        this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
        // 
        // btnCancel
        // 
        this.btnCancel.Cursor = System.Windows.Forms.Cursors.Hand;
        this.btnCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(128, 128, 255);
        this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.btnCancel.Location = new System.Drawing.Point(548, 181);
        this.btnCancel.Name = StringDecoder.DecodeString(-1405981844);
        this.btnCancel.Size = new System.Drawing.Size(75, 23);
        this.btnCancel.TabIndex = 35;
        this.btnCancel.Text = StringDecoder.DecodeString(-1405984524);
        this.btnCancel.UseVisualStyleBackColor = true;
        this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
        // 
        // btnBrowseLdap
        // 
        this.btnBrowseLdap.Cursor = System.Windows.Forms.Cursors.Hand;
        this.btnBrowseLdap.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(128, 128, 255);
        this.btnBrowseLdap.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.btnBrowseLdap.Font = new System.Drawing.Font(StringDecoder.DecodeString(-1405983176), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.btnBrowseLdap.Location = new System.Drawing.Point(546, 148);
        this.btnBrowseLdap.Name = StringDecoder.DecodeString(-1405982983);
        this.btnBrowseLdap.Size = new System.Drawing.Size(28, 20);
        this.btnBrowseLdap.TabIndex = 34;
        this.btnBrowseLdap.Text = StringDecoder.DecodeString(-1405983224);
        this.btnBrowseLdap.UseVisualStyleBackColor = true;
        this.btnBrowseLdap.Click += new System.EventHandler(this.btnBrowseLdap_Click);
        // 
        // lblCredential
        // 
        this.lblCredential.AutoSize = true;
        this.lblCredential.Location = new System.Drawing.Point(11, 148);
        this.lblCredential.Name = StringDecoder.DecodeString(-1405982993);
        this.lblCredential.Size = new System.Drawing.Size(89, 13);
        this.lblCredential.TabIndex = 33;
        this.lblCredential.Text = StringDecoder.DecodeString(-1405983014);
        // 
        // txtUserGroup
        // 
        this.txtUserGroup.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
        this.txtUserGroup.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.txtUserGroup.Enabled = false;
        this.txtUserGroup.Location = new System.Drawing.Point(124, 148);
        this.txtUserGroup.Name = StringDecoder.DecodeString(-1405983439);
        this.txtUserGroup.Size = new System.Drawing.Size(418, 20);
        this.txtUserGroup.TabIndex = 32;
        // 
        // txtLDAP
        // 
        this.txtLDAP.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.txtLDAP.Location = new System.Drawing.Point(124, 90);
        this.txtLDAP.Name = StringDecoder.DecodeString(-1405983449);
        this.txtLDAP.Size = new System.Drawing.Size(499, 20);
        this.txtLDAP.TabIndex = 31;
        // 
        // lblLDAP
        // 
        this.lblLDAP.AutoSize = true;
        this.lblLDAP.Location = new System.Drawing.Point(11, 92);
        this.lblLDAP.Name = StringDecoder.DecodeString(-1405981922);
        this.lblLDAP.Size = new System.Drawing.Size(89, 13);
        this.lblLDAP.TabIndex = 30;
        this.lblLDAP.Text = StringDecoder.DecodeString(-1405983457);
        // 
        // cclInbound
        // 
        this.cclInbound.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.cclInbound.FormattingEnabled = true;
        this.cclInbound.Items.AddRange(new object[] {
            "Disabled",
            "Enabled"});
        this.cclInbound.Location = new System.Drawing.Point(124, 120);
        this.cclInbound.Name = StringDecoder.DecodeString(-1405983371);
        this.cclInbound.Size = new System.Drawing.Size(211, 21);
        this.cclInbound.TabIndex = 29;
        this.cclInbound.Text = "Disabled";
        // 
        // btnReload
        // 
        this.btnReload.Cursor = System.Windows.Forms.Cursors.Hand;
        this.btnReload.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(128, 128, 255);
        this.btnReload.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.btnReload.Location = new System.Drawing.Point(467, 181);
        this.btnReload.Name = StringDecoder.DecodeString(-1405983365);
        this.btnReload.Size = new System.Drawing.Size(75, 23);
        this.btnReload.TabIndex = 28;
        this.btnReload.Text = StringDecoder.DecodeString(-1405983404);
        this.btnReload.UseVisualStyleBackColor = true;
        this.btnReload.Click += new System.EventHandler(this.btnReload_Click);
        // 
        // lblInbound
        // 
        this.lblInbound.AutoSize = true;
        this.lblInbound.Location = new System.Drawing.Point(11, 125);
        this.lblInbound.Name = StringDecoder.DecodeString(-1405983398);
        this.lblInbound.Size = new System.Drawing.Size(34, 13);
        this.lblInbound.TabIndex = 26;
        this.lblInbound.Text = StringDecoder.DecodeString(-1405983409);
        // 
        // pnlHeader
        // 
        this.pnlHeader.BackgroundImage = ((System.Drawing.Image)(resources.GetObject(StringDecoder.DecodeString(-1405983310))));
        this.pnlHeader.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
        this.pnlHeader.Controls.Add(this.linkDeveloper);
        this.pnlHeader.Dock = System.Windows.Forms.DockStyle.Top;
        this.pnlHeader.Location = new System.Drawing.Point(0, 24);
        this.pnlHeader.Name = StringDecoder.DecodeString(-1405983337);
        this.pnlHeader.Size = new System.Drawing.Size(645, 49);
        this.pnlHeader.TabIndex = 25;
        // 
        // linkDeveloper
        // 
        this.linkDeveloper.AutoSize = true;
        this.linkDeveloper.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
        this.linkDeveloper.Location = new System.Drawing.Point(148, 28);
        this.linkDeveloper.Name = StringDecoder.DecodeString(-1405983356);
        this.linkDeveloper.Size = new System.Drawing.Size(111, 13);
        this.linkDeveloper.TabIndex = 10;
        this.linkDeveloper.TabStop = true;
        this.linkDeveloper.Text = StringDecoder.DecodeString(-1405983350);
        this.linkDeveloper.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkDeveloper_LinkClicked);
        // 
        // registrationToolStripMenuItem
        // 
        this.registrationToolStripMenuItem.Name = StringDecoder.DecodeString(-1405983261);
        this.registrationToolStripMenuItem.Size = new System.Drawing.Size(224, 22);
        this.registrationToolStripMenuItem.Text = StringDecoder.DecodeString(-1405983681);
        this.registrationToolStripMenuItem.Click += new System.EventHandler(this.registrationToolStripMenuItem_Click);
        // 
        // toolStripSeparator1
        // 
        this.toolStripSeparator1.Name = StringDecoder.DecodeString(-1405983738);
        this.toolStripSeparator1.Size = new System.Drawing.Size(221, 6);
        // 
        // MainForm2
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(645, 256);
        this.Controls.Add(this.pnlHeader);
        this.Controls.Add(this.pnlMain);
        this.Controls.Add(this.menuStrip1);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
        this.Icon = ((System.Drawing.Icon)(resources.GetObject(StringDecoder.DecodeString(-1405983624))));
        this.MainMenuStrip = this.menuStrip1;
        this.MaximizeBox = false;
        this.Name = StringDecoder.DecodeString(-1405983639);
        this.Text = StringDecoder.DecodeString(-1405983564);
        this.Load += new System.EventHandler(this.frmMain_Load);
        this.menuStrip1.ResumeLayout(false);
        this.menuStrip1.PerformLayout();
        this.pnlMain.ResumeLayout(false);
        this.pnlMain.PerformLayout();
        this.statusStrip1.ResumeLayout(false);
        this.statusStrip1.PerformLayout();
        this.pnlHeader.ResumeLayout(false);
        this.pnlHeader.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
