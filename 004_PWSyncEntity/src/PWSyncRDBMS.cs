/*
 * Holds one sync target's settings as strings in a single Hashtable, keyed by the names
 * AttributeList supplies, and turns them into typed values on each read. Most properties map one
 * key to one string. Nine mail flags share the colon-separated "sendMail" entry, fourteen database
 * settings share the letter-tagged "rdbmsProperty" entry, and the attribute lists are ";"-joined.
 * A setter of a packed entry reads every sibling through its getter and rewrites the whole entry,
 * so the entry must already parse; the constructor's seeding ensures this. The database settings
 * feed getConnectionString and the get...FullString builders, and getSQLParams later collects the
 * "{{name}}" placeholders those builders emit.
 */
using System;
using System.Collections;
using System.Text;
using System.DirectoryServices;
using FenleRo.Utils;

namespace PWSyncEntity
{
    public class PWSyncRDBMS
    {

        /// <summary>
        /// Values kept in the "e" field of rdbmsProperty. PWEncryptionType's own setter writes SHA1
        /// as "SHA", and its getter maps "SHA" back to SHA1.
        /// </summary>
        public enum EncryptionType
        {
            PLAIN,
            MD5,
            SHA1
        }

        #region "Properties"
        /// <summary>
        /// Backing table for every setting. Values written by this class are strings, except
        /// SMTPPort, whose setter stores a boxed int. Every getter calls ToString on its entry, so
        /// a key missing from the table makes that getter throw NullReferenceException.
        /// </summary>
        Hashtable _property;

        // rdbmsProperty: each field as "letter:value;", the letter its getter looks for in
        // getRDBMSProperty. Keep any change to one in step with the other.
        private const string rdbms_property_format = "d:{0};a:{1};b:{2};f:{3};i:{4};y:{5};s:{6};e:{7};u:{8};l:{9};w:{10};n:{11};t:{12};z:{13};";
        #endregion

        /// <summary>
        /// The constructor seeds one empty entry per name in this list, so a getter can read only a
        /// key listed here or one set later. The constructor calls this property, so an override
        /// runs before a derived class's constructor body and cannot rely on that class's fields.
        /// </summary>
        internal virtual string[] AttributeList {
            get
            {
                // The names of the settings kept in Properties. Derived classes may override this.
                return "name;displayName;notes;targetKeyAttribute;subtree;smtpHost;smtpPort;mailFrom;recipient;sendMail;smtpId;smtpPw;subject;initiatorAttribute;customBody;excludedUsers;rdbmsProperty;Key;userMappedAtts;groupMappedAtts;userIncludeAtts;groupIncludeAtts".Split(new char[]{';'});
            }
        }

        /// <summary>
        /// Seeds every setting the getters read; "sendMail" gets its nine flags.
        /// </summary>
        public PWSyncRDBMS()
        {
            _property = new Hashtable();
            // Every name starts as an empty string, so getters return "" instead of throwing. For
            // rdbmsProperty this makes every letter field read as empty.
            foreach (string _name in AttributeList)
                _property[_name] = string.Empty;
            // The nine flags, in the index order each flag getter reads, are SSL, Anonymous,
            // Success, Error, CustomBody, Initiator, UserCreate, UserDelete and UserUpdate. A
            // value with fewer colon-separated parts makes the higher-index getters throw
            // IndexOutOfRangeException.
            _property["sendMail"] = "0:0:0:0:0:0:0:0:0";
        }

        /// <summary>
        /// Exposes the whole table to code in this assembly. The setter replaces the table
        /// outright, so a table supplied here must hold every key the getters read, and sendMail
        /// must still hold nine colon-separated flags.
        /// </summary>
        internal Hashtable Properties {
            get {
                return _property;
            }
            set {
                _property = value;
            }
        }

        #region "Collections of Properties"
        public string Name
        {
            get {
                return Properties["name"].ToString();
            }
            set {
                Properties["name"] = value;
            }
        }

        public string DisplayName
        {
            get {
                return Properties["displayName"].ToString();
            }
            set {
                Properties["displayName"] = value;
            }
        }

        public string Notes
        {
            get
            {
                return Properties["notes"].ToString();
            }
            set
            {
                Properties["notes"] = value;
            }
        }

        /// <summary>
        /// The column compared against {{username}}, or against '?' in the password update, in
        /// every statement builder except the insert.
        /// </summary>
        public string TargetKeyAttribute
        {
            get {
                return Properties["targetKeyAttribute"].ToString();
            }
            set {
                Properties["targetKeyAttribute"] = value;
            }
        }

        /// <summary>
        /// Only the exact text "1" reads as true; an empty entry or any other text reads as false.
        /// The setter writes back "1" or "0".
        /// </summary>
        public bool SubTree
        {
            get {
                return Properties["subtree"].ToString() == "1" ? true : false;
            }
            set {
                Properties["subtree"] = value ? "1" : "0";
            }
        }

        public string SMTPServer
        {
            get {
                return Properties["smtpHost"].ToString();
            }
            set {
                Properties["smtpHost"] = value;
            }
        }

        /// <summary>
        /// An empty entry reads as 0, and any other non-numeric text makes int.Parse throw
        /// FormatException. The setter stores the int itself, which ToString turns back into digits
        /// on the next read.
        /// </summary>
        public int SMTPPort
        {
            get {
                return int.Parse(string.IsNullOrEmpty(Properties["smtpPort"].ToString()) ? "0" : Properties["smtpPort"].ToString());
            }
            set {
                Properties["smtpPort"] = value;
            }
        }

        public string MailFrom
        {
            get {
                return Properties["mailFrom"].ToString();
            }
            set {
                Properties["mailFrom"] = value;
            }
        }

