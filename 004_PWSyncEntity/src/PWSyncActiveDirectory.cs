/*
 * Holds the settings for writing back to Active Directory as entries in the indexer inherited from
 * PWSyncServerUser, and its typed properties convert those entries on every read and write. Nine
 * mail flags share one colon-separated SMTPConfig entry, and four AD settings share one
 * semicolon-separated ADConfigure entry of key=value parts. Each setter for a packed entry
 * rebuilds the whole string, reading the other parts through their getters, so changing one part
 * keeps the rest. List properties join and split on ';', the SMTP password passes through
 * StringUtil on each access, and AttributesStr adds this class's sixteen entry keys to the base
 * list.
 */
using System;
using System.Linq;
using System.Text;

namespace PWSyncEntity
{
    /// <summary>
    /// Entity for ActiveDirectory WriteBack feature
    /// </summary>
    public class PWSyncActiveDirectory : PWSyncServerUser
    {
        // SMTPConfig: nine Y/N flags; ADConfigure: four "key=value" parts.
        private const string hash_basic_format = "{0}:{1}:{2}:{3}:{4}:{5}:{6}:{7}:{8}";
        /// <summary>
        /// Every ADConfigure setter rebuilds the whole entry from this format. The four lookup
        /// constants below must match the names before each '=' here, or GetConfigValue finds
        /// nothing and returns an empty string.
        /// </summary>
        private const string hash_config_basic_format = "DefaultOU={0};PrincipalDomain={1};GroupTargetKeyAttribute={2};TwoWay={3}";
        private const string hash_config_default_ou = "DefaultOU";
        private const string hash_config_domain_name = "PrincipalDomain";
        private const string hash_config_target_key_name = "GroupTargetKeyAttribute";
        private const string hash_config_twoway = "TwoWay";

        /// <summary>
        /// SMTPConfig starts with its nine flags off.
        /// </summary>
        public PWSyncActiveDirectory()
        {
            // Each SMTPConfig getter indexes the split string at positions 0 to 8, so the entry
            // needs at least nine colon-separated parts before any flag is read or set. Every flag
            // setter also reads the other eight flags first, so this default is what lets the
            // first flag assignment work.
            this["SMTPConfig"] = "N:N:N:N:N:N:N:N:N";
        }

        #region Properties

        #region SMTP Properties

        /// <summary>
        /// Mail sender SMTP server
        /// </summary>
        public string SMTPServer
        {
            get { return this["SMTPServer"].ToString(); }
            set { this["SMTPServer"] = value; }
        }

        /// <summary>
        /// Mail sender SMTP port number
        /// </summary>
        public int SMTPPort
        {
            // An empty stored value falls back to 25, and any other text must parse as an integer
            // or int.Parse throws. The setter hands the int to the indexer, and the getter reads
            // it back through ToString.
            get { return int.Parse(string.IsNullOrEmpty(this["SMTPPort"].ToString()) ? "25" : this["SMTPPort"].ToString()); }
            set { this["SMTPPort"] = value; }
        }

        /// <summary>
        /// Mail sender address
        /// </summary>
        public string MailFrom
        {
            get { return this["MailFrom"].ToString(); }
            set { this["MailFrom"] = value; }
        }

        /// <summary>
        /// Mail recipient address
        /// </summary>
        public string Recipient
        {
            get { return this["Recipient"].ToString(); }
            set { this["Recipient"] = value; }
        }

        /// <summary>
        /// SMTP SSL flag
        /// </summary>
        public bool SSL
        {
            // Flag positions in SMTPConfig are 0 SSL, 1 Anonymous, 2 Success, 3 Error, 4
            // CustomBody, 5 Initiator, 6 UserCreate, 7 UserDelete and 8 UserUpdate. Only an exact
            // "Y" counts as true, so "y" or any other text reads as false.
            get { return this["SMTPConfig"].ToString().Split(':')[0] == "Y"; }
            // Reads the eight other flags from the current string and writes all nine back,
            // replacing only position 0. For example, "N:Y:N:N:N:N:N:N:N" with SSL set to true
            // becomes "Y:Y:N:N:N:N:N:N:N". The other flag setters follow the same pattern for
            // their own position.
            set { this["SMTPConfig"] = string.Format(hash_basic_format, value ? "Y" : "N", this.Anonymous ? "Y" : "N", this.Success ? "Y" : "N", this.Error ? "Y" : "N", this.CustomBody ? "Y" : "N", this.Initiator ? "Y" : "N", this.UserCreate ? "Y" : "N", this.UserDelete ? "Y" : "N", this.UserUpdate ? "Y" : "N"); }
        }

