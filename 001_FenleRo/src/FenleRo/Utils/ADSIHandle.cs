using System;
using System.Collections;
using System.DirectoryServices;

namespace FenleRo.Utils
{
    public class ADSIHandle
    {
        public static string GetDefaultNamingContext(string LdapUserName, string LdapPassword) { throw new NotImplementedException(); }

        public static DirectoryEntry CreateObject(string ClassName, string ObjectName, Hashtable oAtts, string ParentDN, string LdapUserName, string LdapPassword) { throw new NotImplementedException(); }

        public static bool DeleteObject(string Path) { throw new NotImplementedException(); }
        public static bool DeleteObject(string Path, string LdapUserName, string LdapPassword) { throw new NotImplementedException(); }

        public static DirectoryEntry SetObject(string Path, Hashtable oAtts) { throw new NotImplementedException(); }
        public static DirectoryEntry SetObject(string Path, Hashtable oAtts, string[] IgnoreAtts) { throw new NotImplementedException(); }
        public static DirectoryEntry SetObject(string Path, Hashtable oAtts, string[] IgnoreAtts, string LdapUserName, string LdapPassword) { throw new NotImplementedException(); }

        public static DirectoryEntry GetOneObject(string Path) { throw new NotImplementedException(); }
        public static DirectoryEntry GetOneObject(string Path, string LdapUserName, string LdapPassword) { throw new NotImplementedException(); }
        public static DirectoryEntry GetOneObject(string Filter, string LdapUserName, string LdapPassword, string SearchRoot, string Server) { throw new NotImplementedException(); }
        public static Hashtable GetOneObject(string Path, string[] oAtts) { throw new NotImplementedException(); }

        public static Hashtable GetObjectProperties(string Filter, string[] oAtts, string KeyAtt, string LdapUserName, string LdapPassword, string SearchRoot) { throw new NotImplementedException(); }
        public static Hashtable GetObjectProperties(string Filter, string[] oAtts, string KeyAtt, string LdapUserName, string LdapPassword, string SearchRoot, string Server) { throw new NotImplementedException(); }
        public static Hashtable GetObjectProperties(string Filter, string[] oAtts, string KeyAtt, string LdapUserName, string LdapPassword, string SearchRoot, string Server, bool isLowerKey) { throw new NotImplementedException(); }
        public static Hashtable GetObjectProperties(DirectoryEntry SearchRoot, string Filter, string[] oAtts, string KeyAtt, string Server) { throw new NotImplementedException(); }

        public static DirectoryEntry GetDirectoryContainer(string LdapUserName, string LdapPassword, string Path) { throw new NotImplementedException(); }

        public static DirectoryEntry CreateUser(string UserName, Hashtable oAtts, string OUPath, string Password) { throw new NotImplementedException(); }
        public static DirectoryEntry CreateUser(string UserName, Hashtable oAtts, string OUPath, string Password, string LdapUserName, string LdapPassword) { throw new NotImplementedException(); }

        public static DirectoryEntry CreateGroup(string GroupName, Hashtable oAtts, string ParentDN) { throw new NotImplementedException(); }

        public static DirectoryEntry AddUserToGroup(string UserSid, string GroupPath) { throw new NotImplementedException(); }
        public static DirectoryEntry AddUserToGroup(string UserSid, string GroupPath, string LdapUserName, string LdapPassword) { throw new NotImplementedException(); }

        public static void setPasswordNeverExpires(DirectoryEntry de, bool isNeverExpires) { throw new NotImplementedException(); }

        public static string getUPNSuffix() { throw new NotImplementedException(); }
        public static string getUPNSuffix(string LdapUserName, string LdapPassword) { throw new NotImplementedException(); }

        public static Hashtable ConvertToOrgValue(string AttName, Hashtable oAtts, string KeyAtt, string Server, bool isSid) { throw new NotImplementedException(); }

        public static bool ResetPassword(string Filter, string Password, string SearchRoot, string ExcludedAccounts, string AccountStatus) { throw new NotImplementedException(); }
        public static bool isEabledUser(string Filter, string SearchRoot) { throw new NotImplementedException(); }
        public static bool hasSamePassword(string Filter, string Password, string SearchRoot) { throw new NotImplementedException(); }
        public static DateTime getPwdLastSetDate(string Filter, string SearchRoot) { throw new NotImplementedException(); }
    }

    public class OpenLdapHandle
    {
        public static Hashtable GetObjectProperties(DirectoryEntry SearchRoot, string Filter, string[] oAtts, string KeyAtt, string TargetAtt) { throw new NotImplementedException(); }
    }
}