        public string Recipient
        {
            get {
                return Properties["recipient"].ToString();
            }
            set {
                Properties["recipient"] = value;
            }
        }

        /// <summary>
        /// Each flag property reads its own position of the colon-split sendMail value and counts
        /// only "1" as true. Each setter rebuilds all nine positions, reading the other eight
        /// through their getters, so writing one flag leaves the rest unchanged. Example: from
        /// "0:0:1:0:0:0:0:0:0", setting SSL to true gives "1:0:1:0:0:0:0:0:0".
        /// </summary>
        public bool SSL
        {
            get {
                return Properties["sendMail"].ToString().Split(new char[] { ':' })[0] == "1" ? true : false;
            }
            set {
                Properties["sendMail"] = string.Format("{0}:{1}:{2}:{3}:{4}:{5}:{6}:{7}:{8}", (value ? "1" : "0"), (Anonymous ? "1" : "0"), (Success ? "1" : "0"), (Error ? "1" : "0"), (CustomBody ? "1" : "0"), (Initiator ? "1" : "0"), (UserCreate ? "1" : "0"), (UserDelete ? "1" : "0"), (UserUpdate ? "1" : "0"));
            }
        }

        public bool Anonymous
        {
            get {
                return Properties["sendMail"].ToString().Split(new char[] { ':' })[1] == "1" ? true : false;
            }
            set {
                Properties["sendMail"] = string.Format("{0}:{1}:{2}:{3}:{4}:{5}:{6}:{7}:{8}", (SSL ? "1" : "0"), (value ? "1" : "0"), (Success ? "1" : "0"), (Error ? "1" : "0"), (CustomBody ? "1" : "0"), (Initiator ? "1" : "0"), (UserCreate ? "1" : "0"), (UserDelete ? "1" : "0"), (UserUpdate ? "1" : "0"));
            }
        }

        public bool Success
        {
            get {
                return Properties["sendMail"].ToString().Split(new char[] { ':' })[2] == "1" ? true : false;
            }
            set {
                Properties["sendMail"] = string.Format("{0}:{1}:{2}:{3}:{4}:{5}:{6}:{7}:{8}", (SSL ? "1" : "0"), (Anonymous ? "1" : "0"), (value ? "1" : "0"), (Error ? "1" : "0"), (CustomBody ? "1" : "0"), (Initiator ? "1" : "0"), (UserCreate ? "1" : "0"), (UserDelete ? "1" : "0"), (UserUpdate ? "1" : "0"));
            }
        }

        public bool Error
        {
            get
            {
                return Properties["sendMail"].ToString().Split(new char[] { ':' })[3] == "1" ? true : false;
            }
            set
            {
                Properties["sendMail"] = string.Format("{0}:{1}:{2}:{3}:{4}:{5}:{6}:{7}:{8}", (SSL ? "1" : "0"), (Anonymous ? "1" : "0"), (Success ? "1" : "0"), (value ? "1" : "0"), (CustomBody ? "1" : "0"), (Initiator ? "1" : "0"), (UserCreate ? "1" : "0"), (UserDelete ? "1" : "0"), (UserUpdate ? "1" : "0"));
            }
        }

        public bool CustomBody
        {
            get
            {
                return Properties["sendMail"].ToString().Split(new char[] { ':' })[4] == "1" ? true : false;
            }
            set
            {
                Properties["sendMail"] = string.Format("{0}:{1}:{2}:{3}:{4}:{5}:{6}:{7}:{8}", (SSL ? "1" : "0"), (Anonymous ? "1" : "0"), (Success ? "1" : "0"), (Error ? "1" : "0"), (value ? "1" : "0"), (Initiator ? "1" : "0"), (UserCreate ? "1" : "0"), (UserDelete ? "1" : "0"), (UserUpdate ? "1" : "0"));
            }
        }

        public string SMTPID
        {
            get
            {
                return Properties["smtpId"].ToString();
            }
            set
            {
                Properties["smtpId"] = value;
            }
        }

        /// <summary>
        /// The table keeps only the StringUtil.Crypt form under "smtpPw", and each read passes it
        /// through StringUtil.Decrypt. Code that reads Properties directly therefore sees the
        /// crypted text.
        /// </summary>
        public string SMTPPW
        {
            get
            {
                return StringUtil.Decrypt(Properties["smtpPw"].ToString()); 
            }
            set
            {
                Properties["smtpPw"] = StringUtil.Crypt(value);
            }
        }

        public string Subject
        {
            get
            {
                return Properties["subject"].ToString(); 
            }
            set
            {
                Properties["subject"] = value;
            }
        }

        public string InitiatorAttribute
        {
            get
            {
                return Properties["initiatorAttribute"].ToString();
            }
            set
            {
                Properties["initiatorAttribute"] = value;
            }
        }

        /// <summary>
        /// 發送電子郵件時的 Body
        /// </summary>
        public string MailBody
        {
            get
            {
                return Properties["customBody"].ToString();
            }
            set
            {
                Properties["customBody"] = value;
            }
        }

        /// <summary>
        /// Position 5 of the sendMail flags, between CustomBody and UserCreate. The argument order
        /// in this setter's format call must match that position.
        /// </summary>
        public bool Initiator
        {
            get
            {
                return Properties["sendMail"].ToString().Split(new char[] { ':' })[5] == "1" ? true : false;
            }
            set
            {
                Properties["sendMail"] = string.Format("{0}:{1}:{2}:{3}:{4}:{5}:{6}:{7}:{8}", (SSL ? "1" : "0"), (Anonymous ? "1" : "0"), (Success ? "1" : "0"), (Error ? "1" : "0"), (CustomBody ? "1" : "0"), (value ? "1" : "0"), (UserCreate ? "1" : "0"), (UserDelete ? "1" : "0"), (UserUpdate ? "1" : "0"));
            }
        }

