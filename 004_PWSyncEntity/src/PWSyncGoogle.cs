/*
 * Holds one sync configuration as string-keyed entries in a single Hashtable, and exposes typed
 * properties that pack values into and out of those strings. Booleans are stored as
 * "True"/"False". Nine mail flags share one colon-separated entry, and eight request settings
 * share one semicolon-separated key=value entry. Attribute mappings are nested delimited strings.
 * Other code loads or saves the whole table through SetHashSet and GetHashSet, using getParamNames
 * for the key list. The table must be filled before any getter runs, and every composite entry
 * must exist before any of its setters runs, because each such setter first reads its sibling
 * values.
 */
using System;
using System.Collections;
using System.Runtime.Serialization.Json;
using System.Linq;
using System.DirectoryServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using FenleRo.Utils;

namespace PWSyncEntity{
    /// <summary>
    /// Every property except nextPageToken goes through hashSet. A getter on a missing key throws
    /// NullReferenceException, because the Hashtable indexer yields null before ToString is called.
    /// </summary>
    public class PWSyncGoogle {
	    

	    /// <summary>
	    /// The members are stored in request4 by name, not by number, so renaming one changes what
	    /// existing entries parse to; SHA1 is written as "SHA".
	    /// </summary>
	    public enum EncryptionType {
			PLAIN = 0,
			MD5 = 1,
			SHA1 = 2,
		}


       
      
		/// <summary>
		/// Kept outside hashSet, so it is not among getParamNames and is not part of the table that
		/// GetHashSet hands out.
		/// </summary>
		private string nextPage = string.Empty;

        /// <summary>
        /// Returns name:value items split on ';'. The string ends with ';', so the array's last
        /// element is empty.
        /// </summary>
        internal virtual string[] GetRequestTemplate(){
            // The query item contains the markers #EMAILQUERY# and #TOKEN#, which this method
            // returns as they are; the query text itself has no ';', so it stays one item.
            return "type:user;request0:users;response0:nextPageToken;userfield:primaryEmail;query:query=email-like=#EMAILQUERY#&pageToken=#TOKEN#&viewType=admin_view;".Split(';');
        }

		/// <summary>
		/// inner hash
		/// </summary>
		private Hashtable hashSet = new Hashtable();

		/// <summary>
		/// getter and setter
		/// </summary>
		public string Name {
			// Exposed as Name but stored under the key "type"; other properties likewise use keys
			// that differ from their names, so getParamNames is the reference for the stored keys.
			get { return this.hashSet["type"].ToString(); }
			set { this.hashSet["type"] = value; }
		}

        public string DisplayName {
            get { return this.hashSet["displayname"].ToString(); }
            set { this.hashSet["displayname"] = value; }
        }

        

        public string Notes {
            get { return this.hashSet["notes"].ToString(); }
            set { this.hashSet["notes"] = value; }
        }

        public string TargetKeyAttribute
        {
            get { return this.hashSet["targetkeyattr"].ToString(); }
            set { this.hashSet["targetkeyattr"] = value; }
            
        }

        public bool SubTree
        {
            // Only the exact, case-sensitive string "True" reads as true; anything else, including
            // "true", reads as false.
            get { return this.hashSet["subtree"].ToString() == "True"; }
            set { this.hashSet["subtree"] = value ? "True" : "False"; }
        }

		public string SMTPServer {
			get { return this.hashSet["smtp_server"].ToString(); }
			set { this.hashSet["smtp_server"] = value; }
		}

		public int SMTPPort {
			// An empty stored value reads as 0 and non-numeric text throws FormatException. The
			// setter stores a boxed int, which the getter turns back into text before parsing.
			get { return int.Parse(string.IsNullOrEmpty(this.hashSet["smtp_port"].ToString()) ? "0" : this.hashSet["smtp_port"].ToString()); }
			set { this.hashSet["smtp_port"] = value; }
		}

		public string nextPageToken {
			get { return this.nextPage; }
			set { this.nextPage = value; }
		}
		public string MailFrom {
			get { return this.hashSet["mailfrom"].ToString(); }
			set { this.hashSet["mailfrom"] = value; }
		}
        public string Recipient {
            get { return this.hashSet["recipient"].ToString(); }
            set { this.hashSet["recipient"] = value; }
        }

