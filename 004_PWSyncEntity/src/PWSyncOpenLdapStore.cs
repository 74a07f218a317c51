using FenleRo.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.DirectoryServices;

namespace PWSyncEntity
{
    /// <summary>
    /// PWSyncOpenLdapStore contains methods that operates with PWSyncOpenLdap entity.
    /// It has methods like enablePWSyncOpenLdap, getPWSyncOpenLdaps, getPWSyncOpenLdap, updatePWSyncOpenLdap, disablePWSyncOpenLdap.
    /// </summary>
    public class PWSyncOpenLdapStore
    {
        private string ldapUserName;
        private string ldapPassword;
        private readonly string applicaitionName = "SharePoint Data Store Connector";
        #region CONSTRUCTOR

        /// <summary>
        /// Initializes a new instance of the PWSyncOpenLdapStore class.
        /// </summary>
        public PWSyncOpenLdapStore()
        {

        }
        #endregion

        #region PROPERTIES

        /// <summary>
        /// Gets or sets Administrator user name.
        /// </summary>
        public string LdapUserName
        {
            get { return this.ldapUserName; }
            set { this.ldapUserName = value; }
        }

        /// <summary>
        /// Gets or sets Administrator user password.
        /// </summary>
        public string LdapPassword
        {
            get { return this.ldapPassword; }
            set { this.ldapPassword = value; }
        }

        #endregion

        #region METHODS

        #region ENABLE_/GET/GET(byKey)/GET(byFilter)/UPDATE_

        /// <summary>
        /// Enables the Connector and creates the entry in Directory Server.
        /// </summary>
        /// <param name="oPWSyncOpenLdap">Synchronization information.</param>
        /// <returns>Returns the Synchronization information.</returns>
        public PWSyncOpenLdap enablePWSyncOpenLdap(PWSyncOpenLdap oPWSyncOpenLdap)
        {
            bool isExisting = false;
            try
            {
                // An entry already at msDS-PhotoLocation was not made by this call.
                isExisting = ADSIHandle.Exists(oPWSyncOpenLdap.Attributes()["msDS-PhotoLocation"] as string, this.LdapUserName, this.LdapPassword);

                // The administrator credentials set through LdapUserName and LdapPassword are
                // passed on every directory call; nothing here checks that they were set first.
                ADSISystem.CreateServiceEntry(this.applicaitionName, oPWSyncOpenLdap.Name,
                    oPWSyncOpenLdap.Attributes(), this.LdapUserName, this.LdapPassword);
            }
            catch (Exception exception)
            {
                // Cleanup after a failed create removes whatever partial entry exists, located by
                // its msDS-PhotoLocation attribute, unless an entry was there before. Any error
                // during cleanup is swallowed so that the original create exception is the one rethrown.
                try
                {
                    if (!isExisting)
                        this.disablePWSyncOpenLdap(oPWSyncOpenLdap.Attributes()["msDS-PhotoLocation"].ToString());
                }
                catch { }

                throw exception;
            }

            return oPWSyncOpenLdap;
        }

        /// <summary>
        /// Gets all the Synchronizations.
        /// </summary>
        /// <returns>Returns all the Synchronizations.</returns>
        public List<PWSyncOpenLdap> getPWSyncOpenLdaps()
        {
            PWSyncOpenLdap oPWSyncOpenLdap;
            Hashtable attributeSet = new Hashtable();

            List<PWSyncOpenLdap> oSyncStore = new List<PWSyncOpenLdap>();

            try
            {
                oPWSyncOpenLdap = new PWSyncOpenLdap();

                // Each value in the returned table is itself a Hashtable of one entry's
                // attributes, keyed by attribute name.
                attributeSet = ADSISystem.GetServiceEntries(this.applicaitionName,
                    oPWSyncOpenLdap.GetAttributesAll(), true, this.LdapUserName, this.LdapPassword);

                // A null or empty result gives an empty list, never null.
                if (attributeSet != null && attributeSet.Count > 0)
                {
                    foreach (string attribKey in attributeSet.Keys)
                    {
                        Hashtable pwSyncEntry = (Hashtable)attributeSet[attribKey];

                        // A fresh object is made for each entry so the listed items do not share
                        // one attribute table.
                        oPWSyncOpenLdap = new PWSyncOpenLdap();
                        foreach (string key in oPWSyncOpenLdap.GetAttributesAll())
                        {
                            // An attribute the entry lacks is stored as an empty string rather
                            // than null, so callers can call ToString without checks.
                            oPWSyncOpenLdap.Attributes()[key] = pwSyncEntry[key] == null ? string.Empty : pwSyncEntry[key].ToString();
                        }

                        oSyncStore.Add(oPWSyncOpenLdap);
                    }
                }
            }
            catch (Exception exception)
            {
                throw exception;
            }

            return oSyncStore;
        }

