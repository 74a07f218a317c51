/*
 * Creates, reads, updates and deletes Active Directory user accounts that belong to a permission
 * group, along with the client configuration records kept for each account. Every method copies
 * this object's LDAP user name and password into a new PWSyncClientConfigStore and passes the same
 * credentials to each ADSIHandle call, so both properties must be set before any method is used.
 * Failures of directory work are rethrown to the caller, while client configuration failures are
 * swallowed one record at a time. An account is addressed by the Key entry of its property table,
 * which is used as its object path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.DirectoryServices;
using FenleRo.Utils;

namespace PWSyncEntity
{
    /// <summary>
    /// Holds only the two credential fields and keeps no directory entries between calls; each
    /// method opens and closes its own.
    /// </summary>
    public class PWSyncActiveDirectoryStore
    {
        /// <summary>
        /// Active DirectoryサーバへログインするためのLDAPユーザー名
        /// </summary>
        private String ldapUserName;
        /// <summary>
        /// LDAPパスワード
        /// Active DirectoryサーバへログインするためのLDAPパスワード
        /// </summary>
        private String ldapPassword;

        public String LdapUserName
        {
            get { return this.ldapUserName; }
            set { ldapUserName = value; }
        }

        public String LdapPassword
        {
            get { return this.ldapPassword; }
            set { ldapPassword = value; }
        }

        /// <summary>
        /// Fills SAMAccountName and UserPrincipalName, creates the account under UserOUPath with
        /// Password, marks its password as never expiring, adds it to the group at
        /// PermissionGroupPath and then creates its client configurations. The same object is
        /// returned, now carrying the Key and account name that the directory stored. Any failure
        /// before the configuration step deletes the partly created account and rethrows.
        /// </summary>
        public PWSyncActiveDirectory createPWSyncActiveDirectory(PWSyncActiveDirectory oPWSyncActiveDirectory, String Password,String UserOUPath, String PermissionGroupPath)
        {
            // Placeholder entry that CreateUser replaces; if creation fails first, the cleanup in
            // the catch block reads this placeholder, and any error from that cleanup is
            // swallowed.
            DirectoryEntry userEntry = new DirectoryEntry();
            PWSyncClientConfigStore clientConfigStore=new PWSyncClientConfigStore();
            clientConfigStore.LdapUserName = this.LdapUserName;
            clientConfigStore.LdapPassword = this.LdapPassword;
            try
            {
                #region プロパティの設定
                // Limits SAMAccountName to 20 characters: a 25-character Name keeps characters 0
                // to 19, and a 12-character Name is used as is.
                if (oPWSyncActiveDirectory.Name.Length > 20)
                {
                    oPWSyncActiveDirectory.SAMAccountName = oPWSyncActiveDirectory.Name.Substring(0, 20);
                }
                else
                {
                    oPWSyncActiveDirectory.SAMAccountName = oPWSyncActiveDirectory.Name;
                }

                string upnSuffix = ADSIHandle.getUPNSuffix(LdapUserName, LdapPassword);

                // The UPN uses the full Name rather than the truncated account name, so a
                // 25-character Name puts all 25 characters before the @ and suffix.
                oPWSyncActiveDirectory.UserPrincipalName = String.Format("{0}@{1}", oPWSyncActiveDirectory.Name, upnSuffix);
                // Temporary entry that is passed into CreateUser with the other properties and
                // removed right after creation; Add throws if the table already holds this key,
                // which sends the call to the cleanup path.
                oPWSyncActiveDirectory.Properties.Add( "PWSyncMaximumPasswordAge", "0");

                #endregion

                #region ユーザ作成
                userEntry = ADSIHandle.CreateUser(oPWSyncActiveDirectory.Name, oPWSyncActiveDirectory.Properties, UserOUPath, Password, LdapUserName, LdapPassword);
                // Key and SAMAccountName are overwritten with what the directory actually stored,
                // so the returned object reflects the created account rather than the input.
                oPWSyncActiveDirectory.Key = userEntry.Properties["objectSid"].Value.ToString();
                oPWSyncActiveDirectory.SAMAccountName = userEntry.Properties["SAMAccountName"].Value.ToString();
                oPWSyncActiveDirectory.Properties.Remove("PWSyncMaximumPasswordAge");

                //パスワード無期限(LDAPで登録できない属性をADSI使って無理やり登録)
                try
                {
                    // A failure here is ignored, and the account still goes on to be added to the
                    // group.
                    ADSIHandle.setPasswordNeverExpires(userEntry, true);
                }catch{}
                #endregion

                #region グループへの追加
                // Group membership is added by the account's objectSid string, and the entry
                // returned by this call is closed at once.
                ADSIHandle.AddUserToGroup(userEntry.Properties["objectSid"].Value.ToString(), PermissionGroupPath, LdapUserName, LdapPassword).Close();
                #endregion

                userEntry.Close();
                
                // Runs after userEntry is closed; each configuration is created separately, and
                // one that fails is skipped without undoing the account.
                foreach (PWSyncClientConfig clientConfig in oPWSyncActiveDirectory.ClientConfigurations)
                {
                    try
                    {
                        clientConfigStore.createPWSyncClientConfig(clientConfig);
                    }
                    catch { }
                }
            }
            catch (Exception ex)
            {
                // 既に登録したゴミオブジェクトを削除する
                try
                {
                    // Removes the half-made account through the normal delete path, which also
                    // reads and deletes its client configurations; errors here are discarded so
                    // the original exception is the one rethrown.
                    deletePWSyncActiveDirectory(userEntry.Properties["objectSid"].Value.ToString());
                }
                catch { }

                throw ex;
            }

            return oPWSyncActiveDirectory;
        }

        /// <summary>
        /// Builds one PWSyncActiveDirectory for each value of the group's member attribute; a null
        /// or empty PermissionGroupPath returns an empty list without contacting the directory.
        /// </summary>
        public List<PWSyncActiveDirectory> getPWSyncActiveDirectories(String PermissionGroupPath)
        {
            DirectoryEntry groupEntry = null;
            List<PWSyncActiveDirectory> result = new List<PWSyncActiveDirectory>();
            PWSyncClientConfigStore clientConfigStore = new PWSyncClientConfigStore();
            clientConfigStore.LdapUserName = this.LdapUserName;
            clientConfigStore.LdapPassword = this.LdapPassword;
            
            try
            {
                if (String.IsNullOrEmpty(PermissionGroupPath) == false)
                {
                    groupEntry = ADSIHandle.GetOneObject(PermissionGroupPath, LdapUserName, LdapPassword);
                    // Each member value is used as the path for a second lookup, so a group with N
                    // members costs N + 1 directory reads.
                    foreach (Object member in groupEntry.Properties["member"])
                    {
                        PWSyncActiveDirectory activeDirectory = new PWSyncActiveDirectory();
                        List<PWSyncClientConfig> clientConfigs = new List<PWSyncClientConfig>();
                        DirectoryEntry memberEntry = ADSIHandle.GetOneObject(member.ToString(), LdapUserName, LdapPassword);
                        foreach (String propName in activeDirectory.AttributesStr)
                        {
                            if (memberEntry.Properties[propName] != null)
                            {
                                PropertyValueCollection ps = memberEntry.Properties[propName];
                                String PropValue = String.Empty;
                                // Multi-valued attributes are joined with semicolons in stored
                                // order: the values "a" and "b" become "a;b", a single value stays
                                // as it is, and no values leave an empty string.
                                foreach (Object v in ps)
                                {
                                    if (String.IsNullOrEmpty(PropValue) == true)
                                        PropValue = v.ToString();
                                    else
                                        PropValue = String.Format("{0};{1}", PropValue, v);//separator
                                }
                                activeDirectory.Properties[propName] = PropValue;
                            }
                            else
                            {
                                activeDirectory.Properties[propName] = String.Empty;
                            }
                        }
                        memberEntry.Close();

                        try
                        {
                            // Configurations are matched by UserPrincipalName, which the attribute
                            // loop above must already have filled; if the lookup fails, the member
                            // is still added, just without configurations.
                            clientConfigs = clientConfigStore.getPWSyncClientConfigs(activeDirectory.UserPrincipalName);
                            activeDirectory.ClientConfigurations = clientConfigs;
                        }
                        catch
                        {
                        }
                        result.Add(activeDirectory);
                    }
                    groupEntry.Close();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return result;
        }

        /// <summary>
        /// Reads one account by Key, copying the Value of each attribute in AttributesStr (a null
        /// Value becomes an empty string), then loads its client configurations by
        /// UserPrincipalName.
        /// </summary>
        public PWSyncActiveDirectory getPWSyncActiveDirectory(String Key)
        {
            DirectoryEntry userEntry = null;
            PWSyncActiveDirectory activeDirectory;
            activeDirectory = new PWSyncActiveDirectory();
            PWSyncClientConfigStore clientConfigStore=new PWSyncClientConfigStore();
            clientConfigStore.LdapUserName = this.LdapUserName;
            clientConfigStore.LdapPassword = this.LdapPassword;

            // Setting Key fills the "Key" entry of the command table, which is then used as
            // the object path below.
            activeDirectory.Key = Key;
            try
            {
                userEntry = ADSIHandle.GetOneObject(activeDirectory.Properties["Key"].ToString(), LdapUserName, LdapPassword);

                List<PWSyncClientConfig> clientConfigs = new List<PWSyncClientConfig>();

                foreach (String propName in activeDirectory.AttributesStr)
                    activeDirectory.Properties[propName] = userEntry.Properties[propName].Value == null ? String.Empty : userEntry.Properties[propName].Value.ToString();

                userEntry.Close();

                try
                {
                    // A failed lookup is swallowed, so an account that was found is returned even
                    // when its configurations could not be read.
                    clientConfigs = clientConfigStore.getPWSyncClientConfigs(activeDirectory.UserPrincipalName);
                    activeDirectory.ClientConfigurations = clientConfigs;
                }
                catch
                {
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return activeDirectory;
        }

        /// <summary>
        /// The return value is true once the directory write is done; failures surface only as
        /// exceptions from it.
        /// </summary>
        public Boolean updatePWSyncActiveDirectory(PWSyncActiveDirectory oPWSyncActiveDirectory)
        {
            DirectoryEntry userEntry = null;
            Boolean result = false;
            try
            {
                // The Key entry serves as the object path; the whole property table, Key included,
                // is handed to SetObject with objectSid excluded.
                String path  = oPWSyncActiveDirectory.Properties["Key"].ToString();
                Hashtable properties = oPWSyncActiveDirectory.Properties;
                // Semicolon-separated list of attributes that SetObject must not write; it is
                // split below into a one-element array.
                String ignoreProperties = "objectSid";

                userEntry = ADSIHandle.SetObject(path,properties,ignoreProperties.Split(new char[] { ';' }),LdapUserName, LdapPassword);
                userEntry.Close();
                result = true;
                // Configuration updates run after result is set, and their failures are caught per
                // record and again around the loop, so they never change the returned value.
                PWSyncClientConfigStore clientConfigStore=new PWSyncClientConfigStore();

                clientConfigStore.LdapUserName = this.LdapUserName;
                clientConfigStore.LdapPassword = this.LdapPassword;
                try
                {
                    foreach (PWSyncClientConfig clientConfig in oPWSyncActiveDirectory.ClientConfigurations)
                    {
                        try
                        {
                            clientConfigStore.updatePWSyncClientConfig(clientConfig);
                        }
                        catch { }
                    }
                }
                catch { }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return result;
        }
        
        /// <summary>
        /// Deletes the account at Key, then its client configurations, and returns DeleteObject's
        /// result.
        /// </summary>
        public Boolean deletePWSyncActiveDirectory(String Key)
        {
            Boolean result = false;

            PWSyncClientConfigStore clientConfigStore=new PWSyncClientConfigStore();
            clientConfigStore.LdapUserName = this.LdapUserName;
            clientConfigStore.LdapPassword = this.LdapPassword;
            
            try
            {
                // Reading the account first supplies the list of configurations to delete; if the
                // read throws, nothing is deleted and the exception is rethrown.
                PWSyncActiveDirectory activeDirectory = getPWSyncActiveDirectory(Key);
                activeDirectory.Key = Key;
                String path = activeDirectory.Properties["Key"].ToString();
                // The account is deleted before its client settings, which were read with it.
                result = ADSIHandle.DeleteObject(path, LdapUserName, LdapPassword);

                foreach (PWSyncClientConfig clientConfig in activeDirectory.ClientConfigurations)
                {
                    try
                    {
                        // Each configuration is deleted by its own Key; a failure is skipped so
                        // the remaining ones are still attempted.
                        clientConfigStore.deletePWSyncClientConfig(clientConfig.Key);
                    }
                    catch
                    {
                    }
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