        public bool SSL
        {
            // mailchk holds nine flags in the fixed order SSL, Anonymous, Success, Error,
            // CustomBody, Initiator, UserCreate, UserDelete, UserUpdate, e.g.
            // "True:False:False:True:False:False:True:True:True", where index 0 is SSL. A value
            // with fewer than nine fields makes the higher-index getters throw
            // IndexOutOfRangeException.
            get { return this.hashSet["mailchk"].ToString().Split(':')[0] == "True"; }
            // Every flag setter rebuilds the whole string by reading the other eight flags through
            // their getters, so mailchk must already hold nine fields before any single flag is
            // set.
            set { this.hashSet["mailchk"] = string.Format("{0}:{1}:{2}:{3}:{4}:{5}:{6}:{7}:{8}", value ? "True" : "False", Anonymous ? "True" : "False", Success ? "True" : "False", Error ? "True" : "False", CustomBody ? "True" : "False", Initiator ? "True" : "False", UserCreate ? "True" : "False", UserDelete ? "True" : "False", UserUpdate ? "True" : "False"); }
        }

        public bool Anonymous
        {
            get { return this.hashSet["mailchk"].ToString().Split(':')[1] == "True"; }
            set { this.hashSet["mailchk"] = string.Format("{0}:{1}:{2}:{3}:{4}:{5}:{6}:{7}:{8}", SSL ? "True" : "False", value ? "True" : "False", Success ? "True" : "False", Error ? "True" : "False", CustomBody ? "True" : "False", Initiator ? "True" : "False", UserCreate ? "True" : "False", UserDelete ? "True" : "False", UserUpdate ? "True" : "False"); }
        }

        public bool Success
        {
            get { return this.hashSet["mailchk"].ToString().Split(':')[2] == "True"; }
            set { this.hashSet["mailchk"] = string.Format("{0}:{1}:{2}:{3}:{4}:{5}:{6}:{7}:{8}", SSL ? "True" : "False", Anonymous ? "True" : "False", value ? "True" : "False", Error ? "True" : "False", CustomBody ? "True" : "False", Initiator ? "True" : "False", UserCreate ? "True" : "False", UserDelete ? "True" : "False", UserUpdate ? "True" : "False"); }
        }

        public bool Error
        {
            get { return this.hashSet["mailchk"].ToString().Split(':')[3] == "True"; }
            set { this.hashSet["mailchk"] = string.Format("{0}:{1}:{2}:{3}:{4}:{5}:{6}:{7}:{8}", SSL ? "True" : "False", Anonymous ? "True" : "False", Success ? "True" : "False", value ? "True" : "False", CustomBody ? "True" : "False", Initiator ? "True" : "False", UserCreate ? "True" : "False", UserDelete ? "True" : "False", UserUpdate ? "True" : "False"); }
        }

        public bool CustomBody
        {
            get { return this.hashSet["mailchk"].ToString().Split(':')[4] == "True"; }
            set { this.hashSet["mailchk"] = string.Format("{0}:{1}:{2}:{3}:{4}:{5}:{6}:{7}:{8}", SSL ? "True" : "False", Anonymous ? "True" : "False", Success ? "True" : "False", Error ? "True" : "False", value ? "True" : "False", Initiator ? "True" : "False", UserCreate ? "True" : "False", UserDelete ? "True" : "False", UserUpdate ? "True" : "False"); }
        }

		public string SMTPID
		{
			get { return this.hashSet["smtp_id"].ToString(); }
			set { this.hashSet["smtp_id"] = value; }
		}

        public string SMTPPW
        {
            // The stored entry is whatever StringUtil.Crypt returns, and the getter runs
            // StringUtil.Decrypt on it, so values in the table must be written through this setter
            // for the getter to read them back.
            get { return StringUtil.Decrypt(this.hashSet["smtp_pw"].ToString()); }
            set { this.hashSet["smtp_pw"] = StringUtil.Crypt(value); }
        }

        public string Subject
        {
            get { return this.hashSet["subject"].ToString(); }
            set { this.hashSet["subject"] = value; }
        }

        public string InitiatorAttribute
        {
            // The stored key is "inittiatorattribute", spelled as in getParamNames; both must
            // match for the value to be found.
            get { return this.hashSet["inittiatorattribute"].ToString(); }
            set { this.hashSet["inittiatorattribute"] = value; }
            
        }

        