        /// <summary>
        /// SMTP Anonymous flag
        /// </summary>
        public bool Anonymous
        {
            get { return this["SMTPConfig"].ToString().Split(':')[1] == "Y"; }
            set { this["SMTPConfig"] = string.Format(hash_basic_format, this.SSL ? "Y" : "N", value ? "Y" : "N", this.Success ? "Y" : "N", this.Error ? "Y" : "N", this.CustomBody ? "Y" : "N", this.Initiator ? "Y" : "N", this.UserCreate ? "Y" : "N", this.UserDelete ? "Y" : "N", this.UserUpdate ? "Y" : "N"); }
        }

        /// <summary>
        /// Send Successmail flag
        /// </summary>
        public bool Success
        {
            get { return this["SMTPConfig"].ToString().Split(':')[2] == "Y"; }
            set { this["SMTPConfig"] = string.Format(hash_basic_format, this.SSL ? "Y" : "N", this.Anonymous ? "Y" : "N", value ? "Y" : "N", this.Error ? "Y" : "N", this.CustomBody ? "Y" : "N", this.Initiator ? "Y" : "N", this.UserCreate ? "Y" : "N", this.UserDelete ? "Y" : "N", this.UserUpdate ? "Y" : "N"); }
        }

        /// <summary>
        /// Send ErrorMail flag
        /// </summary>
        public bool Error
        {
            get { return this["SMTPConfig"].ToString().Split(':')[3] == "Y"; }
            set { this["SMTPConfig"] = string.Format(hash_basic_format, this.SSL ? "Y" : "N", this.Anonymous ? "Y" : "N", this.Success ? "Y" : "N", value ? "Y" : "N", this.CustomBody ? "Y" : "N", this.Initiator ? "Y" : "N", this.UserCreate ? "Y" : "N", this.UserDelete ? "Y" : "N", this.UserUpdate ? "Y" : "N"); }
        }

        /// <summary>
        /// Custom mail body flag
        /// </summary>
        public bool CustomBody
        {
            get { return this["SMTPConfig"].ToString().Split(':')[4] == "Y"; }
            set { this["SMTPConfig"] = string.Format(hash_basic_format, this.SSL ? "Y" : "N", this.Anonymous ? "Y" : "N", this.Success ? "Y" : "N", this.Error ? "Y" : "N", value ? "Y" : "N", this.Initiator ? "Y" : "N", this.UserCreate ? "Y" : "N", this.UserDelete ? "Y" : "N", this.UserUpdate ? "Y" : "N"); }
        }

        /// <summary>
        /// Send Initiator mail flag
        /// </summary>
        public bool Initiator
        {
            get { return this["SMTPConfig"].ToString().Split(':')[5] == "Y"; }
            set { this["SMTPConfig"] = string.Format(hash_basic_format, this.SSL ? "Y" : "N", this.Anonymous ? "Y" : "N", this.Success ? "Y" : "N", this.Error ? "Y" : "N", this.CustomBody ? "Y" : "N", value ? "Y" : "N", this.UserCreate ? "Y" : "N", this.UserDelete ? "Y" : "N", this.UserUpdate ? "Y" : "N"); }
        }
        
        #endregion

        /// <summary>
        /// The SMTP server ID
        /// </summary>
        public string SMTPID
        {
            get { return this["SMTPID"].ToString(); }
            set { this["SMTPID"] = value; }
        }

        /// <summary>
        /// The SMTP server PW
        /// </summary>
        public string SMTPPW
        {
            // The entry holds whatever StringUtil.Crypt produced, and the getter runs
            // StringUtil.Decrypt on every read.
            get { return StringUtil.Decrypt(this["SMTPPW"].ToString()); }
            set { this["SMTPPW"] = StringUtil.Crypt(value); }
        }

        /// <summary>
        /// Subject
        /// </summary>
        public string Subject
        {
            get { return this["Subject"].ToString(); }
            set { this["Subject"] = value; }
        }

