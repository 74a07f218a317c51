/*
 * Reads and maintains service records held as ipService entries under a per-service container at
 * cn=<ServiceName>,cn=services,cn=configuration of the default naming context. Almost every
 * operation first calls CheckServiceDN to bind to that container, calling ADSIHandle.CreateObject
 * with class "container" if binding fails, and then builds child paths from the container's
 * distinguishedName. The read methods return Hashtables whose keys are the requested attribute
 * names and whose values join multi-valued attributes with commas. Overloads without credentials
 * pass null user and password, and null selects the GetOneObject call that takes no credentials.
 */
using System;
using System.DirectoryServices;
using System.Collections;

namespace FenleRo.Utils
{
    public class ADSISystem
    {

        /// <summary>
        /// Passing null credentials makes the main overload bind with GetOneObject(path) alone,
        /// because only a non-empty user name selects the credentialed call.
        /// </summary>
        public static DirectoryEntry CheckServiceDN(string ServiceName)
        {
            DirectoryEntry deService = new DirectoryEntry();
            try
            {
                deService = CheckServiceDN(ServiceName, null, null);
            }
            catch (Exception ex) {
                throw ex;
            }
            return deService;
        }

        /// <summary>
        /// Returns the service container, creating it when the bind check fails, so callers receive
        /// a container even for a service name never used before. The creation passes null
        /// attributes and the parent path CN=SERVICES,CN=CONFIGURATION,&lt;naming context&gt;.
        /// </summary>
        public static DirectoryEntry CheckServiceDN(string ServiceName, string LdapUserName, string LdapPassword)
        {
            DirectoryEntry deService = new DirectoryEntry();
            String strDN = string.Empty;
            try
            {
                strDN = ADSIHandle.GetDefaultNamingContext(LdapUserName, LdapPassword);

                String sLdapPath = String.Format("LDAP://cn={0},cn=services,cn=configuration,{1}", ServiceName, strDN);
                if (!(String.IsNullOrEmpty(LdapUserName)))
                {
                    deService = ADSIHandle.GetOneObject(sLdapPath, LdapUserName, LdapPassword);
                }
                else {
                    deService = ADSIHandle.GetOneObject(sLdapPath);
                }
                // DirectoryEntry binds lazily, so reading Properties is what forces the bind and
                // makes a missing object throw here rather than later. Any exception in this
                // block, not only "no such object", leads to the creation attempt.
                try
                {
                    //Perform an arbitrary operation to see if the path exists
                    int iOK = deService.Properties.Count;
                }
                catch
                {
                    deService = ADSIHandle.CreateObject("container", ServiceName, null, "CN=SERVICES,CN=CONFIGURATION," + strDN, LdapUserName, LdapPassword);
                }

            }
            catch (Exception ex) {
                throw ex;
            }

            return deService;
        }

        /// <summary>
        /// Only formats the path string and never binds, so the returned path may name a container
        /// that does not exist. It always uses the default context with no credentials.
        /// </summary>
        public static String GetServiceDN(string ServiceName) {
            String DN = String.Empty;
            String sDefaultNamingContext = String.Empty;

            try
            {
                sDefaultNamingContext = ADSIHandle.GetDefaultNamingContext(null, null);

                DN = string.Format("LDAP://cn={0},cn=services,cn=configuration,{1}", ServiceName, sDefaultNamingContext);
            }
            catch (Exception ex) {
                throw ex;
            }
            return DN;
        }

        /// <summary>
        /// Builds the container path itself instead of calling CheckServiceDN, so deleting a
        /// missing service does not create it first. The result is whatever DeleteObject reports.
        /// </summary>
        public static bool DeleteServiceDN(string ServiceName)
        {
            bool isDeleted=false;
            String strDN = string.Empty;
            
            try
            {
                strDN = ADSIHandle.GetDefaultNamingContext(null, null);

                String sLdapPath = String.Format("LDAP://cn={0},cn=services,cn=configuration,{1}", ServiceName, strDN);
                isDeleted = ADSIHandle.DeleteObject(sLdapPath);
            }
            catch (Exception ex) {
                throw ex;
            }
            return isDeleted;
        }

        /// <summary>
        /// Uses default credentials. With isCaseMatch false, keys are lower-cased, so "Web" and
        /// "web" collide.
        /// </summary>
        public static Hashtable GetServiceEntries(string ServiceName, String[] oAtts, bool isCaseMatch)
        {
            Hashtable oRtns = new Hashtable();
            try
            {
                oRtns = GetServiceEntries(ServiceName, oAtts, isCaseMatch, null, null);
            }
            catch (Exception ex) {
                throw ex;
            }
            return oRtns;
        }