        public string MailBody
        {
            get { return this.hashSet["mailbody"].ToString(); }
            set { this.hashSet["mailbody"] = value; }
            
        }
        public bool Initiator
        {
            get { return this.hashSet["mailchk"].ToString().Split(':')[5] == "True"; }
            set
            {
                this.hashSet["mailchk"] = string.Format("{0}:{1}:{2}:{3}:{4}:{5}:{6}:{7}:{8}",
                    SSL ? "True" : "False",
                    Anonymous ? "True" : "False",
                    Success ? "True" : "False",
                    Error ? "True" : "False",
                    CustomBody ? "True" : "False",
                    value ? "True" : "False",
                    UserCreate ? "True" : "False",
                    UserDelete ? "True" : "False",
                    UserUpdate ? "True" : "False");
            }
        }

        public bool UserCreate
        {
            get { return this.hashSet["mailchk"].ToString().Split(':')[6] == "True"; }
            set
            {
                this.hashSet["mailchk"] = string.Format("{0}:{1}:{2}:{3}:{4}:{5}:{6}:{7}:{8}",
                    SSL ? "True" : "False",
                    Anonymous ? "True" : "False",
                    Success ? "True" : "False",
                    Error ? "True" : "False",
                    CustomBody ? "True" : "False",
                    Initiator ? "True" : "False",
                    value ? "True" : "False",
                    UserDelete ? "True" : "False",
                    UserUpdate ? "True" : "False");
            }
        }
        public bool UserDelete
        {
            get { return this.hashSet["mailchk"].ToString().Split(':')[7] == "True"; }
            set
            {
                this.hashSet["mailchk"] = string.Format("{0}:{1}:{2}:{3}:{4}:{5}:{6}:{7}:{8}",
                    SSL ? "True" : "False",
                    Anonymous ? "True" : "False",
                    Success ? "True" : "False",
                    Error ? "True" : "False",
                    CustomBody ? "True" : "False",
                    Initiator ? "True" : "False",
                    UserCreate ? "True" : "False",
                    value ? "True" : "False",
                    UserUpdate ? "True" : "False");
            }
        }
        public bool UserUpdate
        {
            get { return this.hashSet["mailchk"].ToString().Split(':')[8] == "True"; }
            set
            {
                this.hashSet["mailchk"] = string.Format("{0}:{1}:{2}:{3}:{4}:{5}:{6}:{7}:{8}",
                    SSL ? "True" : "False",
                    Anonymous ? "True" : "False",
                    Success ? "True" : "False",
                    Error ? "True" : "False",
                    CustomBody ? "True" : "False",
                    Initiator ? "True" : "False",
                    UserCreate ? "True" : "False",
                    UserDelete ? "True" : "False",
                    value ? "True" : "False");
            }
        }

        public string[] ExcludedUsers
        {
            // Both directions lowercase, so comparisons against this list need lowercased names.
            // An empty entry reads as a one-element array holding "".
            get { return this.hashSet["excludedUsers"].ToString().ToLower().Split(';'); }
            set { this.hashSet["excludedUsers"] = string.Join(";", value).ToLower(); }
        }

        public string CertificatePW
        {
            // request4 holds semicolon-separated pairs such as
            // "certificatepw=x;keyfilepath=y;...;pwencryptiontype=SHA", and each of its eight
            // getters extracts one pair through GetSubString.
            get { return this.GetSubString(this.hashSet["request4"].ToString().Split(';'), "certificatepw"); }
            // The format puts argument {1} first, so the array lists KeyFilePath before
            // CertificatePW while the output starts with certificatepw. Each of the eight setters
            // reads the other seven values through their getters and rewrites the whole entry.
            set { this.hashSet["request4"] = string.Format("certificatepw={1};keyfilepath={0};serviceaccountemail={2};filter={3};adminid={4};domainname={5};jwttoken={6};pwencryptiontype={7}", new object[] { this.KeyFilePath, value, this.ServiceAccountEmail, this.Filter, this.AdminID, this.DomainName, this.JWTToken, this.PWEncryptionType }); }
        }