        /// <summary>
        /// Positions 6 to 8 hold UserCreate, UserDelete and UserUpdate, in that order, matching the
        /// format arguments in every flag setter.
        /// </summary>
        public bool UserCreate
        {
            get
            {
                return Properties["sendMail"].ToString().Split(new char[] { ':' })[6] == "1" ? true : false;
            }
            set
            {
                Properties["sendMail"] = string.Format("{0}:{1}:{2}:{3}:{4}:{5}:{6}:{7}:{8}", (SSL ? "1" : "0"), (Anonymous ? "1" : "0"), (Success ? "1" : "0"), (Error ? "1" : "0"), (CustomBody ? "1" : "0"), (Initiator ? "1" : "0"), (value ? "1" : "0"), (UserDelete ? "1" : "0"), (UserUpdate ? "1" : "0"));
            }
        }

        public bool UserDelete
        {
            get
            {
                return Properties["sendMail"].ToString().Split(new char[] { ':' })[7] == "1" ? true : false;
            }
            set
            {
                Properties["sendMail"] = string.Format("{0}:{1}:{2}:{3}:{4}:{5}:{6}:{7}:{8}", (SSL ? "1" : "0"), (Anonymous ? "1" : "0"), (Success ? "1" : "0"), (Error ? "1" : "0"), (CustomBody ? "1" : "0"), (Initiator ? "1" : "0"), (UserCreate ? "1" : "0"), (value ? "1" : "0"), (UserUpdate ? "1" : "0"));
            }
        }

        public bool UserUpdate
        {
            get
            {
                return Properties["sendMail"].ToString().Split(new char[] { ':' })[8] == "1" ? true : false;
            }
            set
            {
                Properties["sendMail"] = string.Format("{0}:{1}:{2}:{3}:{4}:{5}:{6}:{7}:{8}", (SSL ? "1" : "0"), (Anonymous ? "1" : "0"), (Success ? "1" : "0"), (Error ? "1" : "0"), (CustomBody ? "1" : "0"), (Initiator ? "1" : "0"), (UserCreate ? "1" : "0"), (UserDelete ? "1" : "0"), (value ? "1" : "0"));
            }
        }

        /// <summary>
        /// The list is lower-cased both on write and on read, so a name compared against it must be
        /// lower-cased too. An empty entry reads as an array holding one empty string, not as an
        /// empty array.
        /// </summary>
        public string[] ExcludedUsers
        {
            get 
            {
                return Properties["excludedUsers"].ToString().ToLower().Split(new char[] { ';' }); 
            }
            set {
                Properties["excludedUsers"] = string.Join(";", value).ToLower();
            }
        }
        #endregion

        #region "Collections of RDBMS Properties"
        public string DBServer
        {
            get
            {
                // Reads the "d" field. With the seeded empty entry, the split yields one empty
                // piece and the result is empty. Example: "d:srv1;a:x;b:db;" gives "srv1".
                return getRDBMSProperty(Properties["rdbmsProperty"].ToString().Split(new char[] { ';' }),"d");
            }
            set
            {
                // All fourteen fields are rewritten together, each read back through its own
                // getter, so the field order here must match every other setter in this region.
                Properties["rdbmsProperty"] = string.Format(rdbms_property_format,
                                                                                       value,
                                                                                       StringUtil.Crypt(AdminPW),
                                                                                       Database,
                                                                                       Filter,
                                                                                       AdminID,
                                                                                       DatabaseType,
                                                                                       Select,
                                                                                       PWEncryptionType,
                                                                                       Update,
                                                                                       From,
                                                                                       Where,
                                                                                       Insert,
                                                                                       SecurityType,
                                                                                       PasswordColumn);

            }
        }

        /// <summary>
        /// Field "a" holds the StringUtil.Crypt form, and this getter decrypts it. Every other
        /// setter passes StringUtil.Crypt(AdminPW), which decrypts through this getter and crypts
        /// again, so a sibling setter writes this field back in crypted form as well.
        /// </summary>
        public string AdminPW
        {
            get
            {
                return StringUtil.Decrypt(getRDBMSProperty(Properties["rdbmsProperty"].ToString().Split(new char[] { ';' }), "a"));
            }
            set
            {
                Properties["rdbmsProperty"] = string.Format(rdbms_property_format,
                                                                                       DBServer,
                                                                                       StringUtil.Crypt(value),
                                                                                       Database,
                                                                                       Filter,
                                                                                       AdminID,
                                                                                       DatabaseType,
                                                                                       Select,
                                                                                       PWEncryptionType,
                                                                                       Update,
                                                                                       From,
                                                                                       Where,
                                                                                       Insert,
                                                                                       SecurityType,
                                                                                       PasswordColumn);

            }
        }

        public string Database
        {
            get
            {
                return getRDBMSProperty(Properties["rdbmsProperty"].ToString().Split(new char[] { ';' }), "b");
            }
            set
            {
                Properties["rdbmsProperty"] = string.Format(rdbms_property_format,
                                                                                       DBServer,
                                                                                       StringUtil.Crypt(AdminPW),
                                                                                       value,
                                                                                       Filter,
                                                                                       AdminID,
                                                                                       DatabaseType,
                                                                                       Select,
                                                                                       PWEncryptionType,
                                                                                       Update,
                                                                                       From,
                                                                                       Where,
                                                                                       Insert,
                                                                                       SecurityType,
                                                                                       PasswordColumn);
            }
        }