        /// <summary>
        /// AD attribute holding the initiator's mail address
        /// </summary>
        public string InitiatorAttribute
        {
            get { return this["InitiatorAttribute"].ToString(); }
            set { this["InitiatorAttribute"] = value; }
        }

        /// <summary>
        /// Mail sender body
        /// </summary>
        public string MailBody
        {
            get { return this["MailBody"].ToString(); }
            set { this["MailBody"] = value; }
        }

        /// <summary>
        /// Default OU
        /// </summary>
        public string DefaultOU
        {
            // Looks up the DefaultOU= part among the ';'-separated parts. A missing part or an
            // empty entry gives an empty string, not an error. A value containing ';' is cut at
            // that character when read back, because the whole entry is split on ';'.
            get { return GetConfigValue(this["ADConfigure"].ToString().Split(';'), hash_config_default_ou); }
            // Writes all four parts anew from the current values of the other three, so any
            // setting never assigned is written with an empty value, and TwoWay as N. For example,
            // setting DefaultOU to "Users" on an empty entry yields
            // "DefaultOU=Users;PrincipalDomain=;GroupTargetKeyAttribute=;TwoWay=N".
            set { this["ADConfigure"] = string.Format(hash_config_basic_format, value, this.PrincipalDomain, this.GroupTargetKeyAttribute, this.TwoWay ? "Y" : "N"); }
        }

        /// <summary>
        /// Default principal Domain name
        /// </summary>
        public string PrincipalDomain
        {
            get { return GetConfigValue(this["ADConfigure"].ToString().Split(';'), hash_config_domain_name); }
            set { this["ADConfigure"] = string.Format(hash_config_basic_format, this.DefaultOU, value, this.GroupTargetKeyAttribute, this.TwoWay ? "Y" : "N"); }
        }

        /// <summary>
        /// User-Group relationship mapping key
        /// </summary>
        public string GroupTargetKeyAttribute
        {
            get { return GetConfigValue(this["ADConfigure"].ToString().Split(';'), hash_config_target_key_name); }
            set { this["ADConfigure"] = string.Format(hash_config_basic_format, this.DefaultOU, this.PrincipalDomain, value, this.TwoWay ? "Y" : "N"); }
        }

        /// <summary>
        /// Two-way sync flag
        /// </summary>
        public bool TwoWay
        {
            // Only a stored TwoWay=Y reads as true, so a missing part or an empty ADConfigure
            // reads as false.
            get { return GetConfigValue(this["ADConfigure"].ToString().Split(';'), hash_config_twoway) == "Y"; }
            set { this["ADConfigure"] = string.Format(hash_config_basic_format, this.DefaultOU, this.PrincipalDomain, this.GroupTargetKeyAttribute, value ? "Y" : "N"); }
        }

        #region UserCreate Properties

        public bool UserCreate
        {
            // Positions 6 to 8 hold the create, delete and update flags, and their setters rebuild
            // all nine parts the same way as the flags above.
            get { return this["SMTPConfig"].ToString().Split(':')[6] == "Y"; }
            set
            {
                this["SMTPConfig"] = string.Format(hash_basic_format, this.SSL ? "Y" : "N", this.Anonymous ? "Y" : "N", this.Success ? "Y" : "N", this.Error ? "Y" : "N", this.CustomBody ? "Y" : "N", this.Initiator ? "Y" : "N", value ? "Y" : "N", this.UserDelete ? "Y" : "N", this.UserUpdate ? "Y" : "N");
            }
        }

        #endregion


        #region  UserDelete Properties

        public bool UserDelete
        {
            get { return this["SMTPConfig"].ToString().Split(':')[7] == "Y"; }
            set
            {
                this["SMTPConfig"] = string.Format(hash_basic_format, this.SSL ? "Y" : "N", this.Anonymous ? "Y" : "N", this.Success ? "Y" : "N", this.Error ? "Y" : "N", this.CustomBody ? "Y" : "N", this.Initiator ? "Y" : "N", this.UserCreate ? "Y" : "N", value ? "Y" : "N", this.UserUpdate ? "Y" : "N");
            }
        }

        #endregion


        #region UserUpdate Properties