        /// <summary>
        /// Searches the service container (created if missing, which then yields an empty result)
        /// for ipService objects. Each hit is reopened through GetOneObject with the same
        /// credentials before its properties are read, and the outer table is keyed by
        /// ipServiceName.
        /// </summary>
        public static Hashtable GetServiceEntries(string ServiceName, String[] oAtts, bool isCaseMatch, string LdapUserName, string LdapPassword)
        {
            Hashtable oRtns = new Hashtable();
            DirectoryEntry deService = null;
            DirectorySearcher dsSearch = null;
            try
            {
                deService = CheckServiceDN(ServiceName, LdapUserName, LdapPassword);

                dsSearch = new DirectorySearcher();
                dsSearch.SearchRoot = deService;
                dsSearch.SearchRoot.AuthenticationType = AuthenticationTypes.Secure;
                dsSearch.Filter = "(objectClass=ipService)";
                SearchResultCollection src = dsSearch.FindAll();

                foreach (SearchResult sr in src)
                {
                    Hashtable oRtn = new Hashtable();

                    DirectoryEntry de = ADSIHandle.GetOneObject(sr.Path, LdapUserName, LdapPassword);

                    // Each requested attribute gets a key even when absent: an empty
                    // PropertyValueCollection leaves sRtn as "". Because Hashtable.Add is used,
                    // naming the same attribute twice in oAtts throws ArgumentException.
                    foreach (String sAtt in oAtts)
                    {
                        String sRtn = String.Empty;

                        PropertyValueCollection oPs = de.Properties[sAtt];

                        // Values are comma-joined. For values a, b, c: "" -> "a" -> "a," then
                        // "a,b" -> "a,b," then "a,b,c". A comma is added only when sRtn is already
                        // non-empty, so a value whose ToString is "" adds no separator.
                        foreach (Object oV in oPs)
                        {
                            if (!(String.IsNullOrEmpty(sRtn)))
                            {
                                sRtn = String.Format("{0},", sRtn);
                            }

                            sRtn = String.Format("{0}{1}", sRtn, oV.ToString());
                        }
                        oRtn.Add(sAtt, sRtn);
                    }

                    String keyStr = de.Properties["ipServiceName"].Value.ToString();
                    // Only the key is lower-cased. For "WebApp" the key is "webapp", while the
                    // inner table still stores "WebApp".
                    if (!isCaseMatch)
                    {
                        keyStr = keyStr.ToLower();
                    }

                    // The inner table always ends up with ipServiceName, holding the single Value
                    // even if the caller did not request it. When it was requested, the
                    // comma-joined form is replaced by that Value.
                    if (oRtn["ipServiceName"] == null)
                    {
                        oRtn.Add("ipServiceName", de.Properties["ipServiceName"].Value.ToString());
                    }
                    else {
                        oRtn["ipServiceName"] = de.Properties["ipServiceName"].Value.ToString();
                    }

                    // Add throws ArgumentException on a duplicate key. That can happen when two
                    // entries differ only in case and isCaseMatch is false, and it ends the whole
                    // call.
                    oRtns.Add(keyStr, oRtn);

                    de.Close();
                    de.Dispose();
                }
            }
            catch (Exception ex) {
                throw ex;
            }
            finally {
                // Per-result entries are closed inside the loop, so only the container and the
                // searcher remain to release here, whether the search succeeded or threw.
                if (deService != null)
                {
                    deService.Close();
                    deService.Dispose();
                }
                if (dsSearch != null)
                {
                    dsSearch.Dispose();
                }
            }
            return oRtns;
        }


        /// <summary>
        /// Defaults to case-sensitive keys and no credentials.
        /// </summary>
        public static Hashtable GetServiceEntries(string ServiceName, String[] oAtts)
        {
            Hashtable oRtns = new Hashtable();
            try
            {
                oRtns = GetServiceEntries(ServiceName, oAtts, true);
            }
            catch (Exception ex) {
                throw ex;
            }
            return oRtns;
        }