        public string KeyFilePath
        {
            get { return this.GetSubString(this.hashSet["request4"].ToString().Split(';'), "keyfilepath"); }
            set { this.hashSet["request4"] = string.Format("certificatepw={1};keyfilepath={0};serviceaccountemail={2};filter={3};adminid={4};domainname={5};jwttoken={6};pwencryptiontype={7}", new object[] { value, this.CertificatePW, this.ServiceAccountEmail, this.Filter, this.AdminID, this.DomainName, this.JWTToken, this.PWEncryptionType }); }
        }
        public string ServiceAccountEmail
        {
            get { return this.GetSubString(this.hashSet["request4"].ToString().Split(';'), "serviceaccountemail"); }
            set { this.hashSet["request4"] = string.Format("certificatepw={1};keyfilepath={0};serviceaccountemail={2};filter={3};adminid={4};domainname={5};jwttoken={6};pwencryptiontype={7}", new object[] { this.KeyFilePath, this.CertificatePW, value, this.Filter, this.AdminID, this.DomainName, this.JWTToken, this.PWEncryptionType }); }
        }
        public string Filter
        {
            get { return this.GetSubString(this.hashSet["request4"].ToString().Split(';'), "filter"); }
            set { this.hashSet["request4"] = string.Format("certificatepw={1};keyfilepath={0};serviceaccountemail={2};filter={3};adminid={4};domainname={5};jwttoken={6};pwencryptiontype={7}", new object[] { this.KeyFilePath, this.CertificatePW, this.ServiceAccountEmail, value, this.AdminID, this.DomainName, this.JWTToken, this.PWEncryptionType }); }
        }

        public string AdminID
        {
            get { return this.GetSubString(this.hashSet["request4"].ToString().Split(';'), "adminid"); }
            set { this.hashSet["request4"] = string.Format("certificatepw={1};keyfilepath={0};serviceaccountemail={2};filter={3};adminid={4};domainname={5};jwttoken={6};pwencryptiontype={7}", new object[] { this.KeyFilePath, this.CertificatePW, this.ServiceAccountEmail, this.Filter, value, this.DomainName, this.JWTToken, this.PWEncryptionType }); }
        }

        public string DomainName
        {
            get { return this.GetSubString(this.hashSet["request4"].ToString().Split(';'), "domainname"); }
            set { this.hashSet["request4"] = string.Format("certificatepw={1};keyfilepath={0};serviceaccountemail={2};filter={3};adminid={4};domainname={5};jwttoken={6};pwencryptiontype={7}", new object[] { this.KeyFilePath, this.CertificatePW, this.ServiceAccountEmail, this.Filter, this.AdminID, value, this.JWTToken, this.PWEncryptionType }); }
        }
        public string JWTToken
        {
            get { return this.GetSubString(this.hashSet["request4"].ToString().Split(';'), "jwttoken"); }
            set { this.hashSet["request4"] = string.Format("certificatepw={1};keyfilepath={0};serviceaccountemail={2};filter={3};adminid={4};domainname={5};jwttoken={6};pwencryptiontype={7}", new object[] { this.KeyFilePath, this.CertificatePW, this.ServiceAccountEmail, this.Filter, this.AdminID, this.DomainName, value, this.PWEncryptionType }); }
        }

        public EncryptionType PWEncryptionType
        {
            get
            {
                // A value that holds ';' would be cut at that character when request4 is split,
                // which is why values in request4 must not contain it.
                string type = this.GetSubString(this.hashSet["request4"].ToString().Split(';'), "pwencryptiontype");
                if (string.IsNullOrEmpty(type))
                {
                    // A missing or empty pair falls back to PLAIN instead of failing Enum.Parse.
                    type = "PLAIN";
                }
                if (type == "SHA")
                {
                    type = "SHA1";
                }
                // Only the text before any ':' is parsed: stored "SHA" becomes "SHA1" and then
                // EncryptionType.SHA1, and "MD5:x" gives MD5. Any other unknown name throws
                // ArgumentException.
                return (EncryptionType)Enum.Parse(typeof(EncryptionType), type.Split(':')[0]);
            }
            set
            {
                // SHA1 is written as "SHA", which the getter maps back to SHA1; PLAIN and MD5 are
                // written under their enum names.
                string type = value == EncryptionType.SHA1 ? "SHA" : value.ToString();
                this.hashSet["request4"] = string.Format("certificatepw={1};keyfilepath={0};serviceaccountemail={2};filter={3};adminid={4};domainname={5};jwttoken={6};pwencryptiontype={7}",
                    new object[] {
                    this.KeyFilePath,
                    this.CertificatePW,
                    this.ServiceAccountEmail,
                    this.Filter,
                    this.AdminID,
                    this.DomainName,
                    this.JWTToken,
                    type
                                 });
            }
        }