        /// <summary>
        /// Stored together with its own "where" keyword, because the statement builders append it
        /// straight after the table name or the Update text and then add " and " before the key
        /// test.
        /// </summary>
        public string Filter
        {
            get
            {
                return getRDBMSProperty(Properties["rdbmsProperty"].ToString().Split(new char[] { ';' }), "f");
            }
            set
            {
                Properties["rdbmsProperty"] = string.Format(rdbms_property_format,
                                                                                       DBServer,
                                                                                       StringUtil.Crypt(AdminPW),
                                                                                       Database,
                                                                                       value,
                                                                                       AdminID,
                                                                                       DatabaseType,
                                                                                       Select,
                                                                                       PWEncryptionType,
                                                                                       Update,
                                                                                       From,
                                                                                       Where,
                                                                                       Insert,
                                                                                       SecurityType,
                                                                                       PasswordColumn);
            }
        }

        public string AdminID
        {
            get
            {
                return getRDBMSProperty(Properties["rdbmsProperty"].ToString().Split(new char[] { ';' }), "i");
            }
            set
            {
                Properties["rdbmsProperty"] = string.Format(rdbms_property_format,
                                                                                       DBServer,
                                                                                       StringUtil.Crypt(AdminPW),
                                                                                       Database,
                                                                                       Filter,
                                                                                       value,
                                                                                       DatabaseType,
                                                                                       Select,
                                                                                       PWEncryptionType,
                                                                                       Update,
                                                                                       From,
                                                                                       Where,
                                                                                       Insert,
                                                                                       SecurityType,
                                                                                       PasswordColumn);

            }
        }

        /// <summary>
        /// Chooses the connection-string branch. Text containing "oledb" in any case is used as the
        /// Provider itself, text starting with "." selects a case in getConnectionString, and
        /// anything else produces an empty connection string.
        /// </summary>
        public string DatabaseType
        {
            get
            {
                return getRDBMSProperty(Properties["rdbmsProperty"].ToString().Split(new char[] { ';' }), "y");
            }
            set
            {
                Properties["rdbmsProperty"] = string.Format(rdbms_property_format,
                                                                                       DBServer,
                                                                                       StringUtil.Crypt(AdminPW),
                                                                                       Database,
                                                                                       Filter,
                                                                                       AdminID,
                                                                                       value,
                                                                                       Select,
                                                                                       PWEncryptionType,
                                                                                       Update,
                                                                                       From,
                                                                                       Where,
                                                                                       Insert,
                                                                                       SecurityType,
                                                                                       PasswordColumn);

            }
        }

        public EncryptionType PWEncryptionType
        {
            get
            {
                // Reads field "e". An empty value becomes PLAIN, and the "SHA" that this
                // property's setter writes becomes SHA1.
                string EnryptionType = getRDBMSProperty(Properties["rdbmsProperty"].ToString().Split(new char[] { ';' }), "e");
                EnryptionType = string.IsNullOrEmpty(EnryptionType) ? "PLAIN" : EnryptionType;
                EnryptionType = (EnryptionType == "SHA" ? "SHA1" : EnryptionType);
                // Only the text before any ':' is parsed. Enum.Parse is case-sensitive here and
                // throws ArgumentException for a name outside the enum, such as "sha".
                return (EncryptionType)Enum.Parse(typeof(EncryptionType), EnryptionType.Split(new char[] { ':' })[0]);
            }
            set
            {
                // Only this setter writes "SHA". The other setters pass the enum value itself,
                // whose ToString gives "SHA1", so either form can be stored and the getter accepts
                // both.
                string PWType = value == EncryptionType.SHA1 ? "SHA" : value.ToString();
                Properties["rdbmsProperty"] = string.Format(rdbms_property_format,
                                                                                       DBServer,
                                                                                       StringUtil.Crypt(AdminPW),
                                                                                       Database,
                                                                                       Filter,
                                                                                       AdminID,
                                                                                       DatabaseType,
                                                                                       Select,
                                                                                       PWType,
                                                                                       Update,
                                                                                       From,
                                                                                       Where,
                                                                                       Insert,
                                                                                       SecurityType,
                                                                                       PasswordColumn);

            }
        }

        /// <summary>
        /// The column list placed after "select" in getSelectFullString. It is stored as field "s".
        /// </summary>
        public string Select
        {
            get
            {
                return getRDBMSProperty(Properties["rdbmsProperty"].ToString().Split(new char[] { ';' }), "s");
            }
            set
            {
                Properties["rdbmsProperty"] = string.Format(rdbms_property_format,
                                                                                       DBServer,
                                                                                       StringUtil.Crypt(AdminPW),
                                                                                       Database,
                                                                                       Filter,
                                                                                       AdminID,
                                                                                       DatabaseType,
                                                                                       value,
                                                                                       PWEncryptionType,
                                                                                       Update,
                                                                                       From,
                                                                                       Where,
                                                                                       Insert,
                                                                                       SecurityType,
                                                                                       PasswordColumn);

            }
        }

        /// <summary>
        /// Used verbatim as the start of getUpdateFullString. The filter, or "where ", is appended
        /// directly after it, so the stored text must end with whitespace.
        /// </summary>
        public string Update
        {
            get
            {
                return getRDBMSProperty(Properties["rdbmsProperty"].ToString().Split(new char[] { ';' }), "u");
            }
            set
            {
                Properties["rdbmsProperty"] = string.Format(rdbms_property_format,
                                                                                       DBServer,
                                                                                       StringUtil.Crypt(AdminPW),
                                                                                       Database,
                                                                                       Filter,
                                                                                       AdminID,
                                                                                       DatabaseType,
                                                                                       Select,
                                                                                       PWEncryptionType,
                                                                                       value,
                                                                                       From,
                                                                                       Where,
                                                                                       Insert,
                                                                                       SecurityType,
                                                                                       PasswordColumn);

            }
        }