        public bool UserUpdate
        {
            get { return this["SMTPConfig"].ToString().Split(':')[8] == "Y"; }
            set
            {
                this["SMTPConfig"] = string.Format(hash_basic_format, this.SSL ? "Y" : "N", this.Anonymous ? "Y" : "N", this.Success ? "Y" : "N", this.Error ? "Y" : "N", this.CustomBody ? "Y" : "N", this.Initiator ? "Y" : "N", this.UserCreate ? "Y" : "N", this.UserDelete ? "Y" : "N", value ? "Y" : "N");
            }
        }
        #endregion

        /// <summary>
        /// Sync times
        /// </summary>
        public string[] SyncTime
        {
            // Stored as one ';'-joined string. An empty stored value comes back as a one-element
            // array holding an empty string, not as an empty array. An element that contains ';'
            // comes back as several elements. The four attribute lists below behave the same way.
            get { return this["SyncTime"].ToString().Split(';'); }
            set { this["SyncTime"] = string.Join(";", value); }
        }

        /// <summary>
        /// User attributes mapped into AD
        /// </summary>
        public string[] UserMappedAtts
        {
            get { return this["UserMappedAtts"].ToString().Split(';'); }
            set { this["UserMappedAtts"] = string.Join(";", value); }
        }

        /// <summary>
        /// Group attributes mapped into AD
        /// </summary>
        public string[] GroupMappedAtts
        {
            get { return this["GroupMappedAtts"].ToString().Split(';'); }
            set { this["GroupMappedAtts"] = string.Join(";", value); }
        }

        /// <summary>
        /// User attributes included in sync
        /// </summary>
        public string[] UserIncludeAtts
        {
            get { return this["UserIncludeAtts"].ToString().Split(';'); }
            set { this["UserIncludeAtts"] = string.Join(";", value); }
        }

        /// <summary>
        /// Group attributes included in sync
        /// </summary>
        public string[] GroupIncludeAtts
        {
            get { return this["GroupIncludeAtts"].ToString().Split(';'); }
            set { this["GroupIncludeAtts"] = string.Join(";", value); }
        }
        #endregion

        #region Methods

        internal override string[] AttributesStr
        {
            get {
            StringBuilder builder = new StringBuilder();
            // The base list is flattened and then re-split together with this class's keys, so the
            // result holds the base keys followed by the sixteen keys appended below.
            builder.Append(string.Join(";", base.AttributesStr));
            // Separates the last base key from SMTPServer. If the base list is empty, this
            // separator leaves a leading empty element in the result.
            builder.Append(";");
            builder.Append("SMTPServer;SMTPPort;"); //SMTP Server, PORT
            builder.Append("MailFrom;Recipient;Subject;InitiatorAttribute;"); //Sender, Recipient, Subject, Initiator attribute
            builder.Append("MailBody;"); //Body
            builder.Append("SMTPConfig;"); //SMTP config
            builder.Append("SMTPID;SMTPPW;"); //SMTP account
            builder.Append("ADConfigure;");//ADConfig
            // There is no trailing ';' here, so the final split does not add an empty last
            // element.
            builder.Append("SyncTime;UserMappedAtts;GroupMappedAtts;UserIncludeAtts;GroupIncludeAtts");//sync atts
    
            return builder.ToString().Split(';');
        }
        }

        /// <summary>
        /// Returns the text after "key=" in the first part that contains it, or an empty string
        /// when no part does.
        /// </summary>
        private string GetConfigValue(string[] raw, string partkey)
        {
            string Rtn = string.Empty;
            try
            {
                foreach (string split in raw)
                {
                    // IndexOf finds the key anywhere in a part, not only at its start. Parts are
                    // tried in order, so the first part containing "key=" wins.
                    if (split.IndexOf(string.Format("{0}=", partkey)) > -1)
                    {
                        // Replace removes every occurrence of "key=" in the part, not just the
                        // leading one. For example, the part "DefaultOU=OU=Sales" with key
                        // DefaultOU gives "OU=Sales", because the text searched for is
                        // "DefaultOU=", not "OU=".
                        Rtn = split.Replace(string.Format("{0}=", partkey), string.Empty);
                        break;
                    }
                }
            }
            catch { }
            // Any exception in the loop, such as a null raw array, is swallowed, so the caller
            // always gets a non-null string, which is empty when the lookup failed.
            return Rtn;
        }

        #endregion
    }
}
