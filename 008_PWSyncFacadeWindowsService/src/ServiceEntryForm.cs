/*
 * Shows a dialog that lists the domain-group entries owned by a service owner and creates a new
 * service entry copied from the chosen one. The entries are queried through ADSISystem at a fixed
 * metabase path. The caller must set ServiceOwner, and optionally SelectedKey, before the form is
 * shown, because the query runs on Load. The query result is kept in hashTableParameters so that
 * btnOK_Click can copy the selected entry's properties into the entry it creates under the name
 * "<name>-<owner>".
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.DirectoryServices;



using System.Resources;

using PW.Business;
using FenleRo.Utils;

public sealed partial class ServiceEntryForm : Form
{

    #region "private variables"
    /// <summary>
    /// Key to preselect, matched against the full entry key, which is the combo's value.
    /// </summary>
    private string pSelectedKey;
    /// <summary>
    /// Used both in the search filter and as the suffix of the new entry's name.
    /// </summary>
    private string pServiceOwner;
    /// <summary>
    /// Path used for both the search and the create.
    /// </summary>
    private string pVirtualDirectory = "IIS://localhost/w3svc/1/ROOT";
    /// <summary>
    /// List separated by ';'. It names the properties to fetch and the ones to copy.
    /// </summary>
    private string pKeysRequired = Constants.ASP_APPLICATION_KEYS_REQUIRED;
    private string pModuleName = String.Empty;
    /// <summary>
    /// Maps each entry key to a Hashtable of that entry's properties. It is replaced on every load.
    /// </summary>
    private Hashtable hashTableParameters = new Hashtable();
  
    #endregion
    #region "Constructor"

    public ServiceEntryForm()
    {
        InitializeComponent();
        // Set after InitializeComponent so it overrides the designer's default position.
        this.StartPosition = FormStartPosition.CenterScreen;
    }

    #endregion
    #region "Windows Events"

    private void InitializeComponent()
    {
        this.txtboxapplication = new System.Windows.Forms.TextBox();
        this.lblname = new System.Windows.Forms.Label();
        this.lblDoumainGroup = new System.Windows.Forms.Label();
        this.cboBoxDomainGroup = new System.Windows.Forms.ComboBox();
        this.btnCancel = new System.Windows.Forms.Button();
        this.btnSave = new System.Windows.Forms.Button();
        this.SuspendLayout();
        // 
        // txtboxapplication
        // 
        this.txtboxapplication.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.txtboxapplication.Location = new System.Drawing.Point(79, 12);
        this.txtboxapplication.Name = "fax";
        this.txtboxapplication.Size = new System.Drawing.Size(258, 20);
        this.txtboxapplication.TabIndex = 47;
        // 
        // lblname
        // 
        this.lblname.AutoSize = true;
        this.lblname.Location = new System.Drawing.Point(10, 14);
        this.lblname.Name = "useTemplate";
        this.lblname.Size = new System.Drawing.Size(35, 13);
        this.lblname.TabIndex = 48;
        this.lblname.Text = "Name";
        // 
        // lblDoumainGroup
        // 
        this.lblDoumainGroup.AutoSize = true;
        this.lblDoumainGroup.Location = new System.Drawing.Point(12, 43);
        this.lblDoumainGroup.Name = "lblDoumainGroup";
        this.lblDoumainGroup.Size = new System.Drawing.Size(57, 13);
        this.lblDoumainGroup.TabIndex = 49;
        this.lblDoumainGroup.Text = "Domain group";
        // 
        // cboBoxDomainGroup
        // 
        this.cboBoxDomainGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.cboBoxDomainGroup.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.cboBoxDomainGroup.FormattingEnabled = true;
        this.cboBoxDomainGroup.Location = new System.Drawing.Point(79, 38);
        this.cboBoxDomainGroup.Name = "homePhafg";
        this.cboBoxDomainGroup.Size = new System.Drawing.Size(258, 21);
        this.cboBoxDomainGroup.TabIndex = 50;
        // 
        // btnCancel
        // 
        this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.btnCancel.Location = new System.Drawing.Point(262, 82);
        this.btnCancel.Name = "ho";
        this.btnCancel.Size = new System.Drawing.Size(75, 23);
        this.btnCancel.TabIndex = 52;
        this.btnCancel.Text = "Cancel";
        this.btnCancel.UseVisualStyleBackColor = true;
        this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
        // 
        // btnSave
        // 
        this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.btnSave.Location = new System.Drawing.Point(181, 82);
        this.btnSave.Name = "pager";
        this.btnSave.Size = new System.Drawing.Size(75, 23);
        this.btnSave.TabIndex = 51;
        this.btnSave.Text = "OK";
        this.btnSave.UseVisualStyleBackColor = true;
        this.btnSave.Click += new System.EventHandler(this.btnOK_Click);
        // 
        // ServiceEntryForm
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(349, 120);
        this.Controls.Add(this.btnCancel);
        this.Controls.Add(this.btnSave);
        this.Controls.Add(this.cboBoxDomainGroup);
        this.Controls.Add(this.lblDoumainGroup);
        this.Controls.Add(this.txtboxapplication);
        this.Controls.Add(this.lblname);
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "Testf";
        this.Text = "Select Application";
        this.Load += delegate(object sender, EventArgs e)
        {
            try
            {
                LoadDomainGroups();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.DIALOG_TITLE_SERVICE_PARAMETERS, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        };
        this.ResumeLayout(false);
        this.PerformLayout();

    }

    #endregion

    #region "Public Funtions"

    /// <summary>
    /// Getter and setter are method overloads, not a property.
    /// </summary>
    public string SelectedKey()
    {
        return pSelectedKey;
    }

    public void SelectedKey(string strSelectedKey)
    {
        this.pSelectedKey = strSelectedKey;
    }

    public string ServiceOwner()
    {
        return pServiceOwner;
    }

    public void ServiceOwner(string strServiceOwner)
    {
        this.pServiceOwner = strServiceOwner;
    }
    #endregion
    #region "Common Funtions"
 
    private void LoadDomainGroups()
    {
        try
        {
            this.cboBoxDomainGroup.Items.Clear();
            Dictionary<string, string> comboHashTable = new Dictionary<string, string>();

            AppSupport.WriteLog("Entry : Querying Domain Groups..", string.Empty);
            try
            {
                AppSupport.WriteLog("Search Query for Domain Groups", string.Empty);
                // The owner is substituted into the constant format to form the search filter.
                string filter = String.Format(Constants.DOMAIN_GROUP_KEYS_REQUIRED, ServiceOwner());
                hashTableParameters = ADSISystem.GetServiceEntries(pVirtualDirectory, filter, pKeysRequired.Split(';'));
            }
            catch (Exception ex)
            {
                AppSupport.WriteLog(string.Format("Failed : Search Query for Domain Groups.Message:{0}", ex.Message), string.Empty);
                // The failure is logged, then rethrown to the outer catch, which shows it.
                throw;
            }

            AppSupport.WriteLog("Completed : Querying Domain Groups", string.Empty);

            if (hashTableParameters != null && hashTableParameters.Count > 0)
            {
                foreach (string key in hashTableParameters.Keys)
                {
                    AppSupport.WriteLog(String.Format("Check if Object is Type:{0}", key), string.Empty);
                    string objClass = ((Hashtable)hashTableParameters[key])[Constants.ADS_PROPERTY_OBJECTCLASS].ToString();

                    AppSupport.WriteLog(String.Format("Add Object on Combobox,key:{0}", key), string.Empty);
                    // The combo shows the text before the first '-' and keeps the full key as its
                    // value. For example, "Admins-svc" is shown as "Admins". Two keys with the
                    // same prefix make Add throw, and the combo is then left unbound.
                    comboHashTable.Add(key.Split('-')[0], key);

                    AppSupport.WriteLog(String.Format("Done Adding Object on Combobox,key:{0}", key), string.Empty);
                }

                // Binding a Dictionary turns the items into KeyValuePair values, which is why Key
                // and Value are used as the display and value members.
                this.cboBoxDomainGroup.DataSource = (new BindingSource(comboHashTable, null));
                this.cboBoxDomainGroup.DisplayMember = "Key";
                this.cboBoxDomainGroup.ValueMember = "Value";
            }

            // This must run after the data source is bound, or there is nothing to select.
            if (!string.IsNullOrEmpty(SelectedKey()))
                this.cboBoxDomainGroup.SelectedValue = SelectedKey();
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, Constants.DIALOG_TITLE_SERVICE_PARAMETERS);
        }
    }

    private void btnOK_Click(object sender, EventArgs e)
    {
        // This local hides the field of the same name.
        string pModuleName = String.Empty;
        Hashtable pParameters = new Hashtable();
        try
        {
            // If nothing is selected, unboxing the null item throws, and the catch below reports
            // it.
            KeyValuePair<string, string> item = (KeyValuePair<string, string>)this.cboBoxDomainGroup.SelectedItem;
            pModuleName = item.Value;

            string[] keyelements = pKeysRequired.Split(';');
            foreach(string key in keyelements)
            {
                AppSupport.WriteLog(String.Format("{0}", pModuleName), string.Empty);
                // objectClass and objectCategory are left out, and every other required property
                // is copied as a string.
                if (key != Constants.ADS_PROPERTY_OBJECTCLASS && key != Constants.ADS_PROPERTY_OBJECTCATEGORY)
                    pParameters.Add(key, ((Hashtable)hashTableParameters[pModuleName])[key].ToString());
            }

            // For a name of " App " and owner "svc", the new entry is "App-svc". This is the same
            // "<name>-<owner>" shape that LoadDomainGroups splits on '-'.
            ADSISystem.CreateServiceEntry(pVirtualDirectory, string.Format("{0}-{1}", this.txtboxapplication.Text.Trim(), ServiceOwner()), pParameters);

            // The dialog closes only on success. On an error it stays open.
            this.Close();
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, Constants.DIALOG_TITLE_SERVICE_PARAMETERS, MessageBoxButtons.OK, MessageBoxIcon.Error);                
        }
    }


    private void btnCancel_Click(Object sender, System.EventArgs e)
    {
        this.Close();
    }
    #endregion
}
