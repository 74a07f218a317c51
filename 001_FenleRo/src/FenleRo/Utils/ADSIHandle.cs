using System;
using System.Collections;
using System.DirectoryServices;

namespace FenleRo.Utils
{
    /// <summary>
    /// Static helpers over System.DirectoryServices for the directory objects the parts read and
    /// write. Every path, DN, SID or GUID given is bound on the configured server (env var
    /// PWSYNC_LDAP_SERVER, default "localhost:389"), since Mono needs the server in each LDAP path.
    /// Attribute values come back as strings keyed by attribute name; several values are joined
    /// with commas, and a requested attribute without values gives an empty string.
    /// </summary>
    public class ADSIHandle
    {
        private static string Server
        {
            get
            {
                string sServer = Environment.GetEnvironmentVariable("PWSYNC_LDAP_SERVER");
                return String.IsNullOrEmpty(sServer) ? "localhost:389" : sServer;
            }
        }

        // "LDAP://host/DN" stays; "LDAP://DN" and a bare DN get the configured server.
        internal static string GetPath(string Path)
        {
            string s = Path.StartsWith("LDAP://", StringComparison.OrdinalIgnoreCase) ? Path.Substring(7) : Path;
            int iSlash = s.IndexOf('/');
            int iEq = s.IndexOf('=');
            if (iSlash >= 0 && (iEq < 0 || iSlash < iEq))
            {
                return "LDAP://" + s;
            }
            return String.Format("LDAP://{0}/{1}", Server, s);
        }

        internal static string GetDN(string Path)
        {
            string s = GetPath(Path);
            return s.Substring(s.IndexOf('/', 7) + 1);
        }

        private static DirectoryEntry GetEntry(string Path, string LdapUserName, string LdapPassword)
        {
            if (!(String.IsNullOrEmpty(LdapUserName)))
            {
                return new DirectoryEntry(GetPath(Path), LdapUserName, LdapPassword);
            }
            return new DirectoryEntry(GetPath(Path));
        }

        internal static string JoinValues(IEnumerable oValues)
        {
            String sRtn = String.Empty;
            foreach (Object oV in oValues ?? new Object[0])
            {
                if (!(String.IsNullOrEmpty(sRtn)))
                {
                    sRtn = String.Format("{0},", sRtn);
                }
                sRtn = String.Format("{0}{1}", sRtn, oV.ToString());
            }
            return sRtn;
        }

        internal static SearchResultCollection Search(DirectoryEntry SearchRoot, string Filter, string[] oAtts, SearchScope Scope)
        {
            DirectorySearcher dsSearch = new DirectorySearcher(SearchRoot);
            dsSearch.Filter = String.IsNullOrEmpty(Filter) ? "(objectClass=*)" : Filter;
            dsSearch.SearchScope = Scope;
            if (oAtts != null)
            {
                dsSearch.PropertiesToLoad.AddRange(oAtts);
            }
            return dsSearch.FindAll();
        }

        private static DirectoryEntry FindOne(string Filter, string LdapUserName, string LdapPassword, string SearchRoot)
        {
            DirectoryEntry deRoot = GetDirectoryContainer(LdapUserName, LdapPassword, SearchRoot);
            foreach (SearchResult sr in Search(deRoot, Filter, null, SearchScope.Subtree))
            {
                return GetEntry(GetDN(sr.Path), LdapUserName, LdapPassword);
            }
            return null;
        }

        public static string GetDefaultNamingContext(string LdapUserName, string LdapPassword)
        {
            // Under Mono "LDAP://host:port" with no DN reads the root DSE.
            DirectoryEntry deRootDSE = String.IsNullOrEmpty(LdapUserName) ? new DirectoryEntry("LDAP://" + Server) : new DirectoryEntry("LDAP://" + Server, LdapUserName, LdapPassword);
            return deRootDSE.Properties["defaultNamingContext"].Value.ToString();
        }