        /// <summary>
        /// The caller's Filter text is wrapped with no escaping. For example, "cn=web*" becomes
        /// "(&amp;(objectClass=ipService)(cn=web*))", so it must be a valid bare LDAP condition
        /// without outer parentheses. Keys are always case-sensitive and binding uses default
        /// credentials.
        /// </summary>
        public static Hashtable GetServiceEntries(string ServiceName,string Filter, String[] oAtts)
        {
            Hashtable oRtns = new Hashtable();
            DirectoryEntry deService = null;
            DirectorySearcher dsSearch = null;
            try
            {
                deService = CheckServiceDN(ServiceName);

                dsSearch = new DirectorySearcher();
                dsSearch.SearchRoot = deService;
                dsSearch.SearchRoot.AuthenticationType = AuthenticationTypes.Secure;
                dsSearch.Filter = String.Format("(&(objectClass=ipService)({0}))", Filter);
                SearchResultCollection src = dsSearch.FindAll();

                foreach (SearchResult sr in src)
                {
                    Hashtable oRtn = new Hashtable();

                    DirectoryEntry de = ADSIHandle.GetOneObject(sr.Path);

                    foreach (String sAtt in oAtts)
                    {
                        String sRtn = String.Empty;

                        PropertyValueCollection oPs = de.Properties[sAtt];

                        foreach (Object oV in oPs)
                        {
                            if (!(String.IsNullOrEmpty(sRtn)))
                            {
                                sRtn = String.Format("{0},", sRtn);
                            }

                            sRtn = String.Format("{0}{1}", sRtn, oV.ToString());
                        }
                        oRtn.Add(sAtt, sRtn);
                    }

                    // As in the case-aware overload, this overwrites the joined value if the
                    // caller also requested "ipServiceName".
                    oRtn["ipServiceName"] = de.Properties["ipServiceName"].Value.ToString();

                    oRtns.Add(de.Properties["ipServiceName"].Value.ToString(), oRtn);

                    de.Close();
                    de.Dispose();
                }
            }
            catch (Exception ex) {
                throw ex;
            }
            finally {
                if (deService != null)
                {
                    deService.Close();
                    deService.Dispose();
                }
                if (dsSearch != null)
                {
                    dsSearch.Dispose();
                }
            }
            return oRtns;
        }

        /// <summary>
        /// Returns only the requested attributes of one entry, with no ipServiceName added. The
        /// entry path is built from the container's distinguishedName read back from the directory,
        /// so a missing container is created before the lookup.
        /// </summary>
        public static Hashtable GetServiceEntry(string ServiceName, String ServiceEntryName, String[] oAtts,
            string LdapUserName, string LdapPassword) {
            Hashtable oRtns = new Hashtable();
            DirectoryEntry deService = null;
            try
            {
                deService = CheckServiceDN(ServiceName, LdapUserName, LdapPassword);
                if (!(string.IsNullOrEmpty(LdapUserName))) {
                    // deService is reassigned from the container to the entry, and the finally
                    // block closes only the entry.
                    deService = ADSIHandle.GetOneObject(String.Format("LDAP://cn={0},{1}", ServiceEntryName, deService.Properties["distinguishedName"].Value.ToString()),LdapUserName, LdapPassword);
                }
                else
                {
                    deService = ADSIHandle.GetOneObject(String.Format("LDAP://cn={0},{1}", ServiceEntryName, deService.Properties["distinguishedName"].Value.ToString()));
                }

                foreach (String sAtt in oAtts)
                {
                    String sRtn = String.Empty;

                    PropertyValueCollection oPs = deService.Properties[sAtt];

                    foreach (Object oV in oPs)
                    {
                        if (!(String.IsNullOrEmpty(sRtn)))
                        {
                            sRtn = String.Format("{0},", sRtn);
                        }

                        sRtn = String.Format("{0}{1}", sRtn, oV.ToString());
                    }
                    // Keys match oAtts exactly, so a duplicate attribute name makes Add throw.
                    oRtns.Add(sAtt, sRtn);
                }
            }
            catch (Exception ex) {
                throw ex;
            }
            finally {
                if (deService != null)
                {
                    deService.Close();
                    deService.Dispose();
                }
            }

            return oRtns;
        }

        /// <summary>
        /// Passes null credentials, so both binds use GetOneObject without a user name.
        /// </summary>
        public static Hashtable GetServiceEntry(string ServiceName, String ServiceEntryName, String[] oAtts)
        {
            Hashtable oRtns = new Hashtable();
            try
            {
                oRtns = GetServiceEntry(ServiceName, ServiceEntryName, oAtts, null, null);
            }
            catch (Exception ex) {
                throw ex;
            }
            return oRtns;
        }

        public static Hashtable GetServiceEntry(String DN, String[] oAtts)
        {
            Hashtable oRtns = new Hashtable();
            DirectoryEntry deService = null;
            try
            {
                deService = ADSIHandle.GetOneObject(String.Format("LDAP://{0}",DN));


                foreach (String sAtt in oAtts)
                {
                    String sRtn = String.Empty;

                    PropertyValueCollection oPs = deService.Properties[sAtt];

                    foreach (Object oV in oPs)
                    {
                        if (!(String.IsNullOrEmpty(sRtn)))
                        {
                            sRtn = String.Format("{0},", sRtn);
                        }

                        sRtn = String.Format("{0}{1}", sRtn, oV.ToString());
                    }
                    oRtns.Add(sAtt, sRtn);
                }
            }
            catch (Exception ex) {
                throw ex;
            }
            finally {
                if (deService != null)
                {
                    deService.Close();
                    deService.Dispose();
                }
            }

            return oRtns;
        }