        /// <summary>
        /// The table name for the select, delete and password-update statements, stored as field
        /// "l".
        /// </summary>
        public string From
        {
            get
            {
                return getRDBMSProperty(Properties["rdbmsProperty"].ToString().Split(new char[] { ';' }), "l");
            }
            set
            {
                Properties["rdbmsProperty"] = string.Format(rdbms_property_format,
                                                                                       DBServer,
                                                                                       StringUtil.Crypt(AdminPW),
                                                                                       Database,
                                                                                       Filter,
                                                                                       AdminID,
                                                                                       DatabaseType,
                                                                                       Select,
                                                                                       PWEncryptionType,
                                                                                       Update,
                                                                                       value,
                                                                                       Where,
                                                                                       Insert,
                                                                                       SecurityType,
                                                                                       PasswordColumn);

            }
        }

        public string Where
        {
            get
            {
                return getRDBMSProperty(Properties["rdbmsProperty"].ToString().Split(new char[] { ';' }), "w");
            }
            set
            {
                Properties["rdbmsProperty"] = string.Format(rdbms_property_format,
                                                                                       DBServer,
                                                                                       StringUtil.Crypt(AdminPW),
                                                                                       Database,
                                                                                       Filter,
                                                                                       AdminID,
                                                                                       DatabaseType,
                                                                                       Select,
                                                                                       PWEncryptionType,
                                                                                       Update,
                                                                                       From,
                                                                                       value,
                                                                                       Insert,
                                                                                       SecurityType,
                                                                                       PasswordColumn);
            }
        }

        /// <summary>
        /// Returned unchanged by getInsertFullString; no filter or key test is added to it.
        /// </summary>
        public string Insert
        {
            get
            {
                return getRDBMSProperty(Properties["rdbmsProperty"].ToString().Split(new char[] { ';' }), "n");
            }
            set
            {
                Properties["rdbmsProperty"] = string.Format(rdbms_property_format,
                                                                                       DBServer,
                                                                                       StringUtil.Crypt(AdminPW),
                                                                                       Database,
                                                                                       Filter,
                                                                                       AdminID,
                                                                                       DatabaseType,
                                                                                       Select,
                                                                                       PWEncryptionType,
                                                                                       Update,
                                                                                       From,
                                                                                       Where,
                                                                                       value,
                                                                                       SecurityType,
                                                                                       PasswordColumn);

            }
        }

        /// <summary>
        /// Each branch of getConnectionString reads this differently. The oledb branch wants empty
        /// or "User" for a login, .MySql wants empty, and .SqlClient looks for "Windows" anywhere
        /// in the text.
        /// </summary>
        public string SecurityType
        {
            get
            {
                return getRDBMSProperty(Properties["rdbmsProperty"].ToString().Split(new char[] { ';' }), "t");
            }
            set
            {
                Properties["rdbmsProperty"] = string.Format(rdbms_property_format,
                                                                                       DBServer,
                                                                                       StringUtil.Crypt(AdminPW),
                                                                                       Database,
                                                                                       Filter,
                                                                                       AdminID,
                                                                                       DatabaseType,
                                                                                       Select,
                                                                                       PWEncryptionType,
                                                                                       Update,
                                                                                       From,
                                                                                       Where,
                                                                                       Insert,
                                                                                       value,
                                                                                       PasswordColumn);

            }
        }

        /// <summary>
        /// The column that the first '?' parameter sets in getUpdatePasswordFullString.
        /// </summary>
        public string PasswordColumn
        {
            get
            {
                return getRDBMSProperty(Properties["rdbmsProperty"].ToString().Split(new char[] { ';' }), "z");
            }
            set
            {
                Properties["rdbmsProperty"] = string.Format(rdbms_property_format,
                                                                                       DBServer,
                                                                                       StringUtil.Crypt(AdminPW),
                                                                                       Database,
                                                                                       Filter,
                                                                                       AdminID,
                                                                                       DatabaseType,
                                                                                       Select,
                                                                                       PWEncryptionType,
                                                                                       Update,
                                                                                       From,
                                                                                       Where,
                                                                                       Insert,
                                                                                       SecurityType,
                                                                                       value);
            } 
        }

        /// <summary>
        /// The table holds the decrypted form under "Key", while this property hands out and
        /// accepts the EncryptHandle-encrypted form. Reading encrypts the stored value again on
        /// every call, and any failure there gives an empty string. Writing tries to decrypt the
        /// given text; if that throws, the text is stored as given, so plain input is accepted too.
        /// </summary>
        public string Key
        {
            get {
                string sRet = string.Empty;

                try
                {
                    sRet = new EncryptHandle("1.2.840.113549.3.2").Encrypt(Properties["Key"].ToString(), @"ENCRYPTION_KEY_PLACEHOLDER");
                }
                catch
                {
                    sRet = string.Empty;
                }

                return sRet;
            }
            set {
                Properties["Key"] = value;

                try
                {
                    Properties["Key"] = new EncryptHandle("1.2.840.113549.3.2").Decrypt(value, @"ENCRYPTION_KEY_PLACEHOLDER");
                }
                catch
                {
                    Properties["Key"] = value;
                }
            }
        }