        public static DirectoryEntry CreateObject(string ClassName, string ObjectName, Hashtable oAtts, string ParentDN, string LdapUserName, string LdapPassword)
        {
            DirectoryEntry deParent = GetEntry(ParentDN, LdapUserName, LdapPassword);
            DirectoryEntry deNew = deParent.Children.Add("CN=" + ObjectName, ClassName);
            // Mono does not send the schema class by itself, and this directory keeps no
            // distinguishedName of its own.
            deNew.Properties["objectClass"].Value = ClassName;
            deNew.Properties["distinguishedName"].Value = String.Format("CN={0},{1}", ObjectName, GetDN(ParentDN));
            if (oAtts != null)
            {
                foreach (string sAtt in oAtts.Keys)
                {
                    if (oAtts[sAtt] != null && oAtts[sAtt].ToString().Length > 0)
                    {
                        deNew.Properties[sAtt].Value = oAtts[sAtt].ToString();
                    }
                }
            }
            deNew.CommitChanges();
            return deNew;
        }

        public static bool DeleteObject(string Path)
        {
            return DeleteObject(Path, null, null);
        }

        public static bool DeleteObject(string Path, string LdapUserName, string LdapPassword)
        {
            DirectoryEntry de = GetOneObject(Path, LdapUserName, LdapPassword);
            de.DeleteTree();
            de.Close();
            return true;
        }

        public static DirectoryEntry SetObject(string Path, Hashtable oAtts)
        {
            return SetObject(Path, oAtts, new string[0], null, null);
        }

        public static DirectoryEntry SetObject(string Path, Hashtable oAtts, string[] IgnoreAtts)
        {
            return SetObject(Path, oAtts, IgnoreAtts, null, null);
        }

        public static DirectoryEntry SetObject(string Path, Hashtable oAtts, string[] IgnoreAtts, string LdapUserName, string LdapPassword)
        {
            DirectoryEntry de = GetOneObject(Path, LdapUserName, LdapPassword);
            foreach (string sAtt in oAtts.Keys)
            {
                if (Array.FindIndex(IgnoreAtts, s => String.Equals(s, sAtt, StringComparison.OrdinalIgnoreCase)) >= 0)
                {
                    continue;
                }
                // An empty value clears the attribute, as the directory takes no empty values.
                if (oAtts[sAtt] == null || oAtts[sAtt].ToString().Length == 0)
                {
                    // Mono sends nothing for Clear(); removing each value clears the attribute.
                    PropertyValueCollection oValues = de.Properties[sAtt];
                    while (oValues.Count > 0)
                    {
                        oValues.Remove(oValues[0]);
                    }
                }
                else
                {
                    de.Properties[sAtt].Value = oAtts[sAtt].ToString();
                }
            }
            de.CommitChanges();
            return de;
        }

        public static DirectoryEntry GetOneObject(string Path)
        {
            return GetOneObject(Path, null, null);
        }

        /// <summary>
        /// Path is an LDAP path, a DN, a SID ("S-1-...") or an objectGUID. The entry binds when it is first read.
        /// </summary>
        public static DirectoryEntry GetOneObject(string Path, string LdapUserName, string LdapPassword)
        {
            Guid oGuid;
            bool isGuid = Guid.TryParse(Path, out oGuid);
            if (isGuid || Path.StartsWith("S-1-", StringComparison.OrdinalIgnoreCase))
            {
                DirectoryEntry deSid = FindOne(String.Format(isGuid ? "(objectGUID={0})" : "(objectSid={0})", Path), LdapUserName, LdapPassword, null);
                if (deSid == null)
                {
                    throw new Exception(String.Format(isGuid ? "No object with GUID {0}." : "No object with SID {0}.", Path));
                }
                return deSid;
            }
            return GetEntry(Path, LdapUserName, LdapPassword);
        }

