/*
 * Answers client queries for target groups, sync permissions, data-type lists, per-client
 * configuration and several attribute lists. Most methods first decrypt AuthID and accept only a
 * "DOMAIN\name" or "name@domain" form. Where checkADUserProperty is called, a false result ends
 * the method with an empty string. The answers come from instance fields (protectedAccounts,
 * operationModes, the attribute arrays, targetName, targetOU, pwdLastSet, userFilter), from a
 * Google settings store, from registry multi-string values, or from service entries. Errors are
 * written to the event log and usually leave an empty result, except in getClientConfig, which
 * returns a formatted message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceProcess;
using System.Text;
using System.Xml;
using FenleRo.Utils;
using System.DirectoryServices;
using System.Configuration.Install;
using System.ComponentModel.Design;
using System.Net.Mail;
using System.Security.Permissions;
using PWSyncEntity;
using System.Security.Principal;

namespace PWSyncFacadeWindowsService
{
    public partial class PWSyncFacade : IPWSyncContactCallback, IPWSyncMonitoringContactCallback, IPWSyncFacade
    {
        /// <summary>
        /// Follows the flow of GetTargetUsers, but with the filter, attribute list and output
        /// format taken from fixed values. The result is a list of entries that each end with the
        /// test-mode flag, and protected accounts are left out.
        /// </summary>
        public string GetTargetGroups(string UserName, string strSourceKeyAttribute, string strDomain, string AuthID)
        {
            string userDomain = "", userName = "";
            string[] authData = null;
            bool userFlag = false;
            string targetGroups = string.Empty;
            try
            {
                LogHandler.WriteToEventLog(a.ae(-1523047859), string.Empty);
                AuthID = encryptHandle.Decrypt(AuthID, a.ae(-1523046705));
                strDomain = !string.IsNullOrEmpty(strDomain) ? encryptHandle.Decrypt(strDomain, a.ae(-1523052822)) : strDomain;
                userDomain = string.Empty;
                userName = string.Empty;
                authData = AuthID.Split('\\');
                userFlag = false;
                if (AuthID.IndexOf('\\') > -1)
                {
                    userName = authData[1];
                    userDomain = a.ae(-1523054911);
                    userFlag = true;
                }
                if (AuthID.IndexOf('@') > -1)
                {
                    userName = AuthID;
                    userDomain = a.ae(-1523046725);
                    userFlag = true;
                }
                if (userFlag)
                {
                    // The arguments are passed in the same order as in GetMappedUser: the property
                    // selector chosen from the AuthID form first, then the name taken from AuthID.
                    bool doUserExists = this.checkADUserProperty(userDomain, userName);
                    if (!doUserExists)
                    {
                        new Exception(a.ae(-1523046829));
                        return string.Empty;
                    }
                    if (string.IsNullOrEmpty(this.targetOU) && PWSyncFacade.testMode)
                    {
                        return string.Empty;
                    }
                }
                else
                {
                    new Exception(a.ae(-1523046785));
                    return string.Empty;
                }
                Hashtable deObjInput;
                string strFilter = a.ae(-1523047817);
                LogHandler.WriteToEventLog(string.Format(a.ae(-1523046404), UserName, strFilter), string.Empty);
                StringBuilder sbSyncDisplay = new StringBuilder();
                // userDomain is reset to the backslash-form value, so the query gets the same
                // selector even when AuthID used the '@' form.
                userDomain = a.ae(-1523054911);
                deObjInput = ADSIHandle.GetObjectProperties(strFilter, a.ae(-1523047900).Split(new char[1]
				{
					';'
				}), userDomain, string.Empty, string.Empty, this.targetOU, this.pwdLastSet);

                // This explicit enumerator loop with a disposing finally behaves like a foreach
                // over the keys.
                IEnumerator enumerator1 = deObjInput.Keys.GetEnumerator();
                try
                {
                    // check1 is created only once, but it captures dbObjInput, which each pass
                    // reassigns. Every protected-account test therefore compares against the
                    // current key, not the first one.
                    Func<string, bool> check1 = null;
                    string dbObjInput = null;
                    while (enumerator1.MoveNext())
                    {
                        dbObjInput = (string)enumerator1.Current;
                        if (check1 == null)
                            check1 = new Func<string, bool>(s => s == dbObjInput);

                        if (this.protectedAccounts.Where(check1).ToArray().Length == 0)
                        {
                            // The separator is added only between entries, so the result never
                            // starts or ends with it.
                            if (sbSyncDisplay.Length > 0)
                                sbSyncDisplay.Append(a.ae(-1523050195));
                            sbSyncDisplay.AppendFormat(a.ae(-1523047807), ((Hashtable)deObjInput[dbObjInput])[a.ae(-1523053439)].ToString(), ((Hashtable)deObjInput[dbObjInput])[a.ae(-1523053383)].ToString(), PWSyncFacade.testMode ? 1 : 0);
                        }
                    }
                }
                finally
                {
                    IDisposable idisposable = enumerator1 as IDisposable;
                    if (idisposable != null)
                        idisposable.Dispose();
                }

                targetGroups = sbSyncDisplay.ToString();
                sbSyncDisplay.Remove(0, sbSyncDisplay.Length);
                LogHandler.WriteToEventLog(string.Format(a.ae(-1523047470), deObjInput.Count.ToString(), strFilter), string.Empty);
            }
            catch (Exception ex)
            {
                LogHandler.WriteToEventLog(string.Format(a.ae(-1523047548), AuthID, ex.Message), a.ae(-1523054608));
            }
            return targetGroups;
        }
        /// <summary>
        /// Builds the permission text from the target-type node of strDomain. Two type values read
        /// the Google settings stored for targetName, and all other values, including XML that
        /// fails to parse, read operationModes entries 6, 7 and 8. Unlike GetTargetGroups,
        /// strDomain is not decrypted here.
        /// </summary>
        public string getSyncPermission(string ID, string strSourceKeyAttribute, string strDomain, string AuthID)
        {
            string userDomain = "", userName = "";
            string[] authData = null;
            bool userFlag = false;

            string detailsToSync = string.Empty;
            try
            {
                LogHandler.WriteToEventLog(a.ae(-1523047598), string.Empty);
                AuthID = encryptHandle.Decrypt(AuthID, a.ae(-1523046705));
                LogHandler.WriteToEventLog(string.Format(a.ae(-1523047554), AuthID), string.Empty);

                userDomain = string.Empty;
                userName = string.Empty;

                authData = AuthID.Split('\\');

                userFlag = false;
                if (AuthID.IndexOf('\\') > -1)
                {
                    userName = authData[1];
                    userDomain = a.ae(-1523054911);
                    userFlag = true;
                }
                if (AuthID.IndexOf('@') > -1)
                {
                    userName = AuthID;
                    userDomain = a.ae(-1523046725);
                    userFlag = true;
                }
                if (userFlag)
                {
                    bool doUserExists = this.checkADUserProperty(userDomain, userName);
                    if (!doUserExists)
                    {
                        new Exception(a.ae(-1523046829));
                        return string.Empty;
                    }
                    string wssyncDomainXml = string.Empty;

                    try
                    {
                        XmlDocument doCheckSyncPermission = new XmlDocument();
                        // Without a resolver, external DTDs and entities referenced by the
                        // supplied XML are not fetched while parsing.
                        doCheckSyncPermission.XmlResolver = null;
                        doCheckSyncPermission.LoadXml(strDomain);
                        wssyncDomainXml = doCheckSyncPermission.SelectSingleNode(a.ae(-1523054562)).InnerText;
                    }
                    catch
                    { }

                    // If parsing fails, the exception is swallowed, wssyncDomainXml stays empty,
                    // and control falls through to the operationModes branch.
                    if (wssyncDomainXml == a.ae(-1523047646))
                    {
                        try
                        {
                            PWSyncGoogle googleConfig = new PWSyncGoogle();
                            PWSyncGoogleStore googleStore = new PWSyncGoogleStore();
                            // The store result replaces the freshly built instance. Each enabled
                            // flag wraps the text built so far in another format string, in
                            // create, delete, update order, so later permissions enclose earlier
                            // ones.
                            googleConfig = googleStore.getPWSyncGoogle(this.targetName);
                            if (googleConfig.UserCreate)
                                detailsToSync = a.ae(-1523047620);
                            if (googleConfig.UserDelete)
                                detailsToSync = string.Format(a.ae(-1523048253), detailsToSync);
                            if (googleConfig.UserUpdate)
                                detailsToSync = string.Format(a.ae(-1523048238), detailsToSync);
                        }
                        catch
                        { }

                    }
                    else if (wssyncDomainXml == a.ae(-1523048211))
                    {
                        try
                        {
                            PWSyncGoogle googleConfig = new PWSyncGoogle();
                            PWSyncGoogleStore googleStore = new PWSyncGoogleStore();
                            googleConfig = googleStore.getPWSyncGoogle(this.targetName);
                            if (googleConfig.UserCreate)
                                detailsToSync = a.ae(-1523047620);
                            if (googleConfig.UserDelete)
                                detailsToSync = string.Format(a.ae(-1523048253), detailsToSync);
                            if (googleConfig.UserUpdate)
                                detailsToSync = string.Format(a.ae(-1523048238), detailsToSync);
                        }
                        catch
                        { }
                    }
                    else
                    {
                        // operationModes needs at least nine entries. With fewer, the indexer
                        // throws, the exception is logged, and the method returns whatever text
                        // was built before the failing index.
                        if (operationModes[6] == a.ae(-1523055586))
                            detailsToSync = a.ae(-1523047620);
                        if (operationModes[7] == a.ae(-1523055586))
                            detailsToSync = string.Format(a.ae(-1523048253), detailsToSync);
                        if (operationModes[8] == a.ae(-1523055586))
                            detailsToSync = string.Format(a.ae(-1523048238), detailsToSync);
                    }

                }
                else
                {
                    new Exception(a.ae(-1523046785));
                    return string.Empty;
                }
            }
            catch (Exception ex)
            {
                LogHandler.WriteToEventLog(string.Format(a.ae(-1523048196), AuthID, ex.Message), a.ae(-1523054608));
            }
            return detailsToSync;
        }
        /// <summary>
        /// Checks only that AuthID contains '\' or '@' and never calls checkADUserProperty. It then
        /// reads four registry multi-string values, joins each with the common separator, and
        /// places them into one format string. A null array makes Join throw, and the method
        /// returns an empty string.
        /// </summary>
        public string getDataTypeAttributes(string strDomain, string AuthID)
        {
            string[] authData = null;
            
            string dataTypeList = string.Empty;
            try
            {
                AuthID = encryptHandle.Decrypt(AuthID, a.ae(-1523046705));
                
                authData = AuthID.Split('\\');

                bool detailsParsed = false;
                if (AuthID.IndexOf('\\') > -1)
                {
                    detailsParsed = true;
                }
                if (AuthID.IndexOf('@') > -1)
                {
                    detailsParsed = true;
                }
                if (detailsParsed)
                {
                    string[] userAttribute = regHandle.ReadMultiSz(a.ae(-1523048355));
                    string[] attributeToSynch = regHandle.ReadMultiSz(a.ae(-1523048331));
                    string[] SynchUserByAttribute = regHandle.ReadMultiSz(a.ae(-1523048434));
                    string[] userList = regHandle.ReadMultiSz(a.ae(-1523048422));
                    dataTypeList = string.Format(a.ae(-1523048386), string.Join(a.ae(-1523050195), userAttribute), string.Join(a.ae(-1523050195), attributeToSynch), string.Join(a.ae(-1523050195), SynchUserByAttribute), string.Join(a.ae(-1523050195), userList));
                }
                else
                {
                    new Exception(a.ae(-1523046785));
                    return string.Empty;
                }
            }
            catch (Exception ex)
            {
                LogHandler.WriteToEventLog(string.Format(a.ae(-1523048113), AuthID, ex.Message), a.ae(-1523054608));
            }
            return dataTypeList;
        }
        /// <summary>
        /// Returns an empty string for every input, without decrypting anything or checking AuthID.
        /// </summary>
        public string getClientPermittedAttributes(string ID, string strSourceKeyAttribute, string strDomain, string AuthID)
        {
           string PermittedAttributes = string.Empty;
            return PermittedAttributes;
        }
        /// <summary>
        /// Looks up the service entry keyed by ID and AuthID and builds a payload of random GUIDs
        /// followed by its fields, each preceded by the same delimiter. The whole payload is
        /// encrypted with a fixed key. No checkADUserProperty call is made. On error, it returns a
        /// formatted message instead of an empty string.
        /// </summary>
        public string getClientConfig(string ID, string strSourceKeyAttribute, string strDomain, string AuthID)
        {
            string userDomain = "", userName = "";
            string[] authData = null;
            
            string UserConfig = string.Empty;
            try
            {
                LogHandler.WriteToEventLog(a.ae(-1523048142), string.Empty);
                AuthID = encryptHandle.Decrypt(AuthID, a.ae(-1523046705));
                LogHandler.WriteToEventLog(string.Format(a.ae(-1523044644), AuthID, ID), string.Empty);
                userName = string.Empty;
                userDomain = string.Empty;
                authData = AuthID.Split('\\');
                string authBase = a.ae(-1523044713);
                if (AuthID.IndexOf('\\') > -1)
                {
                    userName = authData[1];
                    userDomain = a.ae(-1523054911);
                    LogHandler.WriteToEventLog(string.Format(a.ae(-1523044676), AuthID), string.Empty);
                    // userFilter is the instance field that getOpenLdapMappedUser last built. This
                    // query therefore depends on the order of earlier calls and uses that filter,
                    // or the field's initial value if no OpenLDAP lookup has run.
                    string fetchUserPropertiesFilter = this.userFilter;
                    
                    ADSIHandle.GetObjectProperties(fetchUserPropertiesFilter, a.ae(-1523044758).Split(new char[1]
					{
						';'
					}), userDomain, string.Empty, string.Empty, string.Empty, string.Empty);
                }

                // Both ID and AuthID are escaped before they go into the filter, so neither can
                // add filter clauses.
                string authFilter = string.Format(a.ae(-1523044839), EscapeLdapFilterValue(ID), EscapeLdapFilterValue(AuthID));
                string authAttributes = a.ae(-1523044824);
                LogHandler.WriteToEventLog(string.Format(a.ae(-1523044525), AuthID, ID), string.Empty);
                Hashtable configInput = ADSISystem.GetServiceEntries(authBase, authFilter, authAttributes.Split(new char[1]
				{
					';'
				}));
                LogHandler.WriteToEventLog(string.Format(a.ae(-1523044585), AuthID, ID), string.Empty);
                // A null or empty result leaves UserConfig empty, and the method returns "".
                if ((configInput != null && configInput.Count > 0))
                {
                    LogHandler.WriteToEventLog(string.Format(a.ae(-1523045174), configInput.Count.ToString(), AuthID, ID), string.Empty);
                    Hashtable configOutput = new Hashtable();
                    // The entry is picked by a key built from ID and AuthID. If the key is absent
                    // or any attribute is missing, a null is dereferenced, and the catch returns
                    // the error message.
                    configOutput = (Hashtable)configInput[string.Format(a.ae(-1523045239), ID, AuthID)];
                    LogHandler.WriteToEventLog(string.Format(a.ae(-1523045217), string.Format(a.ae(-1523045239), ID, AuthID)), string.Empty);
                    string authValue = configOutput[a.ae(-1523053383)].ToString();
                    // Only the text before the first '-' is kept. For example, "ABC-123" gives
                    // "ABC", and a value without '-' is kept whole.
                    string wssIndividualAuthValue = authValue.Split(new char[1]
					{
						'-'
					})[0];
                    string wssIndividualFirstName = configOutput[a.ae(-1523045200)].ToString();
                    string wssIndividualLastName = configOutput[a.ae(-1523045310)].ToString();
                    string wssIndividualEmailID = configOutput[a.ae(-1523045284)].ToString();
                    string wssIndividualMsisdnNumber = configOutput[a.ae(-1523045272)].ToString();
                    string wssIndividualHomeDirectory = configOutput[a.ae(-1523053415)].ToString();
                    string wssIndividualDepartment = configOutput[a.ae(-1523045365)].ToString();
                    string wssIndividualDivision = configOutput[a.ae(-1523045357)].ToString();
                    string wssIndividualOrganisation = configOutput[a.ae(-1523045331)].ToString();
                    string wssIndividualLocation = configOutput[a.ae(-1523053457)].ToString();
                    string wssIndividualOU = configOutput[a.ae(-1523053213)].ToString();
                    string wssIndividualAttribute12 = configOutput[a.ae(-1523053161)].ToString();
                    string wssIndividualAttribute13 = configOutput[a.ae(-1523045328)].ToString();
                    string wssIndividualAttribute14 = configOutput[a.ae(-1523044922)].ToString();
                    StringBuilder sbData = new StringBuilder();
                    // Four GUID strings of 36 characters each form a 144-character prefix that
                    // differs on every call. Identical configurations therefore never produce the
                    // same encrypted output.
                    sbData.Append(Guid.NewGuid().ToString());
                    sbData.Append(Guid.NewGuid().ToString());
                    sbData.Append(Guid.NewGuid().ToString());
                    sbData.Append(Guid.NewGuid().ToString());

                    sbData.Append(a.ae(-1523044911));
                    sbData.Append(wssIndividualAuthValue);
                    sbData.Append(a.ae(-1523044911));
                    sbData.Append(wssIndividualFirstName);
                    sbData.Append(a.ae(-1523044911));
                    sbData.Append(wssIndividualLastName);
                    sbData.Append(a.ae(-1523044911));
                    sbData.Append(wssIndividualEmailID);
                    sbData.Append(a.ae(-1523044911));
                    sbData.Append(wssIndividualMsisdnNumber);
                    sbData.Append(a.ae(-1523044911));
                    sbData.Append(wssIndividualHomeDirectory);
                    sbData.Append(a.ae(-1523044911));
                    sbData.Append(wssIndividualDepartment);
                    sbData.Append(a.ae(-1523044911));
                    sbData.Append(wssIndividualDivision);
                    sbData.Append(a.ae(-1523044911));
                    sbData.Append(wssIndividualOrganisation);
                    sbData.Append(a.ae(-1523044911));
                    sbData.Append(wssIndividualLocation);
                    sbData.Append(a.ae(-1523044911));
                    sbData.Append(wssIndividualOU);
                    sbData.Append(a.ae(-1523044911));
                    sbData.Append(wssIndividualAttribute12);
                    sbData.Append(a.ae(-1523044911));
                    sbData.Append(wssIndividualAttribute13);
                    sbData.Append(a.ae(-1523044911));
                    sbData.Append(wssIndividualAttribute14);
                    UserConfig = encryptHandle.Encrypt(sbData.ToString(), a.ae(-1523044891));
                }
            }
            catch (Exception ex)
            {
                UserConfig = string.Format(a.ae(-1523044983), ex.Message);
            }
            return UserConfig;
        }
       
        /// <summary>
        /// After the same AuthID checks, it returns the singleAuthKeyValue field joined with the
        /// common separator. A null field throws inside Join, and the method returns an empty
        /// string.
        /// </summary>
        public string getPermittedAttributes(string ID, string strSourceKeyAttribute, string strDomain, string AuthID)
        {
            string userDomain = "", userName = "";
            string[] authData = null;
            string PermittedAttributes = string.Empty;
            try
            {
                LogHandler.WriteToEventLog(a.ae(-1523044968), string.Empty);
                AuthID = encryptHandle.Decrypt(AuthID, a.ae(-1523046705));
                LogHandler.WriteToEventLog(string.Format(a.ae(-1523045046), AuthID), string.Empty);
                userName = string.Empty;
                userDomain = string.Empty;
                authData = AuthID.Split('\\');
                bool userFlag = false;
                if (AuthID.IndexOf('\\') > -1)
                {
                    userName = authData[1];
                    userDomain = a.ae(-1523054911);
                    userFlag = true;
                }
                if (AuthID.IndexOf('@') > -1)
                {
                    userName = AuthID;
                    userDomain = a.ae(-1523046725);
                    userFlag = true;
                }
                if (userFlag)
                {
                    bool doUserExists = this.checkADUserProperty(userDomain, userName);
                    if (!doUserExists)
                    {
                        new Exception(a.ae(-1523046829));
                        return string.Empty;
                    }
                    PermittedAttributes = string.Join(a.ae(-1523050195), singleAuthKeyValue);
                    
                }
                else
                {
                    new Exception(a.ae(-1523046785));
                    return string.Empty;
                }
            }
            catch (Exception ex)
            {
                LogHandler.WriteToEventLog(string.Format(a.ae(-1523048113), AuthID, ex.Message), a.ae(-1523054608));
            }
            return PermittedAttributes;
        }
        /// <summary>
        /// Same gate as getPermittedAttributes, but it returns userMappedDetailAtts joined with the
        /// same separator.
        /// </summary>
        public string getGroupPermittedAttributes(string ID, string strSourceKeyAttribute, string strDomain, string AuthID)
        {
            string userDomain = "", userName = "";
            string[] authData = null;
            string groupPermittedAttributes = string.Empty;
            try
            {
                LogHandler.WriteToEventLog(a.ae(-1523045119), string.Empty);
                AuthID = encryptHandle.Decrypt(AuthID, a.ae(-1523046705));
                LogHandler.WriteToEventLog(string.Format(a.ae(-1523045063), AuthID), string.Empty);
                userName = string.Empty;
                userDomain = string.Empty;
                authData = AuthID.Split('\\');
                bool userFlag = false;
                if (AuthID.IndexOf('\\') > -1)
                {
                    userName = authData[1];
                    userDomain = a.ae(-1523054911);
                    userFlag = true;
                }
                if (AuthID.IndexOf('@') > -1)
                {
                    userName = AuthID;
                    userDomain = a.ae(-1523046725);
                    userFlag = true;
                }
                if (userFlag)
                {
                    bool doUserExists = this.checkADUserProperty(userDomain, userName);
                    if (!doUserExists)
                    {
                        new Exception(a.ae(-1523046829));
                        return string.Empty;
                    }
                    groupPermittedAttributes = string.Join(a.ae(-1523050195), userMappedDetailAtts);
                    
                }
                else
                {
                    new Exception(a.ae(-1523046785));
                    return string.Empty;
                }
            }
            catch (Exception ex)
            {
                LogHandler.WriteToEventLog(string.Format(a.ae(-1523048113), AuthID, ex.Message), a.ae(-1523054608));
            }
            return groupPermittedAttributes;
        }
        /// <summary>
        /// Same gate again, but it returns userMlateralDetailAtts joined with the common separator,
        /// so the result is only as current as that field.
        /// </summary>
        public string getSyncTime(string ID, string strSourceKeyAttribute, string strDomain, string AuthID)
        {
            string userDomain = "", userName = "";
            string[] authData = null;
            string syncTime = string.Empty;
            try
            {
                LogHandler.WriteToEventLog(a.ae(-1523045646), string.Empty);
                AuthID = encryptHandle.Decrypt(AuthID, a.ae(-1523046705));
                LogHandler.WriteToEventLog(string.Format(a.ae(-1523045734), AuthID), string.Empty);
                userName = string.Empty;
                userDomain = string.Empty;
                authData = AuthID.Split('\\');
                bool userFlag = false;
                if (AuthID.IndexOf('\\') > -1)
                {
                    userName = authData[1];
                    userDomain = a.ae(-1523054911);
                    userFlag = true;
                }
                if (AuthID.IndexOf('@') > -1)
                {
                    userName = AuthID;
                    userDomain = a.ae(-1523046725);
                    userFlag = true;
                }
                if (userFlag)
                {
                    bool doUserExists = this.checkADUserProperty(userDomain, userName);
                    if (!doUserExists)
                    {
                        new Exception(a.ae(-1523046829));
                        return string.Empty;
                    }
                    syncTime = string.Join(a.ae(-1523050195), userMlateralDetailAtts);
                    
                }
                else
                {
                    new Exception(a.ae(-1523046785));
                    return string.Empty;
                }
            }
            catch (Exception ex)
            {
                LogHandler.WriteToEventLog(string.Format(a.ae(-1523045808), AuthID, ex.Message), a.ae(-1523054608));
            }
            return syncTime;
        }
    }
}
