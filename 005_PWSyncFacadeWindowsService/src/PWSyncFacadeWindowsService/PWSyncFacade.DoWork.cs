/*
 * Handles one sync request. It decrypts the incoming ID, description XML and caller identity,
 * checks the license state, and confirms the caller exists in Active Directory. It then dispatches
 * on the description's type text: Google Apps and RDBMS types go to their own helpers, and every
 * other type runs an Active Directory workflow that creates, links, deletes or updates a user.
 * That workflow builds an attribute table from the XML and reshapes it with a PowerShell action
 * template before writing it through ADSIHandle. Most outcomes are reported through
 * NotifyInfoToMonitoring. The code reads shared fields such as operationModes, protectedAccounts
 * and the license flags, and writes to two of them: singleAuthKeyValue grows in place and
 * upnSuffix can be overwritten, so both changes carry over to later requests.
 */
using System;
using System.Collections;
using System.IdentityModel.Selectors;
using System.Security.Principal;
using System.ServiceProcess;
using System.Xml;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Configuration;
using System.ServiceModel.Channels;
using System.Web;
using FenleRo.Utils;
using System.DirectoryServices;

namespace PWSyncFacadeWindowsService
{
    public partial class PWSyncFacade : IPWSyncContactCallback, IPWSyncMonitoringContactCallback, IPWSyncFacade
    { 
        #region IPWSyncFacade Members