        /// <summary>
        /// Gets an Entity.
        /// </summary>
        /// <param name="Name">Name of Synchronization</param>
        /// <returns>Returns the Synchronization information.</returns>
        public PWSyncOpenLdap getPWSyncOpenLdap(string Name)
        {
             Hashtable values;
             PWSyncOpenLdap oPWSyncOpenLdap = new PWSyncOpenLdap();
             // Name is set before the lookup, so the returned object carries the requested name
             // even when attributes come back empty.
             oPWSyncOpenLdap.Name = Name;

             try
             {
                 values = ADSISystem.GetServiceEntry(this.applicaitionName, Name,
                     oPWSyncOpenLdap.GetAttributesAll(), this.LdapUserName, this.LdapPassword);

                 string[] keys = oPWSyncOpenLdap.GetAttributesAll();

                 foreach (string key in keys)
                 {
                     // Missing attributes become empty strings, as in getPWSyncOpenLdaps.
                     oPWSyncOpenLdap.Attributes()[key] = values[key] == null ? string.Empty : values[key].ToString();
                 }
             }
             catch (Exception exception)
             {
                 throw exception;
             }

             return oPWSyncOpenLdap;
        }

        /// <summary>
        /// Updates the Synchronization.
        /// </summary>
        /// <param name="oPWSyncOpenLdap">Synchronization information</param>
        /// <returns>Returns 'true', if the Synchronization is written.</returns>
        public bool updatePWSyncOpenLdap(PWSyncOpenLdap oPWSyncOpenLdap)
        {
            DirectoryEntry entry = null;
            bool flag = false;

            try
            {
                // msDS-PhotoLocation holds the entry's path and is used as the target of the
                // write.
                string dsn = oPWSyncOpenLdap.Attributes()["msDS-PhotoLocation"].ToString();

                entry = ADSIHandle.SetObject(dsn, oPWSyncOpenLdap.Attributes(), l.an(-934153422).Split(new char[] { ';' }),
                    this.LdapUserName, this.LdapPassword);
                // Closing the entry releases its directory connection once the write is done.
                entry.Close();
                flag = true;
            }
            catch (Exception exception)
            {
                throw exception;
            }

            // Failures surface only as exceptions.
            return flag;
        }

        /// <summary>
        /// Disables the Synchronization by the key.
        /// </summary>
        /// <param name="Key">Key of Synchronization</param>
        /// <returns>Returns 'true', if Synchronization is deleted.</returns>
        public bool disablePWSyncOpenLdap(string Key)
        {
            PWSyncOpenLdap oPWSyncOpenLdap;
            string dsn;
            bool isDeleted = false;

            try
            {
                oPWSyncOpenLdap = new PWSyncOpenLdap();
                // Key is assigned before msDS-PhotoLocation is read, and that attribute's value is
                // the path that gets deleted.
                oPWSyncOpenLdap.Key = Key;

                dsn = oPWSyncOpenLdap.Attributes()["msDS-PhotoLocation"].ToString();

                // The result comes straight from DeleteObject, so false means the directory call
                // reported no deletion.
                isDeleted = ADSIHandle.DeleteObject(dsn, this.LdapUserName, this.LdapPassword);
            }
            catch (Exception exception)
            {
                throw exception;
            }

            return isDeleted;
        }

        #endregion

        #endregion
    }
}