        /// <summary>
        /// Whether an entry is at Path (as GetOneObject takes it); a Path that names none, or no Path, gives false.
        /// </summary>
        public static bool Exists(string Path, string LdapUserName, string LdapPassword)
        {
            try
            {
                DirectoryEntry de = GetOneObject(Path, LdapUserName, LdapPassword);
                de.RefreshCache();
                de.Close();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The first object under SearchRoot (default naming context when empty) that Filter finds,
        /// or null.
        /// </summary>
        public static DirectoryEntry GetOneObject(string Filter, string LdapUserName, string LdapPassword, string SearchRoot, string Server)
        {
            return FindOne(Filter, LdapUserName, LdapPassword, SearchRoot);
        }

        public static Hashtable GetOneObject(string Path, string[] oAtts)
        {
            Hashtable oRtn = new Hashtable();
            DirectoryEntry de = GetOneObject(Path);
            foreach (SearchResult sr in Search(de, null, oAtts, SearchScope.Base))
            {
                foreach (string sAtt in oAtts)
                {
                    oRtn[sAtt] = JoinValues(sr.Properties[sAtt]);
                }
            }
            de.Close();
            return oRtn;
        }

        public static Hashtable GetObjectProperties(string Filter, string[] oAtts, string KeyAtt, string LdapUserName, string LdapPassword, string Server)
        {
            return GetObjectProperties(Filter, oAtts, KeyAtt, LdapUserName, LdapPassword, null, Server, false);
        }

        public static Hashtable GetObjectProperties(string Filter, string[] oAtts, string KeyAtt, string LdapUserName, string LdapPassword, string SearchRoot, string Server)
        {
            return GetObjectProperties(Filter, oAtts, KeyAtt, LdapUserName, LdapPassword, SearchRoot, Server, false);
        }

        /// <summary>
        /// Searches under SearchRoot (default naming context when empty) and gives, for each object
        /// found, its KeyAtt value (lower-cased when isLowerKey) → Hashtable of oAtts → value.
        /// </summary>
        public static Hashtable GetObjectProperties(string Filter, string[] oAtts, string KeyAtt, string LdapUserName, string LdapPassword, string SearchRoot, string Server, bool isLowerKey)
        {
            DirectoryEntry deRoot = GetDirectoryContainer(LdapUserName, LdapPassword, SearchRoot);
            Hashtable oRtns = GetObjectProperties(deRoot, Filter, oAtts, KeyAtt, isLowerKey);
            deRoot.Close();
            return oRtns;
        }

        public static Hashtable GetObjectProperties(DirectoryEntry SearchRoot, string Filter, string[] oAtts, string KeyAtt, string Server)
        {
            return GetObjectProperties(SearchRoot, Filter, oAtts, KeyAtt, false);
        }

        private static Hashtable GetObjectProperties(DirectoryEntry SearchRoot, string Filter, string[] oAtts, string KeyAtt, bool isLowerKey)
        {
            Hashtable oRtns = new Hashtable();
            string[] oLoad = new string[oAtts.Length + 1];
            Array.ConvertAll(oAtts, AttName).CopyTo(oLoad, 0);
            oLoad[oAtts.Length] = KeyAtt;
            foreach (SearchResult sr in Search(SearchRoot, TypedFilter(Filter), oLoad, SearchScope.Subtree))
            {
                Hashtable oRtn = new Hashtable();
                foreach (string sAtt in oAtts)
                {
                    oRtn[sAtt] = JoinValues(sr.Properties[AttName(sAtt)]);
                }
                string sKey = JoinValues(sr.Properties[KeyAtt]);
                oRtns[isLowerKey ? sKey.ToLower() : sKey] = oRtn;
            }
            return oRtns;
        }

        // A typed attribute name, "TEXT(To)", is attribute To.
        private static string AttName(string sAtt)
        {
            int iParen = sAtt.IndexOf('(');
            return iParen > 0 && sAtt.EndsWith(")") ? sAtt.Substring(iParen + 1, sAtt.Length - iParen - 2) : sAtt;
        }

        // The filter "ADPV(UM=CN,XS,CN=x)" finds the object named x.
        private static string TypedFilter(string Filter)
        {
            if (Filter != null && Filter.StartsWith("ADPV("))
            {
                int iCN = Filter.LastIndexOf("CN=", StringComparison.OrdinalIgnoreCase);
                return String.Format("(cn={0})", Filter.Substring(iCN + 3, Filter.Length - iCN - 4));
            }
            return Filter;
        }

        public static DirectoryEntry GetDirectoryContainer(string LdapUserName, string LdapPassword, string Path)
        {
            return GetEntry(String.IsNullOrEmpty(Path) ? GetDefaultNamingContext(LdapUserName, LdapPassword) : Path, LdapUserName, LdapPassword);
        }

        public static DirectoryEntry CreateUser(string UserName, Hashtable oAtts, string OUPath, string Password)
        {
            return CreateUser(UserName, oAtts, OUPath, Password, null, null);
        }

        /// <summary>
        /// Creates an enabled user CN=UserName under OUPath with the password given; sAMAccountName
        /// is UserName unless oAtts has one.
        /// </summary>
        public static DirectoryEntry CreateUser(string UserName, Hashtable oAtts, string OUPath, string Password, string LdapUserName, string LdapPassword)
        {
            Hashtable oUser = new Hashtable(oAtts);
            if (oUser["sAMAccountName"] == null)
            {
                oUser["sAMAccountName"] = UserName;
            }
            oUser["objectSid"] = NewSid(LdapUserName, LdapPassword);
            oUser["objectGUID"] = Guid.NewGuid().ToString();
            oUser["userAccountControl"] = "512";
            oUser["userPassword"] = Password;
            return CreateObject("user", UserName, oUser, OUPath, LdapUserName, LdapPassword);
        }

        public static DirectoryEntry CreateGroup(string GroupName, Hashtable oAtts, string ParentDN)
        {
            Hashtable oGroup = new Hashtable(oAtts);
            if (oGroup["sAMAccountName"] == null)
            {
                oGroup["sAMAccountName"] = GroupName;
            }
            oGroup["objectSid"] = NewSid(null, null);
            oGroup["objectGUID"] = Guid.NewGuid().ToString();
            return CreateObject("group", GroupName, oGroup, ParentDN, null, null);
        }

        // The directory hands out no SIDs or GUIDs: a new SID is the domain's SID and a random RID.
        private static Random oRid = new Random();

        private static string NewSid(string LdapUserName, string LdapPassword)
        {
            DirectoryEntry deDomain = GetEntry(GetDefaultNamingContext(LdapUserName, LdapPassword), LdapUserName, LdapPassword);
            return String.Format("{0}-{1}", deDomain.Properties["objectSid"].Value, oRid.Next(1000, int.MaxValue));
        }

        public static DirectoryEntry AddUserToGroup(string UserSid, string GroupPath)
        {
            return AddUserToGroup(UserSid, GroupPath, null, null);
        }

        /// <summary>
        /// Adds the object with SID (or path) UserSid to the member attribute of GroupPath.
        /// </summary>
        public static DirectoryEntry AddUserToGroup(string UserSid, string GroupPath, string LdapUserName, string LdapPassword)
        {
            DirectoryEntry deUser = GetOneObject(UserSid, LdapUserName, LdapPassword);
            DirectoryEntry deGroup = GetOneObject(GroupPath, LdapUserName, LdapPassword);
            deGroup.Properties["member"].Add(GetDN(deUser.Path));
            deGroup.CommitChanges();
            deUser.Close();
            return deGroup;
        }

        public static void setPasswordNeverExpires(DirectoryEntry de, bool isNeverExpires)
        {
            // ADS_UF_DONT_EXPIRE_PASSWD
            int iUAC = de.Properties["userAccountControl"].Value == null ? 0 : int.Parse(de.Properties["userAccountControl"].Value.ToString());
            iUAC = isNeverExpires ? (iUAC | 0x10000) : (iUAC & ~0x10000);
            de.Properties["userAccountControl"].Value = iUAC.ToString();
            de.CommitChanges();
        }

        public static string getUPNSuffix()
        {
            return getUPNSuffix(null, null);
        }

        /// <summary>
        /// The domain's DNS name from the default naming context: "DC=corp,DC=example" → "corp.example".
        /// </summary>
        public static string getUPNSuffix(string LdapUserName, string LdapPassword)
        {
            string sSuffix = String.Empty;
            foreach (string sRdn in GetDefaultNamingContext(LdapUserName, LdapPassword).Split(','))
            {
                if (sRdn.Trim().ToLower().StartsWith("dc="))
                {
                    sSuffix = String.IsNullOrEmpty(sSuffix) ? sRdn.Trim().Substring(3) : String.Format("{0}.{1}", sSuffix, sRdn.Trim().Substring(3));
                }
            }
            return sSuffix;
        }

        /// <summary>
        /// objectGUID and objectSid are kept in this directory in the string form that callers
        /// hold, so the values go back unchanged.
        /// </summary>
        public static Hashtable ConvertToOrgValue(string AttName, Hashtable oAtts, string KeyAtt, string Server, bool isSid)
        {
            return oAtts;
        }

        /// <summary>
        /// Sets the password (an LDAP modify) of the first user that Filter finds under SearchRoot,
        /// unless its sAMAccountName is among ExcludedAccounts (';' or ',' separated). False when
        /// none is found or it is excluded.
        /// </summary>
        public static bool ResetPassword(string Filter, string Password, string SearchRoot, string ExcludedAccounts, string AccountStatus)
        {
            DirectoryEntry de = FindOne(Filter, null, null, SearchRoot);
            if (de == null)
            {
                return false;
            }
            string sAccount = (de.Properties["sAMAccountName"].Value ?? String.Empty).ToString();
            foreach (string sExcluded in (ExcludedAccounts ?? String.Empty).Split(';', ','))
            {
                if (sExcluded.Trim().Length > 0 && String.Equals(sExcluded.Trim(), sAccount, StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
            }
            de.Properties["userPassword"].Value = Password;
            de.CommitChanges();
            de.Close();
            return true;
        }

        public static bool isEnabledUser(string Filter, string SearchRoot)
        {
            DirectoryEntry de = FindOne(Filter, null, null, SearchRoot);
            // ADS_UF_ACCOUNTDISABLE
            return de.Properties["userAccountControl"].Value == null || (int.Parse(de.Properties["userAccountControl"].Value.ToString()) & 2) == 0;
        }

        /// <summary>
        /// True when the user that Filter finds can bind with Password.
        /// </summary>
        public static bool hasSamePassword(string Filter, string Password, string SearchRoot)
        {
            DirectoryEntry de = FindOne(Filter, null, null, SearchRoot);
            // Mono's DirectoryEntry.Close of a connection bound with a password races the LDAP client's reader thread
            // (a NullReferenceException, or an assertion on ThreadAbortException that ends the process): this bind is
            // made anonymous again before the connection is closed, so that closing it sends no unbind
            Novell.Directory.Ldap.LdapConnection conn = new Novell.Directory.Ldap.LdapConnection();
            try
            {
                string[] oServer = Server.Split(':');
                conn.Connect(oServer[0], oServer.Length > 1 ? int.Parse(oServer[1]) : 389);
                conn.Bind(GetDN(de.Path), Password);
                conn.Bind(null, null);
                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                conn.Disconnect();
            }
        }

        /// <summary>
        /// When the password of the user that Filter finds was last set (the directory's
        /// pwdChangedTime), in local time; DateTime.MinValue if never.
        /// </summary>
        public static DateTime getPwdLastSetDate(string Filter, string SearchRoot)
        {
            DirectoryEntry de = FindOne(Filter, null, null, SearchRoot);
            foreach (SearchResult sr in Search(de, null, new string[] { "pwdChangedTime" }, SearchScope.Base))
            {
                if (sr.Properties["pwdChangedTime"].Count > 0)
                {
                    return DateTime.ParseExact(sr.Properties["pwdChangedTime"][0].ToString(), "yyyyMMddHHmmss'Z'", null,
                        System.Globalization.DateTimeStyles.AssumeUniversal | System.Globalization.DateTimeStyles.AdjustToUniversal).ToLocalTime();
                }
            }
            return DateTime.MinValue;
        }
    }

    /// <summary>
    /// Searches an OpenLDAP directory through the entry given.
    /// </summary>
    public class OpenLdapHandle
    {
        /// <summary>
        /// Searches under SearchRoot with Filter and with each clause of oFilters that is one
        /// ("(...)"); for each object: KeyAtt value → Hashtable of all its attributes plus "dn".
        /// </summary>
        public static Hashtable GetObjectProperties(DirectoryEntry SearchRoot, string Filter, string[] oFilters, string KeyAtt, string TargetAtt)
        {
            Hashtable oRtns = new Hashtable();
            string sFilter = Filter;
            foreach (string sClause in oFilters)
            {
                if (sClause.StartsWith("("))
                {
                    sFilter = String.Format("(&{0}{1})", sFilter, sClause);
                }
            }
            foreach (SearchResult sr in ADSIHandle.Search(SearchRoot, sFilter, null, SearchScope.Subtree))
            {
                Hashtable oRtn = new Hashtable(StringComparer.OrdinalIgnoreCase);
                foreach (string sAtt in sr.Properties.PropertyNames)
                {
                    oRtn[sAtt] = ADSIHandle.JoinValues(sr.Properties[sAtt]);
                }
                oRtn["dn"] = ADSIHandle.GetDN(sr.Path);
                oRtns[oRtn[KeyAtt]] = oRtn;
            }
            return oRtns;
        }
    }
}