        /// <summary>
        /// The raw ";"-separated entries behind UserMappedDetailAtts. An empty entry reads as one
        /// empty string, which the detail getter skips.
        /// </summary>
        public string[] UserMappedAtts
        {
            get
            {
                return Properties["userMappedAtts"].ToString().Split(new char[] { ';' });
            }
            set
            {
                Properties["userMappedAtts"] = string.Join(";", value);
            }
        }

        public Hashtable UserMappedDetailAtts
        {
            get {
                // A fresh table is built on every read, so changes to it reach the stored settings
                // only when the table is assigned back through the setter.
                Hashtable htRet = new Hashtable();
                string[] sAtts = UserMappedAtts;

                foreach (string _att in sAtts)
                {
                    if (!string.IsNullOrEmpty(_att))
                    {
                        // An entry beginning with "&" becomes a nested table of numbered groups.
                        // Example: "&grp&op(a:1)):b:2)))c:3" splits into "&grp" and
                        // "a:1)):b:2)))c:3", then into the groups "a:1)):b:2" and "c:3". The
                        // result is &grp mapped to {"0": {a:1, b:2}, "1": {c:3}}.
                        if (_att.Substring(0, 1) == "&")
                        {
                            Hashtable htRef = new Hashtable();
                            string[] _def = _att.Split(new string[1] { "&op(" }, StringSplitOptions.None);
                            string[] _list = _def[1].Split(new string[1] { ")))" }, StringSplitOptions.None);
                            int _i = 0;

                            foreach (string _tis in _list)
                            {
                                Hashtable _htx = new Hashtable();
                                string[] _value = _tis.Split(new string[1] { ")):" }, StringSplitOptions.None);
                                foreach (string _item in _value)
                                {
                                    string[] _its = _item.Split(':');
                                    // Only the first two ':' pieces are kept, so a value
                                    // containing ':' is cut. A pair without ':' throws
                                    // IndexOutOfRangeException, and a repeated name within one
                                    // group makes Add throw ArgumentException. Neither is caught
                                    // in this getter.
                                    _htx.Add(_its[0], _its[1]);
                                }
                                // Each group's key is the string form of its position in the list,
                                // starting at "0".
                                htRef.Add(_i.ToString(), _htx);
                                _i++;
                            }

                            // The key keeps its leading "&". Text after a second "&op(" in the
                            // same entry is not read.
                            htRet.Add(_def[0], htRef);
                        }
                        else
                        {
                            string[] _ret= _att.Split(':');
                            // A plain entry "name:value" maps name to value. A name repeated
                            // across entries makes Add throw.
                            htRet.Add(_ret[0], _ret[1]);
                        }
                    }
                }

                return htRet;
            }
            // Writes the table back as ";"-joined entries. A nested table is written in the
            // getter's form: its name (with the leading "&" the getter keeps) and "&op(", then
            // groups separated by ")))" and pairs separated by ")):".
            set {
                string _key = string.Empty;
                string _attstr = string.Empty;

                foreach (string _key2 in value.Keys)
                {
                    _key = _key2;

                    // Adds the ';' separator before every entry after the first.
                    _attstr = (!string.IsNullOrEmpty(_attstr)) ? string.Format("{0};", _attstr) : string.Empty;

                    // A value that is not a Hashtable is written as "key:value" using its
                    // ToString.
                    if (value[_key].GetType().Name != "Hashtable")
                    {
                        _attstr = string.Format(@"{0}{1}:{2}", _attstr, _key, value[_key].ToString());
                        continue;
                    }

                    Hashtable _hstRef = (Hashtable)value[_key];
                    // The getter treats an entry as nested only when it starts with "&", so a
                    // nested table's key must begin with "&" to read back as nested.
                    _attstr = string.Format(@"{0}{1}&op(", _attstr, _key);

                    string _refValue = string.Empty;
                    // Hashtable enumeration order is not fixed, so groups can be written in a
                    // different order and receive new numbers on the next read.
                    foreach (string _name in _hstRef.Keys)
                    {
                        _refValue = (!string.IsNullOrEmpty(_refValue)) ? string.Format("{0})))", _refValue) : string.Empty;
                        // Each group value is cast to Hashtable, so a value of any other type
                        // throws InvalidCastException.
                        Hashtable _htt = (Hashtable)_hstRef[_name];
                        string _htValue = string.Empty;

                        foreach (string _key3 in _htt.Keys)
                        {
                            _htValue = (!string.IsNullOrEmpty(_htValue)) ? string.Format("{0})):", _htValue) : string.Empty;
                            _htValue = string.Format(@"{0}{1}:{2}", _htValue, _key3, _htt[_key3].ToString());
                        }

                        _refValue = string.Format("{0}{1}", _refValue, _htValue);
                    }

                    _attstr = string.Format("{0}{1}", _attstr, _refValue);
                }

                // Splitting and then rejoining through UserMappedAtts stores exactly the string
                // built above.
                UserMappedAtts = _attstr.Split(';');
            }
        }

        /// <summary>
        /// A raw ";"-joined list, stored under "groupMappedAtts". An empty entry reads as one empty
        /// string.
        /// </summary>
        public string[] GroupMappedAtts
        {
            get
            {
                return Properties["groupMappedAtts"].ToString().Split(new char[] { ';' });
            }
            set
            {
                Properties["groupMappedAtts"] = string.Join(";", value);
            }
        }

        /// <summary>
        /// A raw ";"-joined list, stored under "userIncludeAtts". An empty entry reads as one empty
        /// string.
        /// </summary>
        public string[] UserIncludeAtts
        {
            get
            {
                return Properties["userIncludeAtts"].ToString().Split(new char[] { ';' });
            }
            set
            {
                Properties["userIncludeAtts"] = string.Join(";", value);
            }
        }

