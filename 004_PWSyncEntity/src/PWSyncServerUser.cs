/*
 * Holds one server user as a hashtable of directory attribute values, and its typed properties
 * read and write entries of that table. Every name in AttributesStr starts as an empty string, so
 * getters that call ToString do not fail on a fresh object. Key and Relations are kept outside
 * that list. Key is stored decrypted and returned encrypted through EncryptHandle. TargetOU is
 * stored in a short form and expanded with the default naming context when read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FenleRo.Utils;
using System.Security.Cryptography;
using System.DirectoryServices;

namespace PWSyncEntity
{
    public class PWSyncServerUser
    {
        private List<PWSyncClientConfig> _oPWSyncClientConfigs;
        private Hashtable _Properties;

        /// <summary>
        /// Seeds every name in AttributesStr with an empty value and starts with no client
        /// configurations.
        /// </summary>
        public PWSyncServerUser()
        {
            _Properties = new Hashtable();
            foreach (string name in AttributesStr)
                _Properties[name] = string.Empty;
            _oPWSyncClientConfigs = new List<PWSyncClientConfig>();
        }

        /// <summary>
        /// Virtual and rebuilt on every access; a subclass can change which attributes the
        /// constructor seeds and the store reads and joins.
        /// </summary>
        internal virtual string[] AttributesStr
        {
            get
            {
                char[] delimiterChars = { ';' };
                string names = "ObjectClass;accessGroup;objectSid;UserPrincipalName;SAMAccountName;Name;DisplayName;Notes;TargetOU;TargetKeyAttribute;SubTree;ChangePassword;Purpose";
                return names.Split(delimiterChars);
            }
        }

        public string Name
        {
            get { return Properties["Name"].ToString(); }
            set { Properties["Name"] = value; }
        }

        public string DisplayName
        {
            get { return Properties["DisplayName"].ToString(); }
            set { Properties["DisplayName"] = value; }
        }

        public string TargetKeyAttribute
        {
            get { return Properties["TargetKeyAttribute"].ToString(); }
            set { Properties["TargetKeyAttribute"] = value; }
        }

        public string Notes
        {
            get { return Properties["Notes"].ToString(); }
            set { Properties["Notes"] = value; }
        }

        public string SAMAccountName
        {
            get { return Properties["SAMAccountName"].ToString(); }
            set { Properties["SAMAccountName"] = value; }
        }

        public bool SubTree
        {
            // Only the exact stored text "yes" reads as true; "Yes", an empty value or anything
            // else reads as false.
            get { return Properties["SubTree"].ToString() == "yes" ? true : false; }
            set { Properties["SubTree"] = (value ? "yes" : "no"); }
        }

        public string TargetOU
        {
            get
            {
                // With naming context "DC=x,DC=y", a stored "sales" has no "ou=" prefix and reads
                // as "ou=sales,dc=x,dc=y"; every branch returns lower case.
                string s = Properties["TargetOU"].ToString().ToLower().Replace(ADSIHandle.GetDefaultNamingContext(string.Empty, string.Empty).ToLower(), string.Empty);
                if (s.ToLower() == "ou=users")
                    s = string.Format("{0}{1}", s, ADSIHandle.GetDefaultNamingContext(string.Empty, string.Empty).ToLower());
                else if(s.ToLower().IndexOf("ou=")==0)
                {
                    s = s.Substring(3, s.Length - 4);
                    s = string.Format("{0},{1}", s, ADSIHandle.GetDefaultNamingContext(string.Empty, string.Empty).ToLower());
                }
                else
                    s = string.Format("ou={0},{1}", s, ADSIHandle.GetDefaultNamingContext(string.Empty, string.Empty).ToLower());
                return s;
            }
            set
            {
                // The naming context is removed, then the first three characters and the last one
                // are cut, so "OU=Sales,DC=x,DC=y" stores "sales"; a remainder shorter than four
                // characters makes Substring throw.
                string s = value.ToLower().Replace(ADSIHandle.GetDefaultNamingContext(string.Empty, string.Empty).ToLower(), string.Empty);
                s = s.Substring(3, s.Length - 4);
                Properties["TargetOU"] = s;
            }
        }

        public UserPurpose Purpose
        {
            // An empty stored value reads as General; otherwise Enum.Parse takes the stored
            // number, so "2" gives Office365.
            get { return (UserPurpose)Enum.Parse(typeof(UserPurpose), Properties["Purpose"].ToString() == string.Empty ? "0" : Properties["Purpose"].ToString()); }
            set { Properties["Purpose"] = ((int)value).ToString(); }
        }

        public enum UserPurpose : int
        {
            General = 0,
            ActiveDirectory = 1,
            Office365 = 2,
            OpenLdap = 3
        }
        
        public string UserPrincipalName
        {
            get { return Properties["UserPrincipalName"].ToString(); }
            set { Properties["UserPrincipalName"] = value; }
        }

        public string Key
        {
            get
            {
                string s;
                try
                {
                    // Reads encrypt the stored value and return an empty string if that throws,
                    // including when no Key was ever set and Properties["Key"] is null.
                    EncryptHandle oEncryptHandle = new EncryptHandle("ds");
                    s = oEncryptHandle.Encrypt(Properties["Key"].ToString(), "5B5D5C5B2D4D5B5D40505B4B5B575D5C5B5C5B5B5D5B595D5C5B5D5B5D53515B4B5B50");
                }
                catch
                {
                    s = string.Empty;
                }
                return s;
            }
            set
            {
                // The raw value is stored first and kept if decryption throws, so a Key that does
                // not decrypt, such as a plain objectSid, is stored as given.
                Properties["Key"] = value;
                try
                {
                    EncryptHandle oEncryptHandle = new EncryptHandle("ds");
                    Properties["Key"] = oEncryptHandle.Decrypt(value, "5B5D5C5B2D4D5B5D40505B4B5B575D5C5B5C5B5B5D5B595D5C5B5D5B5D53515B4B5B50");
                }
                catch
                {
                    Properties["Key"] = value;
                }
            }
        }

        public List<PWSyncClientConfig> ClientConfigurations
        {
            get { return _oPWSyncClientConfigs; }
            set { _oPWSyncClientConfigs = value; }
        }

        internal Hashtable Properties
        {
            get { return _Properties; }
            set { _Properties = value; }
        }

        /// <summary>
        /// Indexer over Properties; reading a name that was never set returns null rather than
        /// throwing, as Hashtable does.
        /// </summary>
        internal object this[string name]
        {
            get { return Properties[name]; }
            set { Properties[name] = value; }
        }
    }
}
