/*
 * Shows a dialog that takes a license key, checks it, and saves it to the registry. When the form
 * loads, the text box is filled with the key already stored in the same registry value. On Save,
 * the text is decrypted with a fixed key and a "PIN_ID:<id>" second argument, then split on ':'. A
 * fixed id is tried first, then one derived from this machine's name. A key is stored only if it
 * yields exactly four fields and the second names the machine. A key whose first field starts with
 * 'M' must also carry a future date in its third field.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.DirectoryServices;



using System.Resources;

using PW.Business;
using FenleRo.Utils;

public sealed class ActivationForm : Form
{
#region "Class ActivationForm - Designer"

    private IContainer components;
    private Label lblLicenseKey;
    private TextBox txtBoxLicence;
    private Button btnAdd;
    private Button btnCancel;

    public ActivationForm()
    {
        InitializeComponent();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (this.components != null))
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.lblLicenseKey = new System.Windows.Forms.Label();
        this.txtBoxLicence = new System.Windows.Forms.TextBox();
        this.btnAdd = new System.Windows.Forms.Button();
        this.btnCancel = new System.Windows.Forms.Button();
        this.SuspendLayout();
        this.lblLicenseKey.AutoSize = true;
        this.lblLicenseKey.Location = new System.Drawing.Point(21, 37);
        this.lblLicenseKey.Name = "sav";
        this.lblLicenseKey.Size = new System.Drawing.Size(25, 13);
        this.lblLicenseKey.TabIndex = 0;
        this.lblLicenseKey.Text = "Key";
        this.txtBoxLicence.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.txtBoxLicence.Location = new System.Drawing.Point(50, 34);
        this.txtBoxLicence.Name = "pup";
        this.txtBoxLicence.Size = new System.Drawing.Size(321, 20);
        this.txtBoxLicence.TabIndex = 1;
        this.btnAdd.Cursor = System.Windows.Forms.Cursors.Hand;
        this.btnAdd.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(128, 128, 255);
        this.btnAdd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.btnAdd.Location = new System.Drawing.Point(215, 86);
        this.btnAdd.Name = "new";
        this.btnAdd.Size = new System.Drawing.Size(75, 23);
        this.btnAdd.TabIndex = 2;
        this.btnAdd.Text = "Save";
        this.btnAdd.UseVisualStyleBackColor = true;
        this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
        this.btnCancel.Cursor = System.Windows.Forms.Cursors.Hand;
        this.btnCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(128, 128, 255);
        this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.btnCancel.Location = new System.Drawing.Point(296, 86);
        this.btnCancel.Name = "nop";
        this.btnCancel.Size = new System.Drawing.Size(75, 23);
        this.btnCancel.TabIndex = 3;
        this.btnCancel.Text = "Cancel";
        this.btnCancel.UseVisualStyleBackColor = true;
        this.btnCancel.Click += delegate(object p0, EventArgs p1)
        {
            base.Close();
        };
        base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
        base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
        base.ClientSize = new System.Drawing.Size(397, 143);
        base.Controls.Add(this.btnCancel);
        base.Controls.Add(this.btnAdd);
        base.Controls.Add(this.txtBoxLicence);
        base.Controls.Add(this.lblLicenseKey);
        base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        base.MaximizeBox = false;
        base.MinimizeBox = false;
        base.Name = "kol";
        this.Text = "Application_ Details";
        base.Load += new System.EventHandler(this.ActivationForm_Load);
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    #endregion

    #region "Class ActivationForm - Events"

    private void btnAdd_Click(object sender, EventArgs e)
    {
        // Any exception not handled inside ends up here and shows License_Overflow. This includes
        // a failed registry write and an unparsable date in the third field.
        try
        {
            EncryptHandle objEncrypt = new EncryptHandle("GySpYW5n22");
            bool IsError = false;
            string MACHINE_ID = StringHandler.ReverseString("licansm");
            string MachineName = string.Empty;
            // Splitting an empty string gives one empty element, so the array has length 1. The
            // four-field checks below fail unless a decrypt succeeds.
            string[] LicenseDetailsArray = string.Empty.Split(':');
            // A failed decrypt is ignored and leaves the array as it was.
            try
            {
                string licensedetails = objEncrypt.Decrypt(this.txtBoxLicence.Text, string.Format("{0}:{1}", "PIN_ID", MACHINE_ID));
                LicenseDetailsArray = licensedetails.Split(':');
            }
            catch { }
            // A valid key decrypts to four fields, with the machine name at index 1.
            if (LicenseDetailsArray.Length == 4)
            {
                MachineName = LicenseDetailsArray[1];
                if (MachineName.ToUpper() == "licansm")
                {

                    RegHandle objReg = new RegHandle();
                    objReg.SubKey = Constants.KEY_PW + Constants.KEY_LICENSE_TYPE;
                    objReg.ShowError = true;
                    objReg.WriteEx(Constants.KEY_LICENSE_NAME, this.txtBoxLicence.Text);
                    // Setting this to true is what skips the second attempt below. Close() does
                    // not leave the method.
                    IsError = true;
                    base.Close();
                }
            }

            if (IsError==false)
            {
                // The second attempt uses an id built from the upper-cased local machine name
                // through StringHandler.ReverseString.
                MACHINE_ID = StringHandler.ReverseString(Environment.MachineName.ToUpper());
                try
                {
                    string licensedetails = objEncrypt.Decrypt(this.txtBoxLicence.Text, string.Format("{0}:{1}", "PIN_ID", MACHINE_ID));
                    // If this decrypt throws, the array still holds the first attempt's result,
                    // and that result is what gets checked next.
                    LicenseDetailsArray = licensedetails.Split(':');
                }
                catch { }
                if (LicenseDetailsArray.Length == 4)
                {
                    MachineName = LicenseDetailsArray[1];
                    if (MachineName.ToUpper() == Environment.MachineName.ToUpper())
                    {

                        // A first field starting with 'M' marks a key with an expiry date in field
                        // 2. All other keys are stored without any date check.
                        if (LicenseDetailsArray[0].IndexOf('M') == 0)
                        {
                            // DateTime.Parse reads the date with the current culture. Text it
                            // cannot parse throws, and the outer catch handles it.
                            if (DateTime.Parse(LicenseDetailsArray[2]) > DateTime.Now)
                            {
                                RegHandle objReg = new RegHandle();
                                objReg.SubKey = Constants.KEY_PW + Constants.KEY_LICENSE_TYPE;
                                objReg.ShowError = true;
                                objReg.WriteEx(Constants.KEY_LICENSE_NAME, this.txtBoxLicence.Text);
                                MessageBox.Show("License_Success");
                                base.Close();
                            }
                            else
                                MessageBox.Show("License_Failed");
                        }
                        else
                        {
                            RegHandle objReg = new RegHandle();
                            objReg.SubKey = Constants.KEY_PW + Constants.KEY_LICENSE_TYPE;
                            objReg.ShowError = true;
                            objReg.WriteEx(Constants.KEY_LICENSE_NAME, this.txtBoxLicence.Text);
                            MessageBox.Show("License_Success");
                            base.Close();
                        }
                    }
                    else
                        MessageBox.Show("License_Failed_Invalid");
                }
                else
                    MessageBox.Show("License_Failed_Invalid");
            }
        }
        catch { MessageBox.Show("License_Overflow"); }
    }

    /// <summary>
    /// Fills the box with the stored key. Any failure is swallowed, so the form opens with an empty
    /// box.
    /// </summary>
    private void ActivationForm_Load(object sender, EventArgs e)
    {
        try
        {
            RegHandle objReg = new RegHandle();
            objReg.SubKey = Constants.KEY_PW + Constants.KEY_LICENSE_TYPE;
            objReg.ShowError = true;
            this.txtBoxLicence.Text = objReg.Read(Constants.KEY_LICENSE_NAME);
        }
        catch { }
    }
    #endregion
}