        /// <summary>
        /// Returns a status string. The Google and RDBMS paths return an XML envelope, the AD paths
        /// return an "API: ..." message, and an error caught by the outer handler returns the bare
        /// exception message. Some paths return an empty string: a missing identity, a caller check
        /// that fails, a BI.CCU.Update that neither finds nor auto-creates a user, and an unknown
        /// type.
        /// </summary>
        public string DoWork(string ID, string strSourceKeyAttribute, string strDomain, string AuthID)
        {
            // Despite its name, DomainName holds the AD attribute used to look up the caller
            // (sAMAccountName or UserPrincipalName), not a domain.
            string UserName;
            string DomainName;
            string strFilter;
            TimeSpan tsDate;
            string strResult = string.Empty;
            // Passed as the first argument of every NotifyInfoToMonitoring call. It stays "fail"
            // on success as well, so success and failure are told apart only by the later
            // arguments. The BI.CCU.Update case changes it to "failed".
            string strExceptionStatusTmp = "fail";

            // Logged before any input is decrypted, so only a fixed message is written here.
            LogHandler.WriteToEventLog("DoWork: request received.", string.Empty);

            // Starts empty on purpose: the Delete and RemediationAction cases swallow lookup
            // errors, and an empty table then leads them to "Did not find the object".
            Hashtable adUserInfo = new Hashtable();

            string[] authParts;
            bool hasIdentity;
            bool checkUser;
            XmlDocument docStrDomain;
            string stringCommand;
            string obType;
            XmlNode nodeDomainAttr;

            Hashtable htCCUUserAttr;
            string name;
            string attrName;

            string strSearchFilter;
            Hashtable domainUser;
            string strADDN;
            string strKeyAttr;
            string newAccountName;
            string accountName;
            string accountToCheck;

            PowerShellHandle psHandle;
            DirectoryEntry deADUSER;
            DirectoryEntry deADDATA;

            string strKeyValue;
            string strAttrList;
            bool sourceAllowed;
            string sourceName;
            try
            {
                // An empty ID is left as it is rather than decrypted. Later steps still run on it,
                // and IdentityResolution.Update rejects it explicitly.
                if (!string.IsNullOrEmpty(ID))
                    ID = encryptHandle.Decrypt(ID, "<ID_DECRYPTION_KEY>");
                // Engine-wide license gate. A backup client accepts only IDs whose lowercase form
                // contains ".cc.". Otherwise the engine must be licensed, and a timed license must
                // not be past licenseExpiry. Any throw here lands in the outer catch and returns
                // the bare message with a FAIL notification.
                if (isBackupClient)
                {
                    if (ID.ToLower().IndexOf(".cc.") < 0)
                        throw new Exception("This ID is not lawful.");
                }
                else if (isLicensed)
                {
                    if (isTimedLicense)
                    {
                        if (licenseExpiry < DateTime.Now)
                            throw new Exception(string.Format("The service for this sync engine has been expired on {0}.", licenseExpiry.ToString(datetimeformat)));
                        // Warning window example: expiry 10 days away gives a TotalDays of 10,
                        // which is under 14, so a warning is logged and the request still
                        // proceeds. At 20 days away nothing is logged.
                        tsDate = licenseExpiry - DateTime.Now;
                        if (tsDate.TotalDays < 14)
                            LogHandler.WriteToEventLog(string.Format("The service for this sync engine is expired on {0}.", licenseExpiry.ToString(datetimeformat)), "Warning");
                    }
                }
                else
                    throw new Exception("Fail to get the service licence status.");
                // Unlike ID and strDomain, AuthID is always decrypted, even when it is empty.
                AuthID = encryptHandle.Decrypt(AuthID, "<AUTH_ID_DECRYPTION_KEY>");
                if (!string.IsNullOrEmpty(strDomain))
                    strDomain = encryptHandle.Decrypt(strDomain, "<DOMAIN_DECRYPTION_KEY>");
                // Object filter passed to every ADSIHandle.CreateUser call below.
                strFilter = "(objectClass=user)";
                LogHandler.WriteToEventLog(string.Format("PWSyncFacade DoWork: {0}", AuthID), string.Empty);
                UserName = string.Empty;
                DomainName = string.Empty;
                // Example: "CORP\jdoe" splits so that authParts[1] is "jdoe", and the caller is
                // looked up by sAMAccountName.
                authParts = AuthID.Split('\\');
                hasIdentity = false;
                // Only the segment after the first backslash is used; anything after a second
                // backslash is dropped.
                if (AuthID.IndexOf('\\') > -1)
                {
                    UserName = authParts[1];
                    DomainName = "sAMAccountName";
                    hasIdentity = true;
                }
                // This check runs after the backslash check, so it wins when both characters are
                // present. "CORP\jdoe@x" is then looked up as a UserPrincipalName using the whole
                // string.
                if (AuthID.IndexOf('@') > -1)
                {
                    UserName = AuthID;
                    DomainName = "UserPrincipalName";
                    hasIdentity = true;
                }
                // Neither '\' nor '@' is present: the method returns an empty string without
                // notifying monitoring.
                if (!hasIdentity)
                    return strResult;

                // validate user
                checkUser = checkADUserProperty(DomainName, UserName);
                if (!checkUser)
                {
                    return string.Empty;
                }

                docStrDomain = new XmlDocument();
                // A null resolver stops LoadXml from fetching external resources referenced by the
                // description.
                docStrDomain.XmlResolver = null;
                // Replace quot and apos specially.
                stringCommand = strDomain.Replace("&quot;", "&amp;quot;").Replace("&apos;", "&amp;apos;");
                docStrDomain.LoadXml(stringCommand);
                // The type is the text node placed directly under the root
                // ProvisioningSyncDescription. If that node is missing, a NullReferenceException
                // reaches the outer catch.
                obType = docStrDomain.SelectSingleNode("ProvisioningSyncDescription/text()").Value;

                // Inner try so that a Google license failure returns the XML envelope, not the
                // bare message from the outer catch. The substring test gates every type
                // containing "GoogleApps.", including ones no branch below handles.
                try
                {
                    if (obType.IndexOf("GoogleApps.") > -1)
                    {
                        // Same gate shape as the engine-wide check, but it uses the
                        // Google-specific flags and expiry.
                        if (isGoogleBackupClient)
                        {
                            if (ID.ToLower().IndexOf(".cc.") < 0)
                                throw new Exception("This ID is not lawful.");
                        }
                        else if (isGoogleLicensed)
                        {
                            if (isGoogleTimedLicense)
                            {
                                if (googleLicenseExpiry < DateTime.Now)
                                    throw new Exception(string.Format("The service for sync with Google Apps has been expired on {0}.", googleLicenseExpiry.ToString(datetimeformat)));
                                tsDate = googleLicenseExpiry - DateTime.Now;
                                if (tsDate.TotalDays < 14)
                                    LogHandler.WriteToEventLog(string.Format("The service for sync with Google Apps is expired on {0}.", googleLicenseExpiry.ToString(datetimeformat)), "Warning");
                            }
                        }
                        else
                            throw new Exception("Fail to get the service licence status for sync with Google Apps.");
                    }
                }
                catch (Exception e1)
                {
                    strExceptionStatusTmp = "fail";
                    // Envelope shared by all Google and RDBMS failures. TS_Status and TS_Code are
                    // both "fail", TS_DatetimeStamp holds the literal "Warning", and Description
                    // carries the exception message. The monitoring copy is wrapped in CDATA.
                    strResult = string.Format("<?xml version=\"1.0\" encoding=\"utf-8\"?><!--TS integration framework--><TS_Status>{0}</TS_Status><TS_Code>{1}</TS_Code><TS_DatetimeStamp>{2}</TS_DatetimeStamp><Description>{3}</Description><TS_Value></TS_Value>", "fail", "fail", "Warning", e1.Message);
                    NotifyInfoToMonitoring(strExceptionStatusTmp, "FAIL", string.Format("<![CDATA[{0}]]>", strResult), ID, strSourceKeyAttribute, strDomain, AuthID);
                    return strResult;
                }

                // Each Google branch handles its own exceptions and always returns, so later code
                // never sees these three types. targetName is a class field passed straight to the
                // helper.
                if (obType == "GoogleApps.MappedUser.Update")
                {
                    strExceptionStatusTmp = "fail";
                    try
                    {
                        // Success reports "UPDATE" and failure reports "FAIL" as the second
                        // argument; the first argument is "fail" in both cases.
                        strResult = updateGoogleMappedUser(ID, targetName, AuthID, docStrDomain);
                        NotifyInfoToMonitoring(strExceptionStatusTmp, "UPDATE", "UPDATE", ID, strSourceKeyAttribute, strDomain, AuthID);
                    }
                    catch (Exception ex)
                    {
                        strResult = string.Format("<?xml version=\"1.0\" encoding=\"utf-8\"?><!--TS integration framework--><TS_Status>{0}</TS_Status><TS_Code>{1}</TS_Code><TS_DatetimeStamp>{2}</TS_DatetimeStamp><Description>{3}</Description><TS_Value></TS_Value>", "fail", "fail", "Warning", ex.Message);
                        NotifyInfoToMonitoring(strExceptionStatusTmp, "FAIL", string.Format("<![CDATA[{0}]]>", strResult), ID, strSourceKeyAttribute, strDomain, AuthID);
                    }
                    return strResult;
                }

                // Same pattern as the update branch, but the success notification carries
                // "CREATE".
                if (obType == "GoogleApps.MappedUser.Create")
                {
                    strExceptionStatusTmp = "fail";
                    try
                    {
                        strResult = createGoogleMappedUser(ID, targetName, AuthID, docStrDomain);
                        NotifyInfoToMonitoring(strExceptionStatusTmp, "UPDATE", "CREATE", ID, strSourceKeyAttribute, strDomain, AuthID);
                    }
                    catch (Exception ex)
                    {
                        strResult = string.Format("<?xml version=\"1.0\" encoding=\"utf-8\"?><!--TS integration framework--><TS_Status>{0}</TS_Status><TS_Code>{1}</TS_Code><TS_DatetimeStamp>{2}</TS_DatetimeStamp><Description>{3}</Description><TS_Value></TS_Value>", "fail", "fail", "Warning", ex.Message);
                        NotifyInfoToMonitoring(strExceptionStatusTmp, "FAIL", string.Format("<![CDATA[{0}]]>", strResult), ID, strSourceKeyAttribute, strDomain, AuthID);
                    }
                    return strResult;
                }

                // Same pattern again; success reports "DELETE".
                if (obType == "GoogleApps.MappedUser.Delete")
                {
                    strExceptionStatusTmp = "fail";
                    try
                    {
                        strResult = deleteGoogleMappedUser(ID, targetName, AuthID, docStrDomain);
                        NotifyInfoToMonitoring(strExceptionStatusTmp, "UPDATE", "DELETE", ID, strSourceKeyAttribute, strDomain, AuthID);
                    }
                    catch (Exception ex)
                    {
                        strResult = string.Format("<?xml version=\"1.0\" encoding=\"utf-8\"?><!--TS integration framework--><TS_Status>{0}</TS_Status><TS_Code>{1}</TS_Code><TS_DatetimeStamp>{2}</TS_DatetimeStamp><Description>{3}</Description><TS_Value></TS_Value>", "fail", "fail", "Warning", ex.Message);
                        NotifyInfoToMonitoring(strExceptionStatusTmp, "FAIL", string.Format("<![CDATA[{0}]]>", strResult), ID, strSourceKeyAttribute, strDomain, AuthID);
                    }
                    return strResult;
                }

                // RDBMS license gate with its own flags and expiry. Like the Google gate, it
                // returns the XML envelope on failure instead of falling to the outer catch.
                try
                {
                    // A type containing "GoogleApps." that matched no Google branch is also tested
                    // here, and failing that it falls through to the AD workflow.
                    if (obType.IndexOf("RDBMS.") > -1)
                    {
                        if (isRdbmsBackupClient)
                        {
                            if (ID.ToLower().IndexOf(".cc.") < 0)
                                throw new Exception("This ID is not lawful.");
                        }
                        else if (isRdbmsLicensed)
                        {
                            if (isRdbmsTimedLicense)
                            {
                                if (rdbmsLicenseExpiry < DateTime.Now)
                                    throw new Exception(string.Format("The service for sync with RDBMS has been expired on {0}.", rdbmsLicenseExpiry.ToString(datetimeformat)));
                                tsDate = rdbmsLicenseExpiry - DateTime.Now;
                                if (tsDate.TotalDays < 14)
                                    LogHandler.WriteToEventLog(string.Format("The service for sync with RDBMS is expired on {0}.", rdbmsLicenseExpiry.ToString(datetimeformat)), "Warning");
                            }
                        }
                        else
                            throw new Exception("Fail to get the service licence status for sync with RDBMS.");
                    }
                }
                catch (Exception e1)
                {
                    strExceptionStatusTmp = "fail";
                    strResult = string.Format("<?xml version=\"1.0\" encoding=\"utf-8\"?><!--TS integration framework--><TS_Status>{0}</TS_Status><TS_Code>{1}</TS_Code><TS_DatetimeStamp>{2}</TS_DatetimeStamp><Description>{3}</Description><TS_Value></TS_Value>", "fail", "fail", "Warning", e1.Message);
                    NotifyInfoToMonitoring(strExceptionStatusTmp, "FAIL", string.Format("<![CDATA[{0}]]>", strResult), ID, strSourceKeyAttribute, strDomain, AuthID);
                    return strResult;
                }

                // The RDBMS branches mirror the Google ones: the helper's result is returned, and
                // exceptions are turned into the envelope plus a FAIL notification.
                if (obType == "RDBMS.MappedUser.Update")
                {
                    strExceptionStatusTmp = "fail";
                    try
                    {
                        strResult = updateRDBMSMappedUser(ID, targetName, AuthID, docStrDomain);
                        NotifyInfoToMonitoring(strExceptionStatusTmp, "UPDATE", "UPDATE", ID, strSourceKeyAttribute, strDomain, AuthID);
                    }
                    catch (Exception ex)
                    {
                        strResult = string.Format("<?xml version=\"1.0\" encoding=\"utf-8\"?><!--TS integration framework--><TS_Status>{0}</TS_Status><TS_Code>{1}</TS_Code><TS_DatetimeStamp>{2}</TS_DatetimeStamp><Description>{3}</Description><TS_Value></TS_Value>", "fail", "fail", "Warning", ex.Message);
                        NotifyInfoToMonitoring(strExceptionStatusTmp, "FAIL", string.Format("<![CDATA[{0}]]>", strResult), ID, strSourceKeyAttribute, strDomain, AuthID);
                    }
                    return strResult;
                }

                if (obType == "RDBMS.MappedUser.Create")
                {
                    strExceptionStatusTmp = "fail";
                    try
                    {
                        strResult = createRDBMSMappedUser(ID, targetName, AuthID, docStrDomain);
                        NotifyInfoToMonitoring(strExceptionStatusTmp, "UPDATE", "CREATE", ID, strSourceKeyAttribute, strDomain, AuthID);
                    }
                    catch (Exception ex)
                    {
                        strResult = string.Format("<?xml version=\"1.0\" encoding=\"utf-8\"?><!--TS integration framework--><TS_Status>{0}</TS_Status><TS_Code>{1}</TS_Code><TS_DatetimeStamp>{2}</TS_DatetimeStamp><Description>{3}</Description><TS_Value></TS_Value>", "fail", "fail", "Warning", ex.Message);
                        NotifyInfoToMonitoring(strExceptionStatusTmp, "FAIL", string.Format("<![CDATA[{0}]]>", strResult), ID, strSourceKeyAttribute, strDomain, AuthID);
                    }
                    return strResult;
                }

                if (obType == "RDBMS.MappedUser.Delete")
                {
                    strExceptionStatusTmp = "fail";
                    try
                    {
                        strResult = deleteRDBMSMappedUser(ID, targetName, AuthID, docStrDomain);
                        NotifyInfoToMonitoring(strExceptionStatusTmp, "UPDATE", "DELETE", ID, strSourceKeyAttribute, strDomain, AuthID);
                    }
                    catch (Exception ex)
                    {
                        strResult = string.Format("<?xml version=\"1.0\" encoding=\"utf-8\"?><!--TS integration framework--><TS_Status>{0}</TS_Status><TS_Code>{1}</TS_Code><TS_DatetimeStamp>{2}</TS_DatetimeStamp><Description>{3}</Description><TS_Value></TS_Value>", "fail", "fail", "Warning", ex.Message);
                        NotifyInfoToMonitoring(strExceptionStatusTmp, "FAIL", string.Format("<![CDATA[{0}]]>", strResult), ID, strSourceKeyAttribute, strDomain, AuthID);
                    }
                    return strResult;
                }
                // below is for CCU workflow
                htCCUUserAttr = new Hashtable();

                // The root element; its child nodes are scanned below.
                nodeDomainAttr = docStrDomain.SelectSingleNode("ProvisioningSyncDescription");
                // if there is no authoritative key are not specified as name, the authoritative key and name should be added.
                if (Array.IndexOf(singleAuthKeyValue, "sAMAccountName") < 0)
                {
                    Array.Resize(ref singleAuthKeyValue, singleAuthKeyValue.Length + 1);
                    singleAuthKeyValue[singleAuthKeyValue.Length - 1] = "sAMAccountName";
                }
                if (Array.IndexOf(singleAuthKeyValue, "UserPrincipalName") < 0)
                {
                    Array.Resize(ref singleAuthKeyValue, singleAuthKeyValue.Length + 1);
                    singleAuthKeyValue[singleAuthKeyValue.Length - 1] = "UserPrincipalName";
                }
                if (Array.IndexOf(singleAuthKeyValue, "cn") < 0)
                {
                    Array.Resize(ref singleAuthKeyValue, singleAuthKeyValue.Length + 1);
                    singleAuthKeyValue[singleAuthKeyValue.Length - 1] = "cn";
                }
                // add the name attribute as authoritative key
                if (Array.IndexOf(singleAuthKeyValue, docStrDomain.SelectSingleNode("ProvisioningSyncDescription/Attr[@name='Name']").InnerText) < 0)
                {
                    Array.Resize(ref singleAuthKeyValue, singleAuthKeyValue.Length + 1);
                    singleAuthKeyValue[singleAuthKeyValue.Length - 1] = docStrDomain.SelectSingleNode("ProvisioningSyncDescription/Attr[@name='Name']").InnerText;
                }

                // Matching uses each child's element name, not its name attribute. The root's own
                // text node has the name "#text", so it normally lands in the "ignored" branch.
                foreach (XmlNode ocAttr in nodeDomainAttr.ChildNodes)
                {
                    // Values are trimmed and HTML-decoded, which completes the &quot; and &apos;
                    // handling done before LoadXml.
                    name = HttpUtility.HtmlDecode(ocAttr.InnerText.Trim());
                    if (Array.IndexOf(singleAuthKeyValue, ocAttr.Name.Trim()) > -1)
                    {
                        attrName = ocAttr.Name;
                        // hsAdAttr maps a source element name to an AD attribute name, and the
                        // value is stored under the mapped name. Hashtable.Add throws if two
                        // elements end up under the same key, which aborts the request through the
                        // outer catch.
                        if (hsAdAttr[attrName] != null)
                        {
                            attrName = hsAdAttr[attrName].ToString();
                            htCCUUserAttr.Add(attrName, name);
                            LogHandler.WriteToEventLog(string.Format("Type: {0}; ID: {1}; Cloud User Attribute {2}, value {3}, convert to {4}", docStrDomain.SelectSingleNode("ProvisioningSyncDescription").InnerText, ID, ocAttr.Name, name, attrName), string.Empty);
                        }
                        else
                        {
                            // Unmapped names are kept when found by a substring test on this list,
                            // so "mail" passes and so does any fragment such as "Name". Otherwise
                            // they are kept only when equal to the key attribute. The log line
                            // below runs whether or not the value was kept.
                            if ("mail,mailNickname,UserPrincipalName".IndexOf(attrName) > -1)
                            {
                                htCCUUserAttr.Add(attrName, name);
                            }
                            else if (docStrDomain.SelectSingleNode("ProvisioningSyncDescription/Attr[@name='Name']").InnerText == attrName)
                                htCCUUserAttr.Add(attrName, name);
                            LogHandler.WriteToEventLog(string.Format("Type: {0}; ID: {1}; Cloud User Attribute {2}, value {3}, ignored to use other conversion", docStrDomain.SelectSingleNode("ProvisioningSyncDescription").InnerText, ID, ocAttr.Name, name), string.Empty);
                        }
                    }
                    else
                    {
                        LogHandler.WriteToEventLog(string.Format("Type: {0}; ID: {1}; Cloud User Attribute {2}, value {3}, ignored to use", docStrDomain.SelectSingleNode("ProvisioningSyncDescription").InnerText, ID, ocAttr.Name, name), string.Empty);
                    }
                }
                try
                {
                    // Seeds DomainName from the shared upnSuffix field. If the description already
                    // produced a DomainName entry, Add throws and the empty catch keeps the
                    // description's value instead.
                    htCCUUserAttr.Add("DomainName", upnSuffix);
                    LogHandler.WriteToEventLog(string.Format("Type: {0}; ID: {1}; Cloud User Attribute {2}, value {3}, convert to {4}", docStrDomain.SelectSingleNode("ProvisioningSyncDescription").InnerText, ID, "DomainName", upnSuffix, "DomainName"), string.Empty);
                }
                catch { ;}

                // The decrypted ID always ends up in destDomainAccountAttr, replacing any value
                // the description supplied. Later cases use this attribute to link and find users.
                if (htCCUUserAttr[destDomainAccountAttr] != null)
                {
                    htCCUUserAttr[destDomainAccountAttr] = ID;
                    LogHandler.WriteToEventLog(string.Format("Type: {0}; ID: {1}; Set User's Attribute {2} with the ID", docStrDomain.SelectSingleNode("ProvisioningSyncDescription").InnerText, ID, destDomainAccountAttr), string.Empty);
                }
                else
                {
                    htCCUUserAttr.Add(destDomainAccountAttr, ID);
                    LogHandler.WriteToEventLog(string.Format("Type: {0}; ID: {1}; Add User's Attribute {2} with the ID", docStrDomain.SelectSingleNode("ProvisioningSyncDescription").InnerText, ID, destDomainAccountAttr), string.Empty);
                }

                strSearchFilter = string.Empty;
                domainUser = new Hashtable();
                strADDN = string.Empty;
                strKeyAttr = string.Empty;
                accountToCheck = string.Empty;
                newAccountName = string.Empty;
                accountName = string.Empty;
                // One PowerShellHandle serves the request. UpdateAttributes(actionTemplate, table)
                // returns the reshaped table that the create and update cases write.
                psHandle = new PowerShellHandle();

                switch (obType)
                {
                    #region Create
                    // operationModes[6] gates creation here, linking in IdentityResolution.Update,
                    // and auto-creation in BI.CCU.Update.
                    case "BI.CCU.Create":
                        strExceptionStatusTmp = "fail";
                        if (operationModes[6] == "OFF")
                            throw new Exception("Creating users is disabled.");
                        // The name is captured before the template runs and again after it, so the
                        // collision logic can tell whether the template changed sAMAccountName. A
                        // missing sAMAccountName throws here.
                        accountName = htCCUUserAttr["sAMAccountName"].ToString();
                        htCCUUserAttr = psHandle.UpdateAttributes(actionTemplate, htCCUUserAttr);
                        newAccountName = htCCUUserAttr["sAMAccountName"].ToString();
                        strSearchFilter = string.Format("(sAMAccountName={0})", EscapeLdapFilterValue(accountName));
                        LogHandler.WriteToEventLog(string.Format("Type {0}; ID {1}; Search AD User by {2}", obType, htCCUUserAttr["cn"].ToString(), strSearchFilter), "Information");
                        domainUser = ADSIHandle.GetObjectProperties(strSearchFilter, "sAMAccountName;cn".Split(';'), "sAMAccountName", null, null, null, "DoWork");
                        // The lookup result is keyed by sAMAccountName. More than one hit aborts
                        // the request.
                        if (domainUser.Count > 0)
                        {
                            LogHandler.WriteToEventLog(string.Format("Type {0}; ID {1}; Found AD Object with value {2}", obType, htCCUUserAttr["cn"].ToString(), accountName), "Information");
                            if (domainUser.Count > 1)
                            {
                                throw new Exception("Found more than 1 objects, something failed?");
                            }
                            // The template kept the name and that name is taken. Example:
                            // "averylongaccountname" (20 characters) is cut to "averylongaccoun",
                            // 32 hex GUID characters are appended, and the whole is cut to 19,
                            // leaving "averylongaccoun" plus 4 hex characters. A short name like
                            // "jdoe" gets 15 hex characters. The result is always 19 characters
                            // long.
                            if (accountName == newAccountName)
                            {
                                if (newAccountName.Length > 15)
                                    newAccountName = newAccountName.Substring(0, 15);
                                newAccountName = string.Format("{0}{1}", newAccountName, Guid.NewGuid().ToString("N").Substring(0, 19)).Substring(0, 19);
                                LogHandler.WriteToEventLog(string.Format("Type {0}; ID {1}; Account name {2} is in use, changed to {3} ({4})", obType, htCCUUserAttr["cn"].ToString(), accountName, newAccountName, strSearchFilter), "Information");
                                htCCUUserAttr["sAMAccountName"] = newAccountName;
                            }
                            else
                            {
                                // The template changed the name, so the original name being taken
                                // does not matter; only the new name is looked up, and renamed the
                                // same way if it is also taken. When the original name is free,
                                // the new name is never looked up.
                                strSearchFilter = string.Format("(sAMAccountName={0})", EscapeLdapFilterValue(newAccountName));
                                LogHandler.WriteToEventLog(string.Format("Type {0}; ID {1}; Search AD User by {2}", obType, htCCUUserAttr["cn"].ToString(), strSearchFilter), "Information");
                                domainUser = ADSIHandle.GetObjectProperties(strSearchFilter, "mail;mailNickname;UserPrincipalName".Split(';'), "sAMAccountName", null, null, null, "DoWork");
                                if (domainUser.Count > 0)
                                {
                                    LogHandler.WriteToEventLog(string.Format("Type {0}; ID {1}; Account name {2} is in use", obType, htCCUUserAttr["cn"].ToString(), newAccountName), "Information");
                                    if (newAccountName.Length > 15)
                                        newAccountName = newAccountName.Substring(0, 15);
                                    newAccountName = string.Format("{0}{1}", newAccountName, Guid.NewGuid().ToString("N").Substring(0, 19)).Substring(0, 19);
                                    LogHandler.WriteToEventLog(string.Format("Type {0}; ID {1}; Account name changed to {2}", obType, htCCUUserAttr["cn"].ToString(), newAccountName), "Information");
                                    htCCUUserAttr["sAMAccountName"] = newAccountName;
                                }
                            }
                        }
                        try
                        {  // Remove reconcile related attributes.
                            // Moves DomainName back into the shared upnSuffix field, so a value
                            // supplied by the description persists for later requests. It is also
                            // removed so it is not written as an AD attribute.
                            upnSuffix = htCCUUserAttr["DomainName"].ToString();
                            htCCUUserAttr.Remove("DomainName");
                        }
                        catch { ;}
                        if (htCCUUserAttr["UserPrincipalName"] == null || htCCUUserAttr["UserPrincipalName"].ToString() == string.Empty || htCCUUserAttr["UserPrincipalName"].ToString().IndexOf('@') < 0)
                        {
                            htCCUUserAttr["UserPrincipalName"] = string.Format("{0}@{1}", accountName, upnSuffix);
                            LogHandler.WriteToEventLog(string.Format("Type: {0}; ID: {1}; Set UserPrincipalName {2}", docStrDomain.SelectSingleNode("ProvisioningSyncDescription").InnerText, htCCUUserAttr["cn"].ToString(), htCCUUserAttr["UserPrincipalName"].ToString()), string.Empty);
                        }
                        // If the UPN is taken, it is rebuilt from newAccountName and not checked
                        // again. When no rename happened, newAccountName equals accountName and
                        // the UPN comes out unchanged.
                        strSearchFilter = string.Format("(userPrincipalName={0})", EscapeLdapFilterValue(htCCUUserAttr["UserPrincipalName"].ToString()));
                        domainUser = ADSIHandle.GetObjectProperties(strSearchFilter, "mail;mailNickname;UserPrincipalName".Split(';'), "sAMAccountName", null, null, null, "DoWork");
                        if (domainUser.Count > 0)
                        {
                            htCCUUserAttr["UserPrincipalName"] = string.Format("{0}@{1}", newAccountName, upnSuffix);
                            LogHandler.WriteToEventLog(string.Format("Type: {0}; ID: {1}; UserPrincipalName is in use, changed to {2}", docStrDomain.SelectSingleNode("ProvisioningSyncDescription").InnerText, htCCUUserAttr["cn"].ToString(), htCCUUserAttr["UserPrincipalName"].ToString()), string.Empty);
                        }
                        // objectGUID is assigned by the directory, so it is dropped before the
                        // create call.
                        htCCUUserAttr.Remove("objectGUID");
                        // Every attribute value about to be written goes to the event log.
                        foreach (string attrKey in htCCUUserAttr.Keys)
                        {
                            LogHandler.WriteToEventLog(string.Format("{0}: {1}", attrKey, htCCUUserAttr[attrKey].ToString()), string.Empty);
                        }
                        // defaultOU is used only when targetOU is empty and forceTargetOU is
                        // false. When forceTargetOU is true, targetOU is used even if it is empty.
                        if (string.IsNullOrEmpty(targetOU) && !forceTargetOU)
                        {
                            LogHandler.WriteToEventLog(string.Format("ID {0}; Source key {1}; OU {2}; Default OU {3}; Filter {4}; Type {5}; Create user", ID, strSourceKeyAttribute, targetOU, defaultOU, strSearchFilter, obType), string.Empty);
                            // CreateUser returns the new DirectoryEntry; its distinguishedName
                            // becomes the result text.
                            deADUSER = ADSIHandle.CreateUser(htCCUUserAttr["cn"].ToString(), htCCUUserAttr, defaultOU, strFilter);
                            strResult = string.Format("API: Create user {0}.", deADUSER.Properties["distinguishedName"].Value.ToString());
                        }
                        else
                        {
                            LogHandler.WriteToEventLog(string.Format("ID {0}; Source key {1}; OU {2}; Filter {3}; Type {4}; Create user", ID, strSourceKeyAttribute, targetOU, strSearchFilter, obType), string.Empty);
                            deADDATA = ADSIHandle.CreateUser(htCCUUserAttr["cn"].ToString(), htCCUUserAttr, targetOU, strFilter);
                            strResult = string.Format("API: Create user {0}.", deADDATA.Properties["distinguishedName"].Value.ToString());
                        }
                        NotifyInfoToMonitoring(strExceptionStatusTmp, "UPDATE", "CREATED", ID, strSourceKeyAttribute, strDomain, AuthID);
                        break;
                    #endregion
                    #region IdenityResolution
                    // Links an existing AD user to the ID. The user is found by the key
                    // attribute's value in targetOU on adServerName, and then only
                    // destDomainAccountAttr is written.
                    case "IdentityResolution.Update":
                        strExceptionStatusTmp = "fail";
                        if (operationModes[6] == "OFF")
                            throw new Exception("Linking users is disabled.");
                        if (string.IsNullOrEmpty(ID))
                            throw new Exception("The ID is empty.");
                        strKeyAttr = docStrDomain.SelectSingleNode("ProvisioningSyncDescription/Attr[@name='Name']").InnerText;
                        // A key attribute that never made it into the table gives null here, and
                        // ToString throws.
                        strKeyValue = htCCUUserAttr[strKeyAttr].ToString();
                        strSearchFilter = string.Format("({0}={1})", strKeyAttr, EscapeLdapFilterValue(strKeyValue));
                        strAttrList = "sAMAccountName;distinguishedName";
                        // The substring test means a key such as "cn" is appended to the list,
                        // while "Name" is not, because it already occurs inside "sAMAccountName".
                        if (strAttrList.IndexOf(strKeyAttr) < 0)
                        {
                            strAttrList = string.Format("{0};{1}", strAttrList, strKeyAttr);
                        }
                        // The result is keyed by the key attribute's value, which is why
                        // strKeyValue indexes it below. Zero or several hits both abort the link.
                        domainUser = ADSIHandle.GetObjectProperties(strSearchFilter, strAttrList.Split(';'), strKeyAttr, null, null, targetOU, adServerName);
                        if (domainUser.Count > 0)
                        {
                            if (domainUser.Count > 1)
                            {
                                throw new Exception("Found more than 1 objects, something failed?");
                            }
                        }
                        else
                        {
                            throw new Exception("Did not find the user in Active Directory.");
                        }
                        accountToCheck = ((Hashtable)domainUser[strKeyValue])["sAMAccountName"].ToString();
                        // Protected accounts are matched case-insensitively against
                        // sAMAccountName.
                        if (protectedAccounts.Where(s => string.Compare(s, accountToCheck, true) == 0).ToArray().Length > 0)
                        {
                            throw new Exception("This account is protected against linking.");
                        }
                        strADDN = ((Hashtable)domainUser[strKeyValue])["distinguishedName"].ToString();
                        // A fresh table holding only the link attribute, so linking writes nothing
                        // else.
                        htCCUUserAttr = new Hashtable();
                        htCCUUserAttr.Add(destDomainAccountAttr, ID);
                        ADSIHandle.SetObject(strADDN, htCCUUserAttr, "distinguishedName;sAMAccountName".Split(';'));
                        strResult = string.Format("API: Link user {0}.", strADDN);
                        NotifyInfoToMonitoring(strExceptionStatusTmp, "UPDATE", "LINK", ID, strSourceKeyAttribute, strDomain, AuthID);
                        break;
                    #endregion IdenityResolution
                    #region Delete
                    // Deletes the object at the DN given in the description, and only after its
                    // key attribute matches the request. operationModes[7] gates this case.
                    case "BI.CCU.Delete":
                        strExceptionStatusTmp = "fail";
                        if (operationModes[7] == "OFF")
                            throw new Exception("Deleting users is disabled.");
                        strADDN = docStrDomain.SelectSingleNode("ProvisioningSyncDescription/DN").InnerText;
                        strKeyAttr = docStrDomain.SelectSingleNode("ProvisioningSyncDescription/Attr[@name='Name']").InnerText;
                        // Lookup errors are swallowed; a failed lookup leaves adUserInfo empty,
                        // which leads to the "Did not find" throw.
                        try
                        {
                            strAttrList = "sAMAccountName;distinguishedName";
                            if (strAttrList.IndexOf(strKeyAttr) < 0)
                            {
                                strAttrList = string.Format("{0};{1}", strAttrList, strKeyAttr);
                            }
                            adUserInfo = ADSIHandle.GetOneObject(strADDN, strAttrList.Split(';'));
                        }
                        catch { ;}
                        if (adUserInfo.Count > 0)
                        {
                            accountToCheck = adUserInfo["sAMAccountName"].ToString();
                            // strSearchFilter is still empty on this path, so the filter slot in
                            // this log line is blank.
                            LogHandler.WriteToEventLog(string.Format("ID {0}; Source key {1}; OU {2}; Filter {3}; Account {4}; Type {5}; Check object to delete", ID, strSourceKeyAttribute, targetOU, strSearchFilter, accountToCheck, obType), string.Empty);
                            if (protectedAccounts.Where(s => string.Compare(s, accountToCheck, true) == 0).ToArray().Length > 0)
                            {
                                throw new Exception("This account is protected against deletion.");
                            }
                            // An object whose key attribute is empty in AD is never deleted.
                            if (adUserInfo[strKeyAttr] == null || string.IsNullOrEmpty(adUserInfo[strKeyAttr].ToString()))
                            {
                                throw new Exception("The name attribute of the object is empty.");
                            }
                            // The match is an exact, case-sensitive string comparison between the
                            // AD value and the request's value.
                            if (htCCUUserAttr[strKeyAttr] == null || adUserInfo[strKeyAttr].ToString() != htCCUUserAttr[strKeyAttr].ToString())
                            {
                                throw new Exception("The name attribute of the object does not match.");
                            }
                            LogHandler.WriteToEventLog(string.Format("ID {0}; Source key {1}; OU {2}; Filter {3}; Object {4}; Type {5}; Delete object", ID, strSourceKeyAttribute, targetOU, strSearchFilter, strADDN, obType), string.Empty);
                            ADSIHandle.DeleteObject(strADDN);
                            strResult = "API: Delete user.";
                            NotifyInfoToMonitoring(strExceptionStatusTmp, "UPDATE", "DELETE", ID, strSourceKeyAttribute, strDomain, AuthID);
                            // break runs only after a delete; every other path reaches the throw
                            // that follows.
                            break;
                        }
                        throw new Exception("Did not find the object in Active Directory.");
                    #endregion
                    #region Update
                    // Updates the object at the DN given in the description. operationModes[8]
                    // gates this case.
                    case "RemediationAction.Update":
                        strExceptionStatusTmp = "fail";
                        if (operationModes[8] == "OFF")
                            throw new Exception("Updating users is disabled.");
                        strADDN = docStrDomain.SelectSingleNode("ProvisioningSyncDescription/DN").InnerText;
                        try
                        {
                            adUserInfo = ADSIHandle.GetOneObject(strADDN, "sAMAccountName;distinguishedName".Split(';'));
                        }
                        catch { ;}
                        if (adUserInfo.Count > 0)
                        {
                            accountToCheck = adUserInfo["sAMAccountName"].ToString();
                            if (protectedAccounts.Where(s => string.Compare(s, accountToCheck, true) == 0).ToArray().Length > 0)
                            {
                                throw new Exception("This account is protected against changes.");
                            }
                            // The template runs first. The key attribute, sAMAccountName and
                            // UserPrincipalName are then removed, so an update never renames the
                            // object or changes its logon names; removing a missing key does
                            // nothing.
                            htCCUUserAttr = psHandle.UpdateAttributes(actionTemplate, htCCUUserAttr);
                            htCCUUserAttr.Remove(docStrDomain.SelectSingleNode("ProvisioningSyncDescription/Attr[@name='Name']").InnerText);
                            htCCUUserAttr.Remove("sAMAccountName");
                            htCCUUserAttr.Remove("UserPrincipalName");
                            try
                            {  // Remove reconcile related attributes.
                                htCCUUserAttr.Remove("DomainName");
                            }
                            catch { ;}
                            // The remaining attributes are written to the DN taken from the
                            // request.
                            ADSIHandle.SetObject(strADDN, htCCUUserAttr);
                            strResult = "API: Update user.";
                            NotifyInfoToMonitoring(strExceptionStatusTmp, "UPDATE", "UPDATE", ID, strSourceKeyAttribute, strDomain, AuthID);
                            break;
                        }
                        throw new Exception("Did not find the object in Active Directory.");
                    #endregion
                    #region IDM Update
                    // Updates the user linked to the ID. If none is found, it may create one when
                    // both mode switches say AUTO.
                    case "BI.CCU.Update":
                        strExceptionStatusTmp = "failed";
                        sourceAllowed = false;
                        sourceName = docStrDomain.SelectSingleNode("ProvisioningSyncDescription/Source").InnerText;
                        // Each sourceSystems entry is split on '-', and its second segment is
                        // compared case-insensitively with the description's Source. Example:
                        // "A-hr" allows Source "HR", an entry without '-' never matches, and
                        // "A-b-c" is compared as "b".
                        foreach (string sourceSystem in sourceSystems)
                        {
                            LogHandler.WriteToEventLog(string.Format("ID {0}; Source key {1}; OU {2}; Filter {3}; Object {4}; Type {5}; Source {6}; Allowed source {7}", ID, strSourceKeyAttribute, targetOU, strSearchFilter, strADDN, obType, sourceName, sourceSystem), string.Empty);
                            if (sourceSystem.Split('-').Length > 1)
                            {
                                if (sourceSystem.Split('-')[1].ToLower() == sourceName.ToLower())
                                {
                                    sourceAllowed = true;
                                    break;
                                }
                            }
                        }
                        if (!sourceAllowed)
                            throw new Exception(string.Format("Source {0} is not allowed to sync.", sourceName));
                        // Looks the user up by the linked ID. Example: "(employeeID=123)" combined
                        // with an extraIdFilter of "(objectCategory=person)" becomes
                        // "(&(employeeID=123)(objectCategory=person))". extraIdFilter is inserted
                        // as it stands.
                        strSearchFilter = string.Format("({0}={1})", destDomainAccountAttr, EscapeLdapFilterValue(ID));
                        if (!string.IsNullOrEmpty(extraIdFilter))
                        {
                            strSearchFilter = string.Format("(&{0}{1})", strSearchFilter, extraIdFilter);
                        }
                        strAttrList = "sAMAccountName;distinguishedName";
                        if (strAttrList.IndexOf(destDomainAccountAttr) < 0)
                        {
                            strAttrList = string.Format("{0};{1}", strAttrList, destDomainAccountAttr);
                        }
                        LogHandler.WriteToEventLog(string.Format("ID {0}; Source key {1}; OU {2}; Filter {3}; Server {4}; Type {5}; Search AD User", ID, strSourceKeyAttribute, targetOU, strSearchFilter, adServerName, obType), string.Empty);
                        // The result is keyed by the link attribute's value, which is why ID
                        // indexes it below.
                        domainUser = ADSIHandle.GetObjectProperties(strSearchFilter, strAttrList.Split(';'), destDomainAccountAttr, null, null, targetOU, adServerName);
                        if (domainUser.Count > 0)
                        {
                            LogHandler.WriteToEventLog(string.Format("ID {0}; Source key {1}; OU {2}; Filter {3}; Server {4}; Type {5}; Found AD User", ID, strSourceKeyAttribute, targetOU, strSearchFilter, adServerName, obType), string.Empty);
                            // operationModes[8] is checked only once a user is found, so a request
                            // that finds nobody can still auto-create while updates are OFF.
                            if (operationModes[8] == "OFF")
                                throw new Exception("Updating users is disabled.");
                            if (domainUser.Count > 1)
                            {
                                throw new Exception("Found more than 1 objects, something failed?");
                            }
                            strADDN = ((Hashtable)domainUser[ID])["distinguishedName"].ToString();
                            accountToCheck = ((Hashtable)domainUser[ID])["sAMAccountName"].ToString();
                            if (protectedAccounts.Where(s => string.Compare(s, accountToCheck, true) == 0).ToArray().Length > 0)
                            {
                                throw new Exception("This account is protected against changes.");
                            }
                            LogHandler.WriteToEventLog(string.Format("ID {0}; Source key {1}; OU {2}; Filter {3}; Server {4}; Type {5}; Start to apply template {6}", ID, strSourceKeyAttribute, targetOU, strSearchFilter, adServerName, obType, actionTemplate), string.Empty);
                            // Same template-then-strip sequence as RemediationAction.Update, so
                            // naming attributes are never overwritten.
                            htCCUUserAttr = psHandle.UpdateAttributes(actionTemplate, htCCUUserAttr);
                            LogHandler.WriteToEventLog(string.Format("ID {0}; Source key {1}; OU {2}; Filter {3}; Server {4}; Type {5}; End to apply template {6}", ID, strSourceKeyAttribute, targetOU, strSearchFilter, adServerName, obType, actionTemplate), string.Empty);
                            htCCUUserAttr.Remove(docStrDomain.SelectSingleNode("ProvisioningSyncDescription/Attr[@name='Name']").InnerText);
                            htCCUUserAttr.Remove("sAMAccountName");
                            htCCUUserAttr.Remove("UserPrincipalName");
                            try
                            {  // Remove reconcile related attributes.
                                htCCUUserAttr.Remove("DomainName");
                            }
                            catch { ;}
                            LogHandler.WriteToEventLog(string.Format("ID {0}; Source key {1}; OU {2}; Filter {3}; Object {4}; Type {5}; Start to Update AD Object", ID, strSourceKeyAttribute, targetOU, strSearchFilter, strADDN, obType), string.Empty);
                            ADSIHandle.SetObject(strADDN, htCCUUserAttr);
                            LogHandler.WriteToEventLog(string.Format("ID {0}; Source key {1}; OU {2}; Filter {3}; Object {4}; Type {5}; End to Update AD Object", ID, strSourceKeyAttribute, targetOU, strSearchFilter, strADDN, obType), string.Empty);
                            strResult = "API: Update user.";
                            NotifyInfoToMonitoring(strExceptionStatusTmp, "UPDATE", "UPDATE", ID, strSourceKeyAttribute, strDomain, AuthID);
                        }
                        else
                        {
                            LogHandler.WriteToEventLog(string.Format("ID {0}; Source key {1}; OU {2}; Filter {3}; Server {4}; Type {5}; Did not Found AD User", ID, strSourceKeyAttribute, targetOU, strSearchFilter, adServerName, obType), string.Empty);
                            // Auto-creation needs operationModes[6] to be "AUTO" and the
                            // description's CCU-Mode to be "AUTO". If the CCU-Mode element is
                            // missing, the outer catch reports a failure with status "failed".
                            if (operationModes[6] == "AUTO" && docStrDomain.SelectSingleNode("ProvisioningSyncDescription/CCU-Mode").InnerText == "AUTO")  // New Create 
                            {
                                accountName = htCCUUserAttr["sAMAccountName"].ToString();
                                htCCUUserAttr = psHandle.UpdateAttributes(actionTemplate, htCCUUserAttr);
                                newAccountName = htCCUUserAttr["sAMAccountName"].ToString();
                                strSearchFilter = string.Format("(sAMAccountName={0})", EscapeLdapFilterValue(accountName));
                                LogHandler.WriteToEventLog(string.Format("Type {0}; ID {1}; Search AD User by {2}", obType, htCCUUserAttr["cn"].ToString(), strSearchFilter), "Information");
                                domainUser = ADSIHandle.GetObjectProperties(strSearchFilter, "sAMAccountName;cn".Split(';'), "sAMAccountName", null, null, null, "DoWork");
                                // Same renaming rules as BI.CCU.Create, but more than one hit is
                                // not rejected here.
                                if (domainUser.Count > 0)
                                {
                                    LogHandler.WriteToEventLog(string.Format("Type {0}; ID {1}; Found AD Object with value {2}", obType, htCCUUserAttr["cn"].ToString(), accountName), "Information");
                                    if (accountName == newAccountName)
                                    {
                                        if (newAccountName.Length > 15)
                                            newAccountName = newAccountName.Substring(0, 15);
                                        newAccountName = string.Format("{0}{1}", newAccountName, Guid.NewGuid().ToString("N").Substring(0, 19)).Substring(0, 19);
                                        LogHandler.WriteToEventLog(string.Format("Type {0}; ID {1}; Account name {2} is in use, changed to {3} ({4})", obType, htCCUUserAttr["cn"].ToString(), accountName, newAccountName, strSearchFilter), "Information");
                                        htCCUUserAttr["sAMAccountName"] = newAccountName;
                                    }
                                    else
                                    {
                                        strSearchFilter = string.Format("(sAMAccountName={0})", EscapeLdapFilterValue(newAccountName));
                                        LogHandler.WriteToEventLog(string.Format("Type {0}; ID {1}; Search AD User by {2}", obType, htCCUUserAttr["cn"].ToString(), strSearchFilter), "Information");
                                        domainUser = ADSIHandle.GetObjectProperties(strSearchFilter, "mail;mailNickname;UserPrincipalName".Split(';'), "sAMAccountName", null, null, null, "DoWork");
                                        if (domainUser.Count > 0)
                                        {
                                            LogHandler.WriteToEventLog(string.Format("Type {0}; ID {1}; Account name {2} is in use", obType, htCCUUserAttr["cn"].ToString(), newAccountName), "Information");
                                            if (newAccountName.Length > 15)
                                                newAccountName = newAccountName.Substring(0, 15);
                                            newAccountName = string.Format("{0}{1}", newAccountName, Guid.NewGuid().ToString("N").Substring(0, 19)).Substring(0, 19);
                                            LogHandler.WriteToEventLog(string.Format("Type {0}; ID {1}; Account name changed to {2}", obType, htCCUUserAttr["cn"].ToString(), newAccountName), "Information");
                                            htCCUUserAttr["sAMAccountName"] = newAccountName;
                                        }
                                    }
                                }
                                try
                                {  // Remove reconcile related attributes.
                                    // As in the create case, this writes DomainName into the
                                    // shared upnSuffix field.
                                    upnSuffix = htCCUUserAttr["DomainName"].ToString();
                                    htCCUUserAttr.Remove("DomainName");
                                }
                                catch { ;}
                                // Unlike BI.CCU.Create, this always tests accountName@upnSuffix
                                // and always sets the UPN, so any UPN from the description is
                                // replaced. A taken UPN switches to newAccountName.
                                strSearchFilter = string.Format("(userPrincipalName={0}@{1})", EscapeLdapFilterValue(accountName), EscapeLdapFilterValue(upnSuffix));
                                domainUser = ADSIHandle.GetObjectProperties(strSearchFilter, "mail;mailNickname;UserPrincipalName".Split(';'), "sAMAccountName", null, null, null, "DoWork");
                                if (domainUser.Count > 0)
                                {
                                    htCCUUserAttr["UserPrincipalName"] = string.Format("{0}@{1}", newAccountName, upnSuffix);
                                }
                                else
                                {
                                    htCCUUserAttr["UserPrincipalName"] = string.Format("{0}@{1}", accountName, upnSuffix);
                                }
                                LogHandler.WriteToEventLog(string.Format("Type: {0}; ID: {1}; Set UserPrincipalName {2}", docStrDomain.SelectSingleNode("ProvisioningSyncDescription").InnerText, htCCUUserAttr["cn"].ToString(), htCCUUserAttr["UserPrincipalName"].ToString()), string.Empty);
                                // objectGUID is removed for the same reason as in the create case.
                                htCCUUserAttr.Remove("objectGUID");
                                // Same OU choice as in BI.CCU.Create, but the new entry is not
                                // read back, so the result text names no DN.
                                if (string.IsNullOrEmpty(targetOU) && !forceTargetOU)
                                {
                                    LogHandler.WriteToEventLog(string.Format("ID {0}; Source key {1}; OU {2}; Default OU {3}; Filter {4}; Type {5}; Create user", ID, strSourceKeyAttribute, strDomain, defaultOU, strSearchFilter, docStrDomain.SelectSingleNode("ProvisioningSyncDescription").InnerText), string.Empty);
                                    ADSIHandle.CreateUser(htCCUUserAttr["cn"].ToString(), htCCUUserAttr, defaultOU, strFilter);
                                    strResult = "API: Create user.";
                                }
                                else
                                {
                                    LogHandler.WriteToEventLog(string.Format("ID {0}; Source key {1}; OU {2}; Filter {3}; Type {4}; Create user", ID, strSourceKeyAttribute, targetOU, strSearchFilter, docStrDomain.SelectSingleNode("ProvisioningSyncDescription").InnerText), string.Empty);
                                    ADSIHandle.CreateUser(htCCUUserAttr["cn"].ToString(), htCCUUserAttr, targetOU, strFilter);
                                    strResult = "API: Create user.";
                                }
                                // The third argument combines the description's type text with the
                                // new user's cn.
                                NotifyInfoToMonitoring(strExceptionStatusTmp, "UPDATE", string.Format("{0}: {1}", docStrDomain.SelectSingleNode("ProvisioningSyncDescription").InnerText, htCCUUserAttr["cn"].ToString()), ID, strSourceKeyAttribute, strDomain, AuthID);
                            }
                            else
                            {
                                // Not found and not allowed to create: an IGNORE notification is
                                // sent and strResult stays empty.
                                LogHandler.WriteToEventLog(string.Format("ID {0}; Source key {1}; Domain {2}; Filter {3}; Type {4}; Cannot do anything", ID, strSourceKeyAttribute, strDomain, strSearchFilter, docStrDomain.SelectSingleNode("ProvisioningSyncDescription").InnerText), string.Empty);
                                NotifyInfoToMonitoring(strExceptionStatusTmp, "IGNORE", "Did not find the user in Active Directory.", ID, strSourceKeyAttribute, strDomain, AuthID);
                            }
                        }
                        // A type that matches no case leaves strResult empty and sends no
                        // notification.
                        break;
                    #endregion
                }
            }
            catch (Exception ex)
            {
                // Any exception from the AD workflow or the early checks returns its bare message.
                // The status argument is "fail" or "failed", depending on which case ran.
                strResult = ex.Message;
                NotifyInfoToMonitoring(strExceptionStatusTmp, "FAIL", ex.Message, ID, strSourceKeyAttribute, strDomain, AuthID);
            }
            // Reached after the switch or the outer catch. The Google, RDBMS and early-exit paths
            // return earlier.
            return strResult;
        }
        #endregion
    }
}