        public string Key
		{
			get
			{
				string key;
				try
				{
					// The table keeps the value in the form the setter produced, and reading runs
					// EncryptHandle.Encrypt on it. Any exception, including one from a missing
					// "Key" entry, yields an empty string.
					key = new EncryptHandle("abcd1234").Encrypt(this.hashSet["Key"].ToString(), "ENCRYPTION_SALT_PLACEHOLDER");
				}
				catch
				{
					key = string.Empty;
				}

				return key;
			}
			set
			{
				// The raw value is stored first so the entry holds something even if Decrypt
				// throws partway.
				this.hashSet["Key"] = value;
				try
				{
					// On success the table holds the Decrypt result, which the getter passes
					// through Encrypt again.
					this.hashSet["Key"] = new EncryptHandle("abcd1234").Decrypt(value, "ENCRYPTION_SALT_PLACEHOLDER");
				}
				catch
				{
					// If decrypting fails, the incoming value is kept unchanged.
					this.hashSet["Key"] = value;
				}   
			}
		}

        

        public string[] UserMappedAtts
        {
            // An empty entry reads as a one-element array holding "", which UserMappedDetailAtts
            // skips.
            get { return this.hashSet["userMappedAtts"].ToString().Split(';'); }
            set { this.hashSet["userMappedAtts"] = string.Join(";", value); }
        }

        public Hashtable UserMappedDetailAtts
        {
            get
            {
                // Parses each ';' entry into a fresh Hashtable that holds either a plain string
                // value or a nested table of numbered groups; changes to the result do not touch
                // hashSet until it is assigned back.
                string[] arg = this.UserMappedAtts;
                Hashtable paramLists = new Hashtable();
                foreach (string str3 in arg)
                {
                    string[] strArray;
                    if (!string.IsNullOrEmpty(str3))
                    {
                        // An entry that starts with '@' is a grouped mapping. For example
                        // "@ph@$t:w|@n:1@-t:h|@n:2" gives key "@ph" (the '@' is kept) mapping to
                        // {"0":{t:w,n:1}, "1":{t:h,n:2}}.
                        if (str3.Substring(0, 1) == "@")
                        {
                            Hashtable hashtable3 = new Hashtable();
                            strArray = str3.Split(new string[] { "@$" }, StringSplitOptions.None);
                            // Groups are separated by "@-", and inside a group, pairs are
                            // separated by "|@".
                            string[] strArray2 = strArray[1].Split(new string[] { "@-" }, StringSplitOptions.None);
                            int num5 = 0;
                            foreach (string str4 in strArray2)
                            {
                                Hashtable hashtable = new Hashtable();
                                string[] strArray4 = str4.Split(new string[] { "|@" }, StringSplitOptions.None);
                                foreach (string str7 in strArray4)
                                {
                                    string[] strArray5 = str7.Split(new char[] { ':' });
                                    // Only the text between the first and second ':' is kept as
                                    // the value. A pair with no ':' throws
                                    // IndexOutOfRangeException, and a repeated name within a group
                                    // throws ArgumentException from Add.
                                    hashtable.Add(strArray5[0], strArray5[1]);
                                }
                                // Groups are keyed by their position as strings, "0", "1" and so
                                // on, whatever keys they had when written.
                                hashtable3.Add(num5.ToString(), hashtable);
                                num5++;
                            }
                            // A repeated top-level name throws ArgumentException from Add.
                            paramLists.Add(strArray[0], hashtable3);
                        }
                        else
                        {
                            // For a plain entry like "mail:primaryEmail", the key is "mail" and
                            // the value is "primaryEmail".
                            strArray = str3.Split(new char[] { ':' });
                            paramLists.Add(strArray[0], strArray[1]);
                        }
                    }
                }
                return paramLists;
            }
            set
            {
                string index = string.Empty;
                string data = string.Empty;
                // Writes the reverse of the getter's format. The order follows Hashtable
                // enumeration, so entries may come out in a different order than they were added.
                foreach (string keys in value.Keys)
                {
                    index = keys;
                    // A ';' goes in before each entry after the first, so no separator leads or
                    // trails.
                    if (!string.IsNullOrEmpty(data))
                    {
                        data = string.Format("{0};", data);
                    }
                    // Any value whose runtime type is not named Hashtable is written as name:value
                    // using ToString. A null value throws NullReferenceException, and a non-string
                    // key throws InvalidCastException in the foreach.
                    if (value[index].GetType().Name != "Hashtable")
                    {
                        data = string.Format("{0}{1}:{2}",
                            data,
                            index,
                            value[index].ToString());
                        continue;
                    }
                    Hashtable userInfo = (Hashtable)value[index];
                    // The key is written as it stands, so a key read back by the getter keeps its
                    // leading '@' and is again recognised as grouped.
                    data = string.Format("{0}{1}@$", data, index);
                    string array2 = string.Empty;
                    foreach (string userIdx in userInfo.Keys)
                    {
                        if (!string.IsNullOrEmpty(array2))
                        {
                            array2 = string.Format("{0}@-", array2);
                        }
                        // Each group must itself be a Hashtable, and its own keys are not written
                        // out; only its position survives a round trip.
                        Hashtable userInfo1 = (Hashtable)userInfo[userIdx];
                        string array3 = string.Empty;
                        foreach (string userIdx1 in userInfo1.Keys)
                        {
                            if (!string.IsNullOrEmpty(array3))
                            {
                                array3 = string.Format("{0}|@", array3);
                            }
                            array3 = string.Format("{0}{1}:{2}",
                                array3,
                                userIdx1,
                                userInfo1[userIdx1].ToString());
                        }
                        array2 = string.Format("{0}{1}", array2, array3);
                    }
                    data = string.Format("{0}{1}", data, array2);
                }
                // Assigning through UserMappedAtts joins the pieces with ';' again, so the net
                // effect is to store data unchanged.
                this.UserMappedAtts = data.Split(';');
            }
        }

