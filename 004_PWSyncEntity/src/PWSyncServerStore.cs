/*
 * Manages server users as directory user objects that belong to a permission group, together with
 * their PWSyncClientConfig records, which are handled through PWSyncClientConfigStore. Every
 * method builds its own PWSyncClientConfigStore with this instance's LdapUserName and
 * LdapPassword, so both must be set before any call. Users are addressed by Key, which is handed
 * to ADSIHandle as the object path. Failures on the user object are rethrown. Failures on single
 * client configurations, on the password-expiry setting and on cleanup are swallowed, so a call
 * can succeed with some configurations missing.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using FenleRo.Utils;

namespace PWSyncEntity
{
    public class PWSyncServerStore
    {
        private string ldapUserName;
        private string ldapPassword;

        public string LdapUserName
        {
            get { return ldapUserName; }
            set { ldapUserName = value; }
        }

        public string LdapPassword
        {
            get { return ldapPassword; }
            set { ldapPassword = value; }
        }

        public PWSyncServerUser createPWSyncServerUser(PWSyncServerUser oPWSyncServerUser, string Password, string UserOUPath, string PermissionGroupPath)
        {
            DirectoryEntry root = new DirectoryEntry();
            PWSyncClientConfigStore oPWSyncClientConfigStore = new PWSyncClientConfigStore();
            oPWSyncClientConfigStore.LdapUserName = this.LdapUserName;
            oPWSyncClientConfigStore.LdapPassword = this.LdapPassword;
            try
            {
                // The account name keeps at most the first 20 characters of Name: a 25-character
                // Name loses its last five, while UserPrincipalName below keeps the full Name.
                if (oPWSyncServerUser.Name.Length > 20)
                    oPWSyncServerUser.SAMAccountName = oPWSyncServerUser.Name.Substring(0, 20);
                else
                    oPWSyncServerUser.SAMAccountName = oPWSyncServerUser.Name;

                string upnSuffix = ADSIHandle.getUPNSuffix(LdapUserName, LdapPassword);
                oPWSyncServerUser.UserPrincipalName = string.Format("{0}@{1}", oPWSyncServerUser.Name, upnSuffix);

                // Relations is present only for the CreateUser call and is removed once creation
                // succeeds; if creation throws, it remains in Properties.
                oPWSyncServerUser.Properties.Add("Relations", "memberOf");
                root = ADSIHandle.CreateUser(oPWSyncServerUser.Name, oPWSyncServerUser.Properties, UserOUPath, Password, LdapUserName, LdapPassword);

                // Key goes through its setter, which tries to decrypt the objectSid string and
                // stores it unchanged when that throws; SAMAccountName is replaced by what the
                // created entry holds.
                oPWSyncServerUser.Key = root.Properties["objectSid"].Value.ToString();
                oPWSyncServerUser.SAMAccountName = root.Properties["SAMAccountName"].Value.ToString();
                oPWSyncServerUser.Properties.Remove("Relations");

                try
                {
                    // A failure to set password-never-expires is ignored, and the user is still
                    // added to the permission group.
                    ADSIHandle.setPasswordNeverExpires(root, true);
                }
                catch
                { }

                // The entry returned by the group call is closed at once, and only root is kept
                // open until the next line.
                ADSIHandle.AddUserToGroup(root.Properties["objectSid"].Value.ToString(),
                    PermissionGroupPath, LdapUserName, LdapPassword).Close();

                root.Close();

                // Client configurations are created one by one after the user exists; a failing
                // one is skipped and is neither rolled back nor reported.
                foreach (PWSyncClientConfig oPWSyncClientConfig in oPWSyncServerUser.ClientConfigurations)
                {
                    try
                    {
                        oPWSyncClientConfigStore.createPWSyncClientConfig(oPWSyncClientConfig);
                    }
                    catch
                    { }
                }
            }
            catch (Exception ex)
            {
                try
                {
                    // Cleanup deletes whatever object root holds at this point, through
                    // deletePWSyncServerUser; any failure in it is swallowed so the original error
                    // is rethrown.
                    deletePWSyncServerUser(root.Properties["objectSid"].Value.ToString());
                }
                catch
                { }
                throw ex;
            }
            return oPWSyncServerUser;
        }

        public List<PWSyncServerUser> getPWSyncServerUsers(string PermissionGroupPath)
        {
            List<PWSyncServerUser> PWSyncServerUsers = new List<PWSyncServerUser>();

            PWSyncClientConfigStore oPWSyncClientConfigStore = new PWSyncClientConfigStore();
            oPWSyncClientConfigStore.LdapUserName = this.LdapUserName;
            oPWSyncClientConfigStore.LdapPassword = this.LdapPassword;
            try
            {
                // A null or empty group path returns an empty list without touching the directory.
                if (!string.IsNullOrEmpty(PermissionGroupPath))
                {
                    DirectoryEntry root = ADSIHandle.GetOneObject(PermissionGroupPath, LdapUserName, LdapPassword);
                    // Each value of the group's member attribute is used directly as the path for
                    // looking up that member.
                    foreach (object SID in root.Properties["member"])
                    {
                        PWSyncServerUser oPWSyncServerUser = new PWSyncServerUser();
                        List<PWSyncClientConfig> oPWSyncClientConfigs = new List<PWSyncClientConfig>();
                        DirectoryEntry entry = ADSIHandle.GetOneObject(SID.ToString(), LdapUserName, LdapPassword);
                        string vs;
                        PropertyValueCollection pvc;
                        foreach (string attr in oPWSyncServerUser.AttributesStr)
                        {
                            // Multi-valued attributes are joined with semicolons: values A and B
                            // give "A;B", and an attribute with no values ends as an empty string.
                            if (entry.Properties[attr] != null)
                            {
                                pvc = entry.Properties[attr];
                                vs = string.Empty;
                                foreach (object o in pvc)
                                {
                                    if (string.IsNullOrEmpty(vs))
                                        vs = o.ToString();
                                    else
                                        vs = string.Format("{0};{1}", vs, o);
                                }
                                oPWSyncServerUser.Properties[attr] = vs;
                            }
                            else
                                oPWSyncServerUser.Properties[attr] = string.Empty;
                        }

                        entry.Close();

                        try
                        {
                            // Configurations are found by UserPrincipalName; if that lookup
                            // throws, the user is still returned with the empty list its
                            // constructor created.
                            oPWSyncClientConfigs = oPWSyncClientConfigStore.getPWSyncClientConfigs(oPWSyncServerUser.UserPrincipalName);
                            oPWSyncServerUser.ClientConfigurations = oPWSyncClientConfigs;
                        }
                        catch
                        { }

                        PWSyncServerUsers.Add(oPWSyncServerUser);
                    }
                    // The group entry is closed only on the success path; on an exception it is
                    // left to the caller's rethrow.
                    root.Close();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return PWSyncServerUsers;
        }

        public PWSyncServerUser getPWSyncServerUser(string Key)
        {
            DirectoryEntry de;
            PWSyncServerUser oPWSyncServerUser = new PWSyncServerUser();

            PWSyncClientConfigStore oPWSyncClientConfigStore = new PWSyncClientConfigStore();
            oPWSyncClientConfigStore.LdapUserName = this.LdapUserName;
            oPWSyncClientConfigStore.LdapPassword = this.LdapPassword;
            // Setting Key runs the decrypting setter, and the path used below is whatever that
            // left in Properties["Key"].
            oPWSyncServerUser.Key = Key;
            try
            {
                de = ADSIHandle.GetOneObject(oPWSyncServerUser.Properties["Key"].ToString(), LdapUserName, LdapPassword);
                List<PWSyncClientConfig> oPWSyncClientConfigs = new List<PWSyncClientConfig>();
                string s;
                PropertyValueCollection pvc;
                // Same semicolon join as getPWSyncServerUsers; Key is not in AttributesStr, so the
                // value set above survives the loop.
                foreach (string attr in oPWSyncServerUser.AttributesStr)
                {
                    if (de.Properties[attr] != null)
                    {
                        pvc = de.Properties[attr];
                        s = string.Empty;
                        foreach (object o in pvc)
                        {
                            if (string.IsNullOrEmpty(s))
                                s = o.ToString();
                            else
                                s = string.Format("{0};{1}", s, o);
                        }
                        oPWSyncServerUser.Properties[attr] = s;
                    }
                    else
                        oPWSyncServerUser.Properties[attr] = string.Empty;
                }
                de.Close();
                // get client configs
                try
                {
                    oPWSyncClientConfigs = oPWSyncClientConfigStore.getPWSyncClientConfigs(oPWSyncServerUser.UserPrincipalName);
                    oPWSyncServerUser.ClientConfigurations = oPWSyncClientConfigs;
                }
                catch
                { }

            }
            catch (Exception ex)
            {
                throw ex;
            }
            return oPWSyncServerUser;
        }

        public bool updatePWSyncServerUser(PWSyncServerUser oPWSyncServerUser)
        {
            DirectoryEntry de;
            bool result = false;
            try
            {
                string path = oPWSyncServerUser.Properties["Key"].ToString();
                // result becomes true as soon as the user entry is written, before any client
                // configuration is touched.
                de = ADSIHandle.SetObject(path, oPWSyncServerUser.Properties, "Key;ObjectSid;cn;AllMembers;Members".Split(';'), LdapUserName, LdapPassword);
                de.Close();
                result = true;
                // set client configs
                PWSyncClientConfigStore oPWSyncClientConfigStore = new PWSyncClientConfigStore();
                oPWSyncClientConfigStore.LdapUserName = this.LdapUserName;
                oPWSyncClientConfigStore.LdapPassword = this.LdapPassword;
                // Configuration updates never change the result: each failing one is skipped, and
                // the outer catch also absorbs a null ClientConfigurations list.
                try
                {
                    foreach (PWSyncClientConfig oPWSyncClientConfig in oPWSyncServerUser.ClientConfigurations)
                    {
                        try
                        {
                            oPWSyncClientConfigStore.updatePWSyncClientConfig(oPWSyncClientConfig);
                        }
                        catch
                        { }
                    }
                }
                catch
                { }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return result;
        }

        public bool deletePWSyncServerUser(string Key)
        {
            bool result = false;
            PWSyncClientConfigStore oPWSyncClientConfigStore = new PWSyncClientConfigStore();
            oPWSyncClientConfigStore.LdapUserName = this.LdapUserName;
            oPWSyncClientConfigStore.LdapPassword = this.LdapPassword;
            try
            {
                // The user is read first to learn its client configurations, which are deleted
                // only after the user object itself.
                PWSyncServerUser oEntityUser = getPWSyncServerUser(Key);
                string path = oEntityUser.Properties["Key"].ToString();
                // result is whatever DeleteObject returns, and the configurations are deleted
                // whether it is true or false.
                result = ADSIHandle.DeleteObject(path, LdapUserName, LdapPassword);
                foreach (PWSyncClientConfig oPWSyncClientConfig in oEntityUser.ClientConfigurations)
                {
                    try
                    {
                        oPWSyncClientConfigStore.deletePWSyncClientConfig(oPWSyncClientConfig.Key);
                    }
                    catch
                    { }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return result;
        }
    }
}
