/*
 * Stores sync client configurations as directory entries under the PWSync base path, one entry
 * CN=<Name> inside a CN=<ServerID> container, and reads, updates and deletes them through the
 * FenleRo.Utils ADSI helpers. Each PWSyncClientConfig keeps its values in a settings hashtable,
 * and the "Key" entry there locates the directory object for update and delete. LdapUserName and
 * LdapPassword should be set before use, as every directory call except the list search passes
 * them on. getClientConfigCommand does not touch the directory and instead packs one config into a
 * single encrypted string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.DirectoryServices;
using FenleRo.Utils;

namespace PWSyncEntity
{
    public class PWSyncClientConfigStore
    {
        /// <summary>
        /// Both credentials stay null until the properties are set and are passed unchanged to each
        /// helper call.
        /// </summary>
        private string m_LdapUserName = null;
        private string m_LdapPassword = null;
        /// <summary>
        /// Root under which every entry of this store is created and searched.
        /// </summary>
        private string basePath = "PWSync";
        
        public PWSyncClientConfigStore()
        {
        }

        public String LdapUserName
        {
            get { return m_LdapUserName; }
            set { m_LdapUserName = value; }
        }

        public String LdapPassword
        {
            get { return m_LdapPassword; }
            set { m_LdapPassword = value; }
        }


        /// <summary>
        /// Returns the same object it was given. On any failure it rethrows after trying to remove
        /// a half-made entry.
        /// </summary>
        public PWSyncClientConfig createPWSyncClientConfig(PWSyncClientConfig oPWSyncClientConfig)
        {
            bool isExisting = false;
            try
            {
                // An entry already at Key was not made by this call, so a failed create leaves it.
                isExisting = ADSIHandle.Exists(oPWSyncClientConfig.GetSettings()["Key"] as string, LdapUserName, LdapPassword);

                // The entry, CN=<Name> in the server's container, also carries cn=<ServerID>, which the list searches.
                Hashtable oAtts = new Hashtable(oPWSyncClientConfig.GetSettings());
                oAtts["cn"] = oPWSyncClientConfig.ServerID;
                ADSISystem.CreateServiceEntry(basePath, string.Format("CN={0},CN={1}", oPWSyncClientConfig.Name, oPWSyncClientConfig.ServerID), oAtts, LdapUserName, LdapPassword);
            }
            catch (Exception ex)
            {
                // Cleanup runs only when the Key did not exist before this call, and any error it
                // raises is swallowed so the original exception is the one that reaches the
                // caller.
                try { if (!isExisting) deletePWSyncClientConfig(oPWSyncClientConfig.GetSettings()["Key"].ToString()); }
                catch { }
                throw ex;
            
            }
            
            return oPWSyncClientConfig;
        }
        
        /// <summary>
        /// Builds one config per entry found under CN=&lt;ServerID&gt;. It returns an empty list
        /// when the search yields null or nothing.
        /// </summary>
        public List<PWSyncClientConfig> getPWSyncClientConfigs(string ServerID)
        {
            PWSyncClientConfig oPWSyncClientConfig = null;
            
            String searchPath = null;
            Hashtable dic = null;

            List<PWSyncClientConfig> oList = new List<PWSyncClientConfig>();             

            try
            {
                oPWSyncClientConfig = new PWSyncClientConfig();
                searchPath = String.Format("CN={0}", ServerID);
                // This search passes no credentials, unlike the other directory calls here. The
                // first config exists only to supply the attribute names to fetch.
                dic = FenleRo.Utils.ADSISystem.GetServiceEntries(basePath, searchPath, oPWSyncClientConfig.getKeys());

                if (dic != null && dic.Count > 0)
                {
                    foreach (String key in dic.Keys)
                    {
                        Hashtable dic2 = (Hashtable)dic[key];
                        oPWSyncClientConfig = new PWSyncClientConfig();
                        // Keeps the text before the first '-', so "abc-1" gives "abc". When
                        // getKeys includes "Key", the loop below replaces this with the stored
                        // attribute, or with an empty string if that attribute is missing.
                        oPWSyncClientConfig.GetSettings()["Key"] = key.Split('-')[0];
                        
                        foreach (String Name in oPWSyncClientConfig.getKeys())
                        {
                            // Both branches do the same thing: a missing attribute becomes an
                            // empty string, and anything else is stored as its ToString() text.
                            if (Name == "Key")
                            {
                                oPWSyncClientConfig.GetSettings()[Name] = dic2[Name]==null ? string.Empty : dic2[Name].ToString();
                            }
                            else
                            {
                                oPWSyncClientConfig.GetSettings()[Name] = dic2[Name] == null ? string.Empty : dic2[Name].ToString();
                            }

                        }

                        oList.Add(oPWSyncClientConfig);
                    }

                }

                return oList;

            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// Reads the entry CN=&lt;Name&gt;,CN=&lt;ServerID&gt;. A null result from the helper ends
        /// in a NullReferenceException that reaches the caller.
        /// </summary>
        public PWSyncClientConfig getPWSyncClientConfig(string ServerID,string Name)
        {
            
            PWSyncClientConfig oPWSyncClientConfig = new PWSyncClientConfig();
            oPWSyncClientConfig.Name = Name;
            
            try
            {
                Hashtable dic = FenleRo.Utils.ADSISystem.GetServiceEntry(basePath, string.Format("CN={0},CN={1}", Name, ServerID), oPWSyncClientConfig.getKeys(),LdapUserName,LdapPassword); 
                    
                // This is a default only, and the loop overwrites it whenever "Key" is among
                // getKeys.
                oPWSyncClientConfig.GetSettings()["Key"] = Name;

                foreach (String key in oPWSyncClientConfig.getKeys())
                {
                    if (key == "Key")
                    {
                        oPWSyncClientConfig.GetSettings()[key] = dic[key] == null ? string.Empty : dic[key].ToString();
                    }
                    else
                    {
                        oPWSyncClientConfig.GetSettings()[key] = dic[key] == null ? string.Empty : dic[key].ToString();
                    }

                }

                return oPWSyncClientConfig;
                
            }
            catch (Exception ex)
            {
                throw ex;
            }



        }

        /// <summary>
        /// Returns true only if SetObject returns without throwing. Failures propagate instead of
        /// returning false.
        /// </summary>
        public bool updatePWSyncClientConfig(PWSyncClientConfig oPWSyncClientConfig)
        {
            DirectoryEntry obj = null;
            bool bRet = false;
            try
            {
                String path = oPWSyncClientConfig.GetSettings()["Key"].ToString();
                // The Key setting is used as the object path. The split on ';' yields a
                // one-element array holding "telephoneNumber".
                obj = FenleRo.Utils.ADSIHandle.SetObject(path, oPWSyncClientConfig.GetSettings(), "telephoneNumber".Split(new char[]{';'}), LdapUserName, LdapPassword);
                // The entry returned by SetObject is closed at once, since nothing more is read
                // from it.
                obj.Close();
                bRet = true;
            }
            catch (Exception ex)
            {
                throw ex;
            }



            return bRet;
        }

        /// <summary>
        /// The result is whatever DeleteObject reports. Exceptions go to the caller.
        /// </summary>
        public bool deletePWSyncClientConfig(String Key)
        {
            PWSyncClientConfig oPWSyncClientConfig=null;
            String path = null;

            bool bRet = false;
            
            try
            {
                oPWSyncClientConfig = new PWSyncClientConfig();
                // The Key is set through the property and read back from the settings, so the path
                // is whatever that property stores under "Key".
                oPWSyncClientConfig.Key = Key;
                path = oPWSyncClientConfig.GetSettings()["Key"].ToString();
                bRet = FenleRo.Utils.ADSIHandle.DeleteObject(path, LdapUserName, LdapPassword);

            }
            catch (Exception ex)
            {
                throw ex;
            }

            return bRet;
        }

        /// <summary>
        /// Returns an empty string instead of throwing on any failure, for example when the "Timer"
        /// or "idle" setting is null.
        /// </summary>
        public String getClientConfigCommand(PWSyncClientConfig oPWSyncClientConfig)
        {
            StringBuilder sb=null;
            EncryptHandle oEncryptHandle=null;

            String command = String.Empty;
            try
            {
                sb = new StringBuilder();
                // Four random GUIDs of 36 characters each give a 144-character prefix, so the same
                // config encrypts differently on every call.
                sb.Append(Guid.NewGuid().ToString());
                sb.Append(Guid.NewGuid().ToString());
                sb.Append(Guid.NewGuid().ToString());
                sb.Append(Guid.NewGuid().ToString());

                // The same marker goes between every pair of fields, so whatever reads the string
                // depends on this exact field order.
                sb.Append("{9D6DCB47-F89B-424e-A48B-1162ADE33BA0}");
                sb.Append(oPWSyncClientConfig.Name);
                sb.Append("{9D6DCB47-F89B-424e-A48B-1162ADE33BA0}");
                sb.Append(oPWSyncClientConfig.ServerEndPoint);
                sb.Append("{9D6DCB47-F89B-424e-A48B-1162ADE33BA0}");
                sb.Append(oPWSyncClientConfig.ServerID);
                sb.Append("{9D6DCB47-F89B-424e-A48B-1162ADE33BA0}");
                sb.Append(oPWSyncClientConfig.GetSettings()["Timer"].ToString());
                sb.Append("{9D6DCB47-F89B-424e-A48B-1162ADE33BA0}");
                sb.Append(oPWSyncClientConfig.SyncScope);
                sb.Append("{9D6DCB47-F89B-424e-A48B-1162ADE33BA0}");
                sb.Append(oPWSyncClientConfig.SourceKeyAttribute);
                sb.Append("{9D6DCB47-F89B-424e-A48B-1162ADE33BA0}");
                sb.Append(oPWSyncClientConfig.HostedDomain);
                sb.Append("{9D6DCB47-F89B-424e-A48B-1162ADE33BA0}");
                sb.Append(oPWSyncClientConfig.UsersOU);
                sb.Append("{9D6DCB47-F89B-424e-A48B-1162ADE33BA0}");
                sb.Append(oPWSyncClientConfig.MappingAttribute);
                sb.Append("{9D6DCB47-F89B-424e-A48B-1162ADE33BA0}");
                // Boolean flags are written as "Y" or "N".
                sb.Append(oPWSyncClientConfig.CreateUser ? "Y":"N");
                sb.Append("{9D6DCB47-F89B-424e-A48B-1162ADE33BA0}");

                sb.Append(oPWSyncClientConfig.SourceKeyAttribute);
                sb.Append("{9D6DCB47-F89B-424e-A48B-1162ADE33BA0}");
                sb.Append(oPWSyncClientConfig.SubTree ? "Y" : "N");
                sb.Append("{9D6DCB47-F89B-424e-A48B-1162ADE33BA0}");
                sb.Append(oPWSyncClientConfig.Activate ? "Y" : "N");
                sb.Append("{9D6DCB47-F89B-424e-A48B-1162ADE33BA0}");
                sb.Append(oPWSyncClientConfig.GetSettings()["idle"].ToString());
                sb.Append("{9D6DCB47-F89B-424e-A48B-1162ADE33BA0}");
                sb.Append(oPWSyncClientConfig.SiteLicenseKey);

                // DES is chosen by name. The key passed to Encrypt is a fixed literal, so any
                // consumer must use that same key to decrypt.
                oEncryptHandle = new EncryptHandle("DES");

                command = oEncryptHandle.Encrypt(sb.ToString(), "ENCRYPTION_KEY_PLACEHOLDER");
            }
            catch {
                // An encryption or field error both end up as an empty command string.
                command = string.Empty;
            }

            return command;
        }
        
    }
}
