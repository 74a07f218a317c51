/*
 * Creates, lists, reads, updates and deletes directory service entries that each hold one
 * PWSyncGoogle's parameters, working through ADSISystem and ADSIHandle. Every call passes the
 * LdapUserName and LdapPassword properties, so set them before using any method. Create, list and
 * read work under the ServiceEntryPath container. Update, delete and the existence check address
 * an entry by the path held in its "Key" value. When creation fails, enablePWSyncGoogle calls
 * disablePWSyncGoogle to remove the partly created entry.
 */
namespace PWSyncEntity
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.DirectoryServices;
    using FenleRo.Utils;

    public class PWSyncGoogleStore
    {
        private string ldapUserName;
        private string ldapPassword;
        /// <summary>
        /// Container path given to ADSISystem for creating, listing and reading entries; update and
        /// delete do not use it and go by Key instead.
        /// </summary>
        private string ServiceEntryPath = "ServiceEntry";

        public PWSyncGoogleStore()
        { 
        }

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

        /// <summary>
        /// Creates the entry named by Name with all hash-set values and returns the same object. On
        /// any failure it deletes the entry at Key unless the check found one there, ignores errors
        /// from that delete, and rethrows the first error. If Exists itself throws, isExisting is
        /// still false, so the delete is still attempted.
        /// </summary>
        public PWSyncGoogle enablePWSyncGoogle(PWSyncGoogle oPWSyncGoogle)
        {
            bool isExisting = false;
            try
            {
                // An entry already at Key was not made by this call, so a failed create leaves it.
                isExisting = ADSIHandle.Exists(oPWSyncGoogle.GetHashSet()["Key"] as string, LdapUserName, LdapPassword);

                ADSISystem.CreateServiceEntry(ServiceEntryPath, oPWSyncGoogle.Name, oPWSyncGoogle.GetHashSet(), LdapUserName, LdapPassword);
            }
            catch (Exception ex)
            {
                try
                {
                    if (!isExisting)
                        this.disablePWSyncGoogle(oPWSyncGoogle.GetHashSet()["Key"].ToString());
                }
                catch
                {
                }
                throw ex;
            }
            return oPWSyncGoogle;
        }

        public List<PWSyncGoogle> getPWSyncGoogles()
        {
            // Used only to get the parameter names for the query; each result gets its own new
            // instance below.
            PWSyncGoogle oaSvc = new PWSyncGoogle();
            Hashtable oSvcs;
            List<PWSyncGoogle> PWSyncGoogles = new List<PWSyncGoogle>();

            try
            {
                oSvcs = ADSISystem.GetServiceEntries(
                    this.ServiceEntryPath,
                    oaSvc.getParamNames(),
                    true,
                    this.LdapUserName,
                    this.LdapPassword);

                // A null or empty result gives an empty list rather than an error. The list
                // follows Hashtable enumeration order, which is not sorted.
                if (oSvcs != null &&
                    oSvcs.Count > 0)
                {
                    foreach (string sKey in oSvcs.Keys)
                    {
                        Hashtable htEntry = (Hashtable)oSvcs[sKey];
                        oaSvc = new PWSyncGoogle();
                        foreach (String v in oaSvc.getParamNames())
                        {
                            // Attributes missing from the entry become empty strings, so every
                            // parameter name ends up with a value.
                            oaSvc.GetHashSet()[v] = htEntry[v] == null ? String.Empty : htEntry[v].ToString();
                        }
                        PWSyncGoogles.Add(oaSvc);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return PWSyncGoogles;
        }

        public PWSyncGoogle getPWSyncGoogle(string Name)
        {
            Hashtable tmp;
            string[] mynames;

            PWSyncGoogle oaSvc = new PWSyncGoogle();
            // Name is set first; the loop below then overwrites every parameter in getParamNames,
            // using an empty string where the attribute is missing.
            oaSvc.Name = Name;

            try
            {
                tmp = ADSISystem.GetServiceEntry(
                    this.ServiceEntryPath, 
                    Name,
                    oaSvc.getParamNames(),
                    this.LdapUserName,
                    this.LdapPassword);

                mynames = oaSvc.getParamNames();

                foreach (string name in mynames)
                {
                    oaSvc.GetHashSet()[name] = (tmp[name] == null ? String.Empty : tmp[name].ToString());
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return oaSvc;
        }

        public bool updatePWSyncGoogle(PWSyncGoogle oPWSyncGoogle)
        {
            DirectoryEntry oDE;
            bool response = false;

            try
            {
                string sKey = oPWSyncGoogle.GetHashSet()["Key"].ToString();
                Hashtable htParams = oPWSyncGoogle.GetHashSet();
                // Splitting on ';' gives the one-element array {"SubjectType"}; more names can be
                // added here, separated by semicolons.
                string ngparams = "SubjectType";

                oDE = ADSIHandle.SetObject(
                            sKey,
                            htParams,
                            ngparams.Split(new char[] { ';' }),
                            this.LdapUserName,
                            this.LdapPassword);

                // The DirectoryEntry returned by SetObject is closed here, since this method keeps
                // no reference to it.
                oDE.Close();
                response = true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            // Returns true once SetObject succeeds; failures surface only as exceptions.
            return response;
        }

        public bool disablePWSyncGoogle(string Key)
        {
            PWSyncGoogle gObject;
            bool response = false;

            try
            {
                // A throwaway object turns the Key argument into the path through the Key property
                // and hash set, the same way enablePWSyncGoogle reads its path.
                gObject = new PWSyncGoogle();
                gObject.Key = Key;

                string path = gObject.GetHashSet()["Key"].ToString();
                // The result is DeleteObject's own boolean, passed through unchanged.
                response = ADSIHandle.DeleteObject(
                    path,
                    this.LdapUserName,
                    this.LdapPassword);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return response;
        }
    }
}