        public string[] GroupIncludeAtts
        {
            get
            {
                return Properties["groupIncludeAtts"].ToString().Split(new char[] { ';' });
            }
            set
            {
                Properties["groupIncludeAtts"] = string.Join(";", value);
            }
        }
        #endregion

        /// <summary>
        /// Returns the text after "Key:" of the first parameter that starts with it, or empty when
        /// none does.
        /// </summary>
        private string getRDBMSProperty(string[] Parameters, string Key)
        {
            string ret = string.Empty;

            // Any exception during the search is swallowed and yields an empty result, the same as
            // a missing tag.
            try
            {
                foreach (string _key in Parameters)
                {
                    // The tag followed by ':' must begin the piece, so "d" matches "d:srv" but not
                    // "ad:x". The first matching piece wins.
                    if (_key.StartsWith(string.Format("{0}:", Key)))
                    {
                        // Drops the tag and its colon. Example: Key "b" and piece "b:sales" give
                        // "sales".
                        ret = _key.Substring(Key.Length + 1);
                        break;
                    }
                }
            }
            catch { }

            return ret;
        }

        /// <summary>
        /// Builds an OLE DB or SqlClient style connection string from the database settings. With
        /// NoPassword, the oledb branch leaves out the Password part and the dotted branches write
        /// it empty. A DatabaseType that fits neither branch gives an empty string.
        /// </summary>
        public string getConnectionString(bool NoPassword)
        {
            StringBuilder _ret = new StringBuilder();
            try
            {
                // This check runs first, so a dotted value such as ".oledb" also lands here.
                // Example: DatabaseType "SQLOLEDB", server "srv", database "db", empty
                // SecurityType and AdminID "sa" give "Provider=SQLOLEDB;Data Source = srv;Initial
                // Catalog = db;User ID=sa;Password=" followed by the decrypted AdminPW.
                if (this.DatabaseType.ToLower().IndexOf("oledb") > -1)
                {
                    _ret.AppendFormat("Provider={0};", this.DatabaseType);
                    _ret.AppendFormat("Data Source = {0};", this.DBServer);
                    _ret.AppendFormat("Initial Catalog = {0}", this.Database);
                    // An empty SecurityType or exactly "User" means a login with ID and password;
                    // any other value switches to SSPI.
                    if (string.IsNullOrEmpty(this.SecurityType) || this.SecurityType == "User")
                    {
                        if (NoPassword)
                            _ret.AppendFormat(";User ID={0}", this.AdminID);
                        else
                            _ret.AppendFormat(";User ID={0};Password={1}", this.AdminID, this.AdminPW);
                    }
                    else
                        _ret.Append(";Integrated Security=SSPI");
                }
                else if (this.DatabaseType.IndexOf(".") == 0)
                {
                    // The leading '.' marks a named case. A dotted name that matches no case
                    // leaves the builder empty.
                    string _type = this.DatabaseType;
                    // NoPassword leaves the password's value empty, so the string can be shown.
                    string _pw = NoPassword ? string.Empty : this.AdminPW;
                    switch (_type)
                    {
                        case ".MySql":
                            _ret.Append("Provider=MySQLProv;");
                            _ret.AppendFormat("Data Source={0};", this.DBServer);
                            // For MySql an empty SecurityType means login with credentials, and
                            // any value means SSPI.
                            if (string.IsNullOrEmpty(this.SecurityType))
                            {
                                _ret.AppendFormat("Database={0};", this.Database);
                                _ret.AppendFormat("User ID={0};Password={1}", this.AdminID, _pw);
                            }
                            else
                            {
                                _ret.AppendFormat("Database={0};Integrated Security=SSPI", this.Database);
                            }
                            break;

                        case ".Sql":
                            // The .Sql case always logs in with ID and password, whatever
                            // SecurityType holds.
                            _ret.Append(@"Provider=sqloledb;Network Library=DBMSSOCN;");
                            _ret.AppendFormat("Data Source={0};", this.DBServer);
                            _ret.AppendFormat("Initial Catalog={0};", this.Database);
                            _ret.AppendFormat("User ID={0};Password={1}", this.AdminID, _pw);
                            break;
                        case ".Access":
                            // The .Access case uses DBServer, not Database, as the Data Source,
                            // and it ignores SecurityType.
                            _ret.Append(@"Provider=Microsoft.Jet.OLEDB.4.0;");
                            _ret.AppendFormat(@"Data Source={0};", this.DBServer);
                            _ret.AppendFormat("User ID={0};Password={1}", this.AdminID, _pw);
                            break;

                        case ".SqlClient":
                            _ret.AppendFormat(@"Data Source={0}", this.DBServer);
                            // string.Contains is case-sensitive, so "Windows" must appear with
                            // that capital W. SecurityType is never null here, because
                            // getRDBMSProperty returns empty for a missing field.
                            if (this.SecurityType.Contains("Windows"))
                            {
                                _ret.AppendFormat(";Integrated Security=SSPI;Initial Catalog={0}", this.Database);
                            }
                            else
                            {
                                // Format index {2} is Database, so the argument order differs from
                                // the text order. Example: ID "sa" and database "db" give
                                // ";Initial Catalog=db;Integrated Security=False;User
                                // ID=sa;Password=" followed by the password.
                                _ret.AppendFormat(";Initial Catalog={2};Integrated Security=False;User ID={0};Password={1}", this.AdminID, _pw, this.Database);
                            }
                            break;

                        case ".ODBC":
                            _ret.Append(@"Provider=MSDASQL;");
                            // The doubled braces are format escapes and come out single, giving
                            // "Driver={Microsoft ODBC for Oracle};".
                            _ret.AppendFormat("Driver={{Microsoft ODBC for Oracle}};");
                            // This case passes Database as the Server and does not use DBServer.
                            _ret.AppendFormat("Server={0};", this.Database);
                            _ret.Append(@"Uid=" + this.AdminID + @";");
                            _ret.Append(@"Pwd=" + _pw + @";");
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a settings getter throwing, is passed on to the caller.
                throw ex;
            }

            return _ret.ToString();
        }

        /// <summary>
        /// Builds "select S from F &lt;filter&gt; and K={{username}}". The filter text goes straight after the
        /// table name, so Filter must hold its own "where" clause. An empty filter gives "from F
        /// where K={{username}}". Example: Select "a,b", From "t", Filter "where x=1", key "cn"
        /// gives "select a,b from t where x=1 and cn={{username}}".
        /// </summary>
        public string getSelectFullString()
        {
            StringBuilder ret = new StringBuilder();
            try
            {
                ret.AppendFormat("select {0} ", this.Select);
                ret.AppendFormat("from {0} ", this.From);
                ret.AppendFormat("{0}", this.Filter.Trim());
                if (!string.IsNullOrEmpty(this.Filter.Trim()))
                    ret.Append(" and ");
                else
                    ret.Append("where ");
                // Four braces on each side come out of AppendFormat as "{{username}}", the
                // placeholder that getSQLParams later picks up.
                ret.AppendFormat("{0}={{{{username}}}}", this.TargetKeyAttribute);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return ret.ToString();
        }

        /// <summary>
        /// Appends the filter and key test to the stored Update text. Example: Update "update t set
        /// mail={{mail}} ", an empty Filter and key "cn" give "update t set mail={{mail}} where
        /// cn={{username}}".
        /// </summary>
        public string getUpdateFullString()
        {
            StringBuilder ret = new StringBuilder();
            try
            {
                ret.Append(this.Update);
                // No space is added between the Update text and the filter, so the stored Update
                // text must supply it.
                ret.AppendFormat("{0}", this.Filter.Trim());
                if (!string.IsNullOrEmpty(this.Filter.Trim()))
                    ret.Append(" and ");
                else
                    ret.Append("where ");
                ret.AppendFormat("{0}={{{{username}}}}", this.TargetKeyAttribute);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return ret.ToString();
        }

        /// <summary>
        /// Builds a statement with two positional "?" markers instead of named placeholders: the
        /// new password comes first and the key value second, and callers bind them in that order.
        /// Example: From "t", PasswordColumn "pw", an empty Filter and key "cn" give "UPDATE t set
        /// pw=? where cn=?".
        /// </summary>
        public string getUpdatePasswordFullString()
        {
            StringBuilder ret = new StringBuilder();
            try
            {
                ret.AppendFormat("UPDATE {0} ", this.From);
                ret.AppendFormat("set {0}={1} ", this.PasswordColumn, "?");
                ret.AppendFormat("{0}", this.Filter.Trim());
                if (!string.IsNullOrEmpty(this.Filter.Trim()))
                    ret.Append(" and ");
                else
                    ret.Append("where ");
                // Unlike the other builders, the key test here ends in "?", so this part emits no
                // {{username}} for getSQLParams to find.
                ret.AppendFormat("{0}=?", this.TargetKeyAttribute);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return ret.ToString();
        }

        /// <summary>
        /// The same filter rules as the select apply. With an empty Filter the statement becomes
        /// "delete from F where K={{username}}".
        /// </summary>
        public string getDeleteFullString()
        {
            StringBuilder ret = new StringBuilder();
            try
            {
                // Shares From and Filter with the select statement, so changing either one alters
                // which rows both statements reach.
                ret.AppendFormat("delete from {0} ", this.From);
                ret.AppendFormat("{0}", this.Filter.Trim());
                if (!string.IsNullOrEmpty(this.Filter.Trim()))
                    ret.Append(" and ");
                else
                    ret.Append("where ");
                ret.AppendFormat("{0}={{{{username}}}}", this.TargetKeyAttribute);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return ret.ToString();
        }

        /// <summary>
        /// Returns the Insert text unchanged, so any {{name}} placeholders must already be written
        /// into it.
        /// </summary>
        public string getInsertFullString()
        {
            return Insert;
        }

        /// <summary>
        /// Collects each "{{name}}" placeholder in the statement as a key and value of the table.
        /// A repeated name is added once, since the duplicate Add throws and that error is
        /// swallowed. Any other failure also yields whatever was collected so far. Example:
        /// "select a from t where x={{x}} and cn={{username}}" gives "x" and "username".
        /// </summary>
        public Hashtable getSQLParams(string strSQL)
        {
            string _tmp;
            Hashtable ht = new Hashtable();

            try
            {
                // Each piece after a "{{" starts with a name. The piece before the first "{{" is
                // also checked, but it counts only if it contains "}}".
                string[] _ans = strSQL.Split(new string[1] { "{{" }, StringSplitOptions.None);
                foreach (string _pam in _ans)
                {
                    if (_pam.IndexOf("}}") > -1)
                    {
                        // Everything before "}}" in the piece becomes the key, so a piece such as
                        // "username}} and x=1" yields "username".
                        _tmp = _pam.Split(new string[1] { "}}" }, StringSplitOptions.None)[0];
                        try
                        {
                            ht.Add(_tmp, _tmp);
                        }
                        catch { }
                    }
                }
            }
            catch (Exception) { }

            // A null strSQL makes Split throw, which the outer catch swallows, so the result is an
            // empty table.
            return ht;
        }
    }
}
