/*
 * Stores PWSyncRDBMS records as directory entries in the pwsyncRDBMS container, and every call
 * uses the LdapUserName and LdapPassword set on the instance. enablePWSyncRDBMS creates an entry.
 * If that fails, it deletes the entry again through disablePWSyncRDBMS, unless an entry already
 * existed at its Key. getPWSyncRDBMSs and getPWSyncRDBMS copy each name in the record's
 * AttributeList out of the returned hashtables and turn missing values into empty strings.
 * updatePWSyncRDBMS writes Properties back to the entry at Key. Every method rethrows directory
 * failures to its caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.DirectoryServices;
using FenleRo.Utils;

namespace PWSyncEntity
{
    public class PWSyncRDBMSStore
    {
        private string ldapUserName;
        private string ldapPassword;

        /// <summary>
        /// Container name passed to ADSISystem for creating and listing entries; update and delete
        /// address the entry by its Key path instead.
        /// </summary>
        private string _containerPath = "pwsyncRDBMS";

        public PWSyncRDBMSStore()
        { }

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

        public PWSyncRDBMS enablePWSyncRDBMS(PWSyncRDBMS oPWSyncRDBMS)
        {
            // Stays false if the existence check itself throws, so a failure there also leads to
            // the cleanup delete below.
            bool isExisting = false;
            try
            {
                // An entry already at Key was not made by this call, so a failed create leaves it.
                isExisting = ADSIHandle.Exists(oPWSyncRDBMS.Properties["Key"] as string, LdapUserName, LdapPassword);

                ADSISystem.CreateServiceEntry(this._containerPath, oPWSyncRDBMS.Name, oPWSyncRDBMS.Properties, LdapUserName, LdapPassword);
            }
            catch (Exception ex)
            {
                try
                {
                    // The delete is best effort: its own failure is swallowed, so the caller
                    // always receives the original creation error.
                    if (!isExisting)
                        disablePWSyncRDBMS(oPWSyncRDBMS.Properties["Key"].ToString());
                }
                catch
                { }
                throw ex;
            }
            return oPWSyncRDBMS;
        }

        public List<PWSyncRDBMS> getPWSyncRDBMSs()
        {
            PWSyncRDBMS oPWSyncRDBMS;
            Hashtable hashPWSyncRDBMSs;
            List<PWSyncRDBMS> PWSyncRDBMSs = new List<PWSyncRDBMS>();
            try
            {
                oPWSyncRDBMS = new PWSyncRDBMS();
                // The fresh instance only supplies the AttributeList that selects which attributes
                // are fetched.
                hashPWSyncRDBMSs = ADSISystem.GetServiceEntries(this._containerPath, oPWSyncRDBMS.AttributeList, true, LdapUserName, LdapPassword);
                // A null or empty result yields an empty list, not an error.
                if (hashPWSyncRDBMSs != null && hashPWSyncRDBMSs.Count > 0)
                {
                    Hashtable hashPWSyncRDBMS;
                    // Each value in the outer hashtable is itself a hashtable of attribute name to
                    // value for one entry; list order follows hashtable key order, which is not
                    // sorted.
                    foreach (string Key in hashPWSyncRDBMSs.Keys)
                    {
                        hashPWSyncRDBMS = (Hashtable)hashPWSyncRDBMSs[Key];
                        oPWSyncRDBMS = new PWSyncRDBMS();

                        foreach (string attr in oPWSyncRDBMS.AttributeList)
                            oPWSyncRDBMS.Properties[attr] = hashPWSyncRDBMS[attr] == null ? string.Empty : hashPWSyncRDBMS[attr].ToString();

                        PWSyncRDBMSs.Add(oPWSyncRDBMS);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return PWSyncRDBMSs;
        }

        public PWSyncRDBMS getPWSyncRDBMS(string Name)
        {
            Hashtable hashPWSyncRDBMS;
            PWSyncRDBMS oPWSyncRDBMS = new PWSyncRDBMS();
            oPWSyncRDBMS.Name = Name;

            try
            {
                hashPWSyncRDBMS = ADSISystem.GetServiceEntry(this._containerPath, Name, oPWSyncRDBMS.AttributeList, LdapUserName, LdapPassword);

                // Attributes absent from the result become empty strings, so every AttributeList
                // name is present in Properties afterwards.
                foreach (string attr in oPWSyncRDBMS.AttributeList)
                    oPWSyncRDBMS.Properties[attr] = hashPWSyncRDBMS[attr] == null ? string.Empty : hashPWSyncRDBMS[attr].ToString();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return oPWSyncRDBMS;
        }

        public bool updatePWSyncRDBMS(PWSyncRDBMS oPWSyncRDBMS)
        {
            DirectoryEntry de;
            bool result = false;
            try
            {
                string path = oPWSyncRDBMS.Properties["Key"].ToString();
                // The Key property doubles as the directory path;
                // PWSyncServerStore.updatePWSyncServerUser passes SetObject the same five-name
                // list.
                de = ADSIHandle.SetObject(path, oPWSyncRDBMS.Properties, "Key;ObjectSid;cn;AllMembers;Members".Split(';'), LdapUserName, LdapPassword);
                de.Close();
                // Only reached when SetObject returns without throwing; failures propagate, so
                // this method never returns false.
                result = true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return result;
        }

        public bool disablePWSyncRDBMS(string Key)
        {
            PWSyncRDBMS oPWSyncRDBMS = new PWSyncRDBMS();
            oPWSyncRDBMS.Key = Key;
            bool result = false;
            try
            {
                // The path is read back from Properties["Key"] after assigning Key, so whatever
                // the record's Key setter stores is what gets deleted.
                string path = oPWSyncRDBMS.Properties["Key"].ToString();
                result = ADSIHandle.DeleteObject(path, this.LdapUserName, this.LdapPassword);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return result;
        }
    }
}