        /// <summary>
        /// Passes null credentials to the full overload and returns its entry unchanged.
        /// </summary>
        public static DirectoryEntry CreateServiceEntry(string ServiceName, String ServiceEntryName, Hashtable oAtts) {
            DirectoryEntry deSE = new DirectoryEntry();
            try
            {
                deSE = CreateServiceEntry(ServiceName, ServiceEntryName, oAtts, null, null);
            }
            catch (Exception ex) {
                throw ex;
            }
            return deSE;
        }

        /// <summary>
        /// The created entry is returned open, so the caller owns it and must close and dispose it.
        /// oAtts is the caller's own Hashtable and can gain an ipServiceName key here.
        /// </summary>
        public static DirectoryEntry CreateServiceEntry(string ServiceName, String ServiceEntryName, Hashtable oAtts, string LdapUserName, string LdapPassword)
        {
            DirectoryEntry deService;
            DirectoryEntry deSE = new DirectoryEntry();
            try
            {
                deService = CheckServiceDN(ServiceName, LdapUserName, LdapPassword);
                // GetServiceEntries lists an entry by its ipServiceName: one not given is the entry's name.
                if (oAtts["ipServiceName"] == null) oAtts["ipServiceName"] = ServiceEntryName;

                // The parent is the container's distinguishedName, so the new entry becomes
                // cn=<ServiceEntryName> directly under the service container.
                deSE = ADSIHandle.CreateObject("ipService", ServiceEntryName, oAtts, deService.Properties["distinguishedName"].Value.ToString(),LdapUserName,LdapPassword);
                deService.Close();
            }
            catch (Exception ex) {
                throw ex;
            }
            return deSE;
        }

        /// <summary>
        /// The entry name comes first here, unlike the other methods. CheckServiceDN runs with
        /// default credentials, so deleting from a missing service creates the empty container
        /// before the delete is tried.
        /// </summary>
        public static bool DeleteServiceEntry(String ServiceEntryName, string ServiceName)
        {
            string DN;
            bool isDelSE = false;
            try
            {
                String sServiceDN = CheckServiceDN(ServiceName).Properties["distinguishedName"].Value.ToString();

                DN = String.Format("LDAP://cn={0},{1}", ServiceEntryName, sServiceDN);

                isDelSE = ADSIHandle.DeleteObject(DN);
            }
            catch (Exception ex) {
                throw ex;
            }
            return isDelSE;
        }

        /// <summary>
        /// Accepts either a bare name or an RDN. The returned entry comes from SetObject and is
        /// left open for the caller.
        /// </summary>
        public static DirectoryEntry UpdateServiceEntry(string ServiceName, String ServiceEntryName, Hashtable oAtts) {
            DirectoryEntry deService;
            DirectoryEntry deSE = new DirectoryEntry();
            try
            {
                deService = CheckServiceDN(ServiceName);
                String sSEPath = string.Empty;
                
                if (ServiceEntryName.ToLower().IndexOf("cn=") == 0)
                {
                    sSEPath = String.Format("LDAP://{0},{1}", ServiceEntryName, deService.Properties["distinguishedName"].Value.ToString());
                }
                else
                {
                    sSEPath = String.Format("LDAP://cn={0},{1}", ServiceEntryName, deService.Properties["distinguishedName"].Value.ToString());
                }
                // The container is released before SetObject, since only its distinguishedName was
                // needed to build the path.
                deService.Close();
                deService.Dispose();

                deSE = ADSIHandle.SetObject(sSEPath, oAtts);
            }
            catch (Exception ex) {
                throw ex;
            }
            return deSE;
        }

        public static bool UpdateServiceEntry(string DN, Hashtable oAtts)
        {
            bool isUpdated = false;
            DirectoryEntry deDN = null;
            try
            {
                deDN = ADSIHandle.SetObject(DN, oAtts);
                isUpdated = true;
            }
            catch (Exception ex) {
                throw ex;
            }
            finally {
                // This overload returns a bool rather than the entry, so it closes and disposes
                // the entry itself.
                if (deDN != null)
                {
                    deDN.Close();
                    deDN.Dispose();
                }
            }
            return isUpdated;
        }
    }
}