        public string[] GroupMappedAtts
        {
            get { return this.hashSet["attr_mapping_gr"].ToString().Split(';'); }
            set { this.hashSet["attr_mapping_gr"] = string.Join(";",value); }
        }

        public string[] UserIncludeAtts
        {
            get { return this.hashSet["userIncludeAtts"].ToString().Split(';'); }
            set { this.hashSet["userIncludeAtts"] = string.Join(";", value); }
        }

        public string[] GroupIncludeAtts
        {
            get { return this.hashSet["included_atts_gr"].ToString().Split(';'); }
            set { this.hashSet["included_atts_gr"] = string.Join(";", value); }
        }

        /// <summary>
        /// Names of the entries kept in hashSet, read from and written to the directory entry.
        /// </summary>
        internal string[] getParamNames()
        {
            // Lists the 22 keys that the properties read; Hashtable lookups are case-sensitive, so
            // "Key" and "excludedUsers" must keep this casing.
            return "type;displayname;notes;targetkeyattr;subtree;smtp_server;smtp_port;mailfrom;recipient;mailchk;smtp_id;smtp_pw;subject;inittiatorattribute;mailbody;excludedUsers;request4;Key;userMappedAtts;attr_mapping_gr;userIncludeAtts;included_atts_gr".Split(';');
        }

        internal Hashtable GetHashSet()
        {
            // Returns the live table, not a copy, so changes the caller makes show up in every
            // property.
            return this.hashSet;
        }

        internal void SetHashSet(Hashtable hashSet)
        {
            // Keeps the caller's table by reference. It must contain every key the called getters
            // use, and composite entries like mailchk and request4 must already be in their full
            // formats.
            this.hashSet = hashSet;
        }

        /// <summary>
        /// Returns the value of the first element that contains "name=", or "" if none does.
        /// </summary>
        private string GetSubString(string[] subStr, string cutBy)
        {
            string resultStr = string.Empty;
            try
            {
                foreach (string str in subStr)
                {
                    // This is a substring test, so an element only has to contain "name="
                    // somewhere, not begin with it; the first such element wins.
                    if (str.IndexOf(string.Format("{0}=", cutBy)) > -1)
                    {
                        // Replace removes every occurrence of "name=", so "filter=a" gives "a". A
                        // value that itself contains the same text would lose that part too.
                        resultStr = str.Replace(string.Format("{0}=", cutBy), string.Empty);
                        break;
                    }
                }
            }
            catch { }
            return resultStr;
        }

	}
}
