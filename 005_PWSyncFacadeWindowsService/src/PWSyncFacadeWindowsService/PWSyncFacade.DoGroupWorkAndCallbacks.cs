/*
 * Serves sync requests that create, link, update or delete directory groups and users, and reports
 * every outcome to a monitoring endpoint. DoGroupWork decrypts its arguments, checks the licence
 * flags, looks the caller up through checkADUserProperty, then reads a Settings XML document from
 * strDomain: Migration/Direction picks the branch, Attributes supplies values, and GUID/Peer and
 * GUID/Legacy name the keys. Values are filtered against singleAuthKeyValue, renamed through
 * hsAdAttr and converted by ADSIHandle before the chosen branch acts through ADSIHandle and
 * PowerShellHandle. Every branch and the catch block call NotifyInfoToMonitoring, which opens a
 * new client for each message and logs its own failures instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Linq;
using System.Xml;
using FenleRo.Utils;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Assemblies;
using System.ServiceModel;

namespace PWSyncFacadeWindowsService
{
    public partial class PWSyncFacade : IPWSyncContactCallback, IPWSyncMonitoringContactCallback, IPWSyncFacade
    {
        #region SyncFacadeContact.cs

        /// <summary>
        /// Returns the new group's objectGUID for Group, the object's GUID key for Link, and
        /// "Deleted", "Updated" or "Created" for the other branches. It returns an empty string
        /// when the caller fails checkADUserProperty or the User target is skipped, and the
        /// exception message on any failure.
        /// </summary>
        public string DoGroupWork(string ID, string strSourceKeyAttribute, string strDomain, string AuthID)
        {
            string domain = null;
            string name = null;
            // Splits a domain\name form of AuthID.
            char[] charSeparators = new char[] { '\\' };
            string strReturn = string.Empty;

            // Starts as General, so a failure before the switch is still reported under a
            // category; each branch sets its own category before it can throw.
            string eventCategory = "General";
            LogHandler.WriteToEventLog(string.Empty, string.Empty);

            // Created here rather than in Delete or Update, so if GetOneObject throws and the
            // error is swallowed, htUser is still an empty table whose Count of 0 leads to "Object
            // not found".
            Hashtable htUser = new Hashtable();

            try
            {
                // Only a non-empty ID is decrypted; an empty ID is left as it is.
                if (!string.IsNullOrEmpty(ID))
                    ID = encryptHandle.Decrypt(ID, "<id-decryption-key>");

                // Backup clients pass only when the decrypted ID contains "guid" in any letter
                // case; otherwise a licensed install passes, and a timed licence is also checked
                // against the clock.
                if (PWSyncFacade.isBackupClient)
                {
                    if (ID.ToLower().IndexOf("guid") >= 0) { }
                    else throw new Exception("WinXP mode is mandatory for Account Creation group management");
                }
                else if (PWSyncFacade.isLicensed)
                {
                    if (PWSyncFacade.isTimedLicense)
                    {
                        // An expired licence stops the call before AuthID and strDomain are
                        // decrypted.
                        if (PWSyncFacade.licenseExpiry < DateTime.Now) { throw new Exception(string.Format("Service license has expired {0}", PWSyncFacade.licenseExpiry.ToString("yyyy/MM/dd HH:mm:ss"))); }

                        TimeSpan tsDiff = PWSyncFacade.licenseExpiry - DateTime.Now;
                        // With the expiry 10.5 days away, TotalDays is 10.5, below 14, so a
                        // warning is logged but the call goes on.
                        if (tsDiff.TotalDays < 14)
                        {
                            LogHandler.WriteToEventLog(string.Format("PWSync license expiration date is near {0}", PWSyncFacade.licenseExpiry.ToString("yyyy/MM/dd HH:mm:ss")), _Util.Eventlog_Category_Error);
                        }
                    }
                    else { }
                }
                else throw new Exception("No License");

                // AuthID is decrypted with no empty check, unlike ID and strDomain.
                AuthID = encryptHandle.Decrypt(AuthID, "<authid-decryption-key>");

                // After decryption strDomain holds the Settings XML that is parsed below, not a
                // domain name.
                if (!string.IsNullOrEmpty(strDomain))
                    strDomain = encryptHandle.Decrypt(strDomain, "<domain-decryption-key>");

                LogHandler.WriteToEventLog(string.Format("[MAIN]DoGroupWork:{0}", AuthID), string.Empty);

                name = string.Empty;
                domain = string.Empty;
                string[] authParts = AuthID.Split(charSeparators);

                bool isPass = false;
                if (AuthID.IndexOf('\\') > -1)
                {
                    name = authParts[1];
                    domain = "AccountStatus";
                    isPass = true;
                }
                if (AuthID.IndexOf('@') > -1)
                {
                    name = AuthID;
                    domain = LDAP_Util.AD_Property_UserPrincipalName;
                    isPass = true;
                }

                if (isPass)
                {
                    // The caller has to exist under the chosen property; otherwise the method
                    // returns an empty string without notifying monitoring.
                    bool loadflag = checkADUserProperty(domain, name);
                    if (!loadflag)
                    {
                        Exception ex = new Exception(string.Format("This user does not belong to Applicable Domain"));
                        return string.Empty;
                    }

                    XmlDocument _DB = new XmlDocument();

                    // LoadXml throws XmlException on malformed input, which the outer catch
                    // returns as the message.
                    _DB.LoadXml(strDomain);

                    // SelectSingleNode returns null for a missing path, so a document without
                    // Settings/Migration/Direction throws NullReferenceException here, and the
                    // catch reports it.
                    string strDomainType = _DB.SelectSingleNode("Settings/Migration/Direction").InnerText;

                    Hashtable ht_Users = new Hashtable();

                    // Settings/Attributes has to exist: its children are read in the loop below,
                    // and a null node throws there.
                    XmlNode nl_att = _DB.SelectSingleNode("Settings/Attributes");


                    // singleAuthKeyValue is a shared field grown in place, so AccountStatus,
                    // Description and the peer attribute name stay in it for later calls; the
                    // IndexOf checks keep each name from being added twice.
                    if (Array.IndexOf(singleAuthKeyValue, "AccountStatus") < 0)
                    {
                        Array.Resize(ref singleAuthKeyValue, singleAuthKeyValue.Length + 1);
                        singleAuthKeyValue[singleAuthKeyValue.Length - 1] = "AccountStatus";
                    }
                    if (Array.IndexOf(singleAuthKeyValue, "Description") < 0)
                    {
                        Array.Resize(ref singleAuthKeyValue, singleAuthKeyValue.Length + 1);
                        singleAuthKeyValue[singleAuthKeyValue.Length - 1] = "Description";
                    }
                    if (Array.IndexOf(singleAuthKeyValue, _DB.SelectSingleNode("Settings/GUID/Peer").InnerText) < 0)
                    {
                        Array.Resize(ref singleAuthKeyValue, singleAuthKeyValue.Length + 1);
                        singleAuthKeyValue[singleAuthKeyValue.Length - 1] = _DB.SelectSingleNode("Settings/GUID/Peer").InnerText;
                    }

                    // Each child element of Settings/Attributes is one attribute: the element name
                    // is the source name and the trimmed text the value. HtmlDecode runs after XML
                    // parsing, so text written as &amp;lt; in the XML ends up as <.
                    foreach (XmlNode _nl in nl_att.ChildNodes)
                    {
                        string val = System.Web.HttpUtility.HtmlDecode(_nl.InnerText.Trim());
                        // Names not in singleAuthKeyValue are only logged as removed. Names with
                        // an hsAdAttr entry are stored under the mapped directory name; without
                        // one, the value is kept under its own name when the literal
                        // "AccountStatus Description" contains that name or the name equals the
                        // peer name.
                        if (Array.IndexOf(singleAuthKeyValue, _nl.Name.Trim()) > -1)
                        {
                            string mapedname = _nl.Name;
                            if (hsAdAttr[mapedname] != null)
                            {
                                mapedname = hsAdAttr[mapedname].ToString();

                                // Hashtable.Add throws ArgumentException when two source elements
                                // map to the same name, which ends the call through the catch.
                                ht_Users.Add(mapedname, val);
                                LogHandler.WriteToEventLog(string.Format("[{0}]{1} will convert {2} to {3}({4})", _DB.SelectSingleNode("Settings/Migration/Direction").InnerText, ID, _nl.Name, val, mapedname), string.Empty);
                            }
                            else
                            {
                                if ("AccountStatus Description".IndexOf(mapedname) > -1)
                                {
                                    ht_Users.Add(mapedname, val);
                                }
                                else if (_DB.SelectSingleNode("Settings/GUID/Peer").InnerText == mapedname)
                                {
                                    ht_Users.Add(mapedname, val);
                                }
                                LogHandler.WriteToEventLog(string.Format("[{0}]{1} will ignore {2}:{3}", _DB.SelectSingleNode("Settings/Migration/Direction").InnerText, ID, _nl.Name, val), string.Empty);
                            }
                        }
                        else
                        {
                            LogHandler.WriteToEventLog(string.Format("[{0}]{1} will remove {2}:{3}", _DB.SelectSingleNode("Settings/Migration/Direction").InnerText, ID, _nl.Name, val), string.Empty);
                        }
                    }

                    // The decrypted ID always ends up under destDomainAccountAttr, replacing any
                    // value copied from the attributes.
                    if (ht_Users[destDomainAccountAttr] != null)
                    {
                        ht_Users[destDomainAccountAttr] = ID;
                    }
                    else
                    {
                        ht_Users.Add(destDomainAccountAttr, ID);
                    }

                    // Each conversion returns the table used from here on, so all later lookups
                    // see the objectGUID and objectSid values as converted.
                    ht_Users = ADSIHandle.ConvertToOrgValue("objectGUID", ht_Users, s_ldapPath, targetOU, false);
                    ht_Users = ADSIHandle.ConvertToOrgValue("objectSid", ht_Users, destDomainAccountAttr, targetOU, true);

                    string ObjDN = string.Empty;

                    Hashtable htDupUser = new Hashtable();
                    string searchFilter = string.Empty;
                    string searchKey = string.Empty;
                    string strReqPID = string.Empty;
                    string strObjectKey = string.Empty;

                    // One PowerShellHandle serves the whole call; UpdateAttributes applies
                    // actionTemplate to the table and returns the table the branch continues with.
                    PowerShellHandle psh = new PowerShellHandle();
                    // A Direction other than Group, Link, Delete, Update or User matches no case,
                    // so the method returns an empty string with no monitoring notice.
                    switch (strDomainType)
                    {
                        case "Group":
                            eventCategory = _Util.Eventlog_Category_Group;

                            // operationModes is read by position: 6 gates creating and linking, 7
                            // deleting and 8 updating, and "-" disables that operation; the User
                            // branch also needs "A" at 6 before it creates.
                            if (operationModes[6] == "-")
                            {
                                throw new Exception("This method can not be handled because of disallowd");
                            }

                            // AccountStatus is read before and after the template, so a collision
                            // is handled differently depending on whether the template changed it.
                            string strPid = ht_Users["AccountStatus"].ToString();
                            ht_Users = psh.UpdateAttributes(actionTemplate, ht_Users);
                            string strReID = ht_Users["AccountStatus"].ToString();

                            ObjDN = string.Format("(AccountStatus={0})", EscapeLdapFilterValue(strPid));
                            // Description has to be present after the template, because it is read
                            // here and later used as the group name at creation.
                            LogHandler.WriteToEventLog(string.Format("ObjectParentDomain= {0},target ID={1},objectDN={2}", strDomainType, ht_Users["Description"].ToString(), ObjDN), "Migration");

                            // Any hit means the pre-template AccountStatus is already taken in the
                            // directory.
                            htDupUser = ADSIHandle.GetObjectProperties(ObjDN, "AccountStatus;Description".Split(';'), "AccountStatus", null, null, null, LDAP_Util.AD_Property_SIDHistory);
                            if (htDupUser.Count > 0)
                            {
                                LogHandler.WriteToEventLog(string.Format("[Migrating] duplicate SID={0},target ID={1},srouce PID={2}", strDomainType, ht_Users["Description"].ToString(), strPid), "Migration");

                                // More than one hit for one key stops the call with the
                                // duplicate-object message.
                                if (htDupUser.Count > 1)
                                {
                                    throw new Exception(_Util.CommonErrorMessage_DupGroup);
                                }
                                //************* 下記の１文を設定すると同一の値の問題が無くなる
                                if (strPid == strReID)
                                {
                                    // Builds a new 19-character key from at most 15 characters of
                                    // the old key plus hex from a new GUID, cut to 19. For
                                    // "GRP-SALES" (9 characters) the result is "GRP-SALES"
                                    // followed by the first 10 hex digits of the GUID; a key of 16
                                    // or more characters keeps 15 and gains 4.
                                    if (strReID.Length > 15) { strReID = strReID.Substring(0, 15); }
                                    strReID = string.Format("{0}{1}", strReID, Guid.NewGuid().ToString("N").Substring(0, 19)).Substring(0, 19);
                                    LogHandler.WriteToEventLog(string.Format("[Migrating]{3}:target ID={1}, source PID={2}, PEX.Attribute['objectGUID'].Contact.UniqueID={0}", strDomainType, ht_Users["Description"].ToString(), ht_Users["AccountStatus"].ToString(), strReID, ObjDN), "Migration");
                                    ht_Users["AccountStatus"] = strReID;
                                }
                                else
                                {
                                    // When the template changed the key, the changed key is
                                    // checked as well, and only a second collision brings in the
                                    // random suffix.
                                    ObjDN = string.Format("(AccountStatus={0})", EscapeLdapFilterValue(strReID));
                                    LogHandler.WriteToEventLog(string.Format("[Retry] ObjectParentDomain= {0},target ID={1},objectDN={2}", strDomainType, ht_Users["Description"].ToString(), ObjDN), "Migration");

                                    htDupUser = ADSIHandle.GetObjectProperties(ObjDN, "AccountStatus;Description".Split(';'), "AccountStatus", null, null, null, LDAP_Util.AD_Property_SIDHistory);
                                    if (htDupUser.Count > 0)
                                    {
                                        LogHandler.WriteToEventLog(string.Format("[Retry Migrating] duplicate SID={0},target ID={1},srouce PID={2}", strDomainType, ht_Users["Description"].ToString(), strReID), "Migration");
                                        if (strReID.Length > 15) { strReID = strReID.Substring(0, 15); }
                                        strReID = string.Format("{0}{1}", strReID, Guid.NewGuid().ToString("N").Substring(0, 19)).Substring(0, 19);
                                        LogHandler.WriteToEventLog(string.Format("[Retry Migrating]{0}:target ID={1}, PEX.Attribute['objectGUID'].Contact.UniqueID={2}", strDomainType, ht_Users["Description"].ToString(), strReID), "Migration");
                                        ht_Users["AccountStatus"] = strReID;
                                    }
                                }
                            }

                            // Without a target OU and with forceTargetOU off, the group is created
                            // in defaultOU; when forceTargetOU is set, targetOU is used as the
                            // parent whatever its value.
                            if (String.IsNullOrEmpty(targetOU) && !forceTargetOU)
                            {
                                LogHandler.WriteToEventLog(string.Format("Create Group; SourceID={0}; TargetID={1}. DomainName={2}, Organizational unit={3} ObjectDN={4} Parent={5}", ID, strSourceKeyAttribute, targetOU, defaultOU, ObjDN, strDomainType), string.Empty);

                                DirectoryEntry newGroup = ADSIHandle.CreateGroup(ht_Users["Description"].ToString(), ht_Users, defaultOU);

                                // The objectGUID read from the entry that CreateGroup returns is
                                // the result of this branch.
                                strReturn = string.Format("{0}", newGroup.Properties[LDAP_Util.AD_Property_ObjectGuid].Value.ToString());
                            }
                            else 
                            {
                                LogHandler.WriteToEventLog(string.Format("Create Group; SourceID={0}; TargetID={1}. DomainName={2}, ObjectDN={3} Parent={4}", ID, strSourceKeyAttribute, targetOU, ObjDN, strDomainType), string.Empty);

                                DirectoryEntry newGroup = ADSIHandle.CreateGroup(ht_Users["Description"].ToString(), ht_Users, targetOU);

                                strReturn = string.Format("{0}", newGroup.Properties[LDAP_Util.AD_Property_ObjectGuid].Value.ToString());
                            }

                            NotifyInfoToMonitoring(eventCategory, _Util.PWSyncMonitoringNotify_Syncing, _Util.PWSyncMonitoringMessage_Created, ID, strSourceKeyAttribute, strDomain, AuthID);

                            break;
                        case "Link":
                            eventCategory = _Util.Eventlog_Category_Group;

                            if (operationModes[6] == "-")
                            {
                                throw new Exception("This method can not be handled because of disallowd");
                            }

                            if (string.IsNullOrEmpty(ID))
                            {
                                throw new Exception("Unknown object - A target object should be identified with objectGUID");
                            }

                            // Link finds the existing object whose peer attribute equals the
                            // incoming peer value, then writes the ID onto it under
                            // destDomainAccountAttr.
                            strReqPID = _DB.SelectSingleNode("Settings/GUID/Peer").InnerText;
                            string strTargetPID = ht_Users[strReqPID].ToString();
                            ObjDN = string.Format("({0}={1})", strReqPID, EscapeLdapFilterValue(strTargetPID));
                            searchFilter = "AccountStatus;objectGUID";
                            // Adds the peer attribute to the requested properties; for example, a
                            // peer of "employeeID" gives "AccountStatus;objectGUID;employeeID",
                            // and the results are then looked up by the peer value.
                            if (searchFilter.IndexOf(strReqPID) < 0)
                            {
                                searchFilter = string.Format("{0};{1}", searchFilter, strReqPID);
                            }
                            htDupUser = ADSIHandle.GetObjectProperties(ObjDN, searchFilter.Split(';'), strReqPID, null, null, targetOU, adServerName);
                            if (htDupUser.Count > 0)
                            {
                                if (htDupUser.Count > 1)
                                {
                                    throw new Exception(_Util.CommonErrorMessage_DupGroup);
                                }
                            }
                            else
                            {
                                throw new Exception("Target object not found");
                            }

                            // Each result entry is itself a table of the requested properties,
                            // keyed in the outer table by the value that was searched for.
                            strObjectKey = ((Hashtable)htDupUser[strTargetPID])["AccountStatus"].ToString();
                            // protectedAccounts lists AccountStatus values that are never to be
                            // changed; a match stops the call before anything is written.
                            if (protectedAccounts.Where(s => s == strObjectKey).ToArray().Length > 0)
                            {
                                throw new Exception("This object is excluded from synchronization");
                            }

                            searchKey = ((Hashtable)htDupUser[strTargetPID])[LDAP_Util.AD_Property_ObjectGuid].ToString();
                            // Only the ID is written back, in a fresh table, so linking leaves
                            // every other attribute of the object as it was.
                            ht_Users = new Hashtable();
                            ht_Users.Add(destDomainAccountAttr, ID);
                            ADSIHandle.SetObject(searchKey, ht_Users);

                            strReturn = string.Format("{0}", searchKey);

                            NotifyInfoToMonitoring(eventCategory, _Util.PWSyncMonitoringNotify_Syncing, "Linked", ID, strSourceKeyAttribute, strDomain, AuthID);
                            break;
                        case "Delete":
                            eventCategory = _Util.Eventlog_Category_Group;

                            if (operationModes[7] == "-")
                            {
                                throw new Exception("This method can not be handled because of disallowd");
                            }

                            // Delete and Update address the object by the Settings/GUID/Legacy
                            // value, which both GetOneObject and DeleteObject receive as the key.
                            searchKey = _DB.SelectSingleNode("Settings/GUID/Legacy").InnerText;
                            strReqPID = _DB.SelectSingleNode("Settings/GUID/Peer").InnerText;
                            // A failed lookup is swallowed, so a missing object falls through to
                            // "Object not found" with htUser still empty.
                            try
                            {
                                string deleteFilter = "AccountStatus;objectGUID";
                                if (deleteFilter.IndexOf(strReqPID) < 0)
                                {
                                    deleteFilter = string.Format("{0};{1}", deleteFilter, strReqPID);
                                }
                                htUser = ADSIHandle.GetOneObject(searchKey, deleteFilter.Split(';'));
                            }
                            catch
                            {
                            }

                            if (htUser.Count > 0)
                            {
                                strObjectKey = htUser["AccountStatus"].ToString();
                                LogHandler.WriteToEventLog(string.Format("Delete Object check; SourceID={0}; TargetID={1}. DomainName={2}, ObjectDN={3} Account={4} Parent={5}", ID, strSourceKeyAttribute, targetOU, ObjDN, strObjectKey, strDomainType), string.Empty);
                                if (protectedAccounts.Where(s => s == strObjectKey).ToArray().Length > 0)
                                {
                                    throw new Exception("This object is excluded from synchronization");
                                }
                                // A deletion needs the object's stored peer value to be present
                                // and equal to the incoming one; Convert.ToString turns a null
                                // into an empty string, so a missing value counts as empty in both
                                // tests.
                                if (string.IsNullOrEmpty(Convert.ToString(htUser[strReqPID])))
                                {
                                    throw new Exception("Peer ID of the target object is empty");
                                }
                                if (Convert.ToString(htUser[strReqPID]) != Convert.ToString(ht_Users[strReqPID]))
                                {
                                    throw new Exception("Peer ID of the target object does not match");
                                }

                                LogHandler.WriteToEventLog(string.Format("Delete Object; SourceID={0}; TargetID={1}. DomainName={2}, ObjectDN={3} Target={4} Parent={5}", ID, strSourceKeyAttribute, targetOU, ObjDN, searchKey, strDomainType), string.Empty);
                                ADSIHandle.DeleteObject(searchKey);

                                strReturn = "Deleted";

                                NotifyInfoToMonitoring(eventCategory, _Util.PWSyncMonitoringNotify_Syncing, "Deleted", ID, strSourceKeyAttribute, strDomain, AuthID);
                            }
                            else
                            {
                                throw new Exception("Object not found");
                            }
                            break;
                        case "Update":
                            eventCategory = _Util.Eventlog_Category_Group;

                            if (operationModes[8] == "-")
                            {
                                throw new Exception("This method can not be handled because of disallowd");
                            }

                            searchKey = _DB.SelectSingleNode("Settings/GUID/Legacy").InnerText;
                            // As in Delete, a failed lookup leaves htUser empty and ends in
                            // "Object not found".
                            try
                            {
                                htUser = ADSIHandle.GetOneObject(searchKey, "AccountStatus;objectGUID".Split(';'));
                            }
                            catch
                            {
                            }

                            if (htUser.Count > 0)
                            {
                                strObjectKey = htUser["AccountStatus"].ToString();
                                if (protectedAccounts.Where(s => s == strObjectKey).ToArray().Length > 0)
                                {
                                    throw new Exception("This object is excluded from synchronization");
                                }

                                // The template is applied first; then the peer value,
                                // AccountStatus and the LDAP_Util.AD_Property_UserPrincipalName
                                // key are dropped, so an update never rewrites those attributes.
                                ht_Users = psh.UpdateAttributes(actionTemplate, ht_Users);
                                ht_Users.Remove(_DB.SelectSingleNode("Settings/GUID/Peer").InnerText);
                                ht_Users.Remove("AccountStatus");
                                ht_Users.Remove(LDAP_Util.AD_Property_UserPrincipalName);

                                ADSIHandle.SetObject(searchKey, ht_Users);

                                strReturn = "Updated";

                                NotifyInfoToMonitoring(eventCategory, _Util.PWSyncMonitoringNotify_Syncing, _Util.PWSyncMonitoringMessage_Updated, ID, strSourceKeyAttribute, strDomain, AuthID);
                            }
                            else
                            {
                                throw new Exception("Object not found");
                            }
                            break;
                        case "User":
                            eventCategory = _Util.Eventlog_Category_User;

                            bool isAllowed = false;
                            string strTargetDomain = _DB.SelectSingleNode("Settings/Domain/Target").InnerText;
                            // Each sourceSystems entry is split on '-' and its second part
                            // compared case-insensitively with Settings/Domain/Target; "SRC-corp"
                            // allows a target of "CORP". Entries without '-' never match, and any
                            // part after a second '-' is not compared.
                            foreach (string strAllowed in sourceSystems)
                            {
                                if (strAllowed.Split('-').Length > 1)
                                {
                                    if (strAllowed.Split('-')[1].ToLower() == strTargetDomain.ToLower())
                                    {
                                        isAllowed = true;
                                        break;
                                    }
                                }
                            }
                            if (!isAllowed)
                            {
                                throw new Exception(string.Format("Domain {0} is not allowed", strTargetDomain));
                            }

                            // The user's target is looked up by the decrypted ID under
                            // destDomainAccountAttr, within targetOU on adServerName.
                            ObjDN = string.Format("({0}={1})", destDomainAccountAttr, EscapeLdapFilterValue(ID));
                            searchFilter = "AccountStatus;objectGUID";
                            if (searchFilter.IndexOf(destDomainAccountAttr) < 0)
                            {
                                searchFilter = string.Format("{0};{1}", searchFilter, destDomainAccountAttr);
                            }
                            htDupUser = ADSIHandle.GetObjectProperties(ObjDN, searchFilter.Split(';'), destDomainAccountAttr, null, null, targetOU, adServerName);
                            if (htDupUser.Count > 0)
                            {
                                // An existing match turns into an update, so it is gated by
                                // position 8 even though the branch itself needs no mode.
                                if (operationModes[8] == "-")
                                {
                                    throw new Exception("This method can not be handled because of disallowd");
                                }
                                if (htDupUser.Count > 1)
                                {
                                    throw new Exception(_Util.CommonErrorMessage_DupGroup);
                                }
                                // Results are keyed by the ID value that was searched for.
                                searchKey = ((Hashtable)htDupUser[ID])[LDAP_Util.AD_Property_ObjectGuid].ToString();
                                strObjectKey = ((Hashtable)htDupUser[ID])["AccountStatus"].ToString();
                                if (protectedAccounts.Where(s => s == strObjectKey).ToArray().Length > 0)
                                {
                                    throw new Exception("This object is excluded from synchronization");
                                }

                                ht_Users = psh.UpdateAttributes(actionTemplate, ht_Users);
                                ht_Users.Remove(_DB.SelectSingleNode("Settings/GUID/Peer").InnerText);
                                ht_Users.Remove("AccountStatus");
                                ht_Users.Remove(LDAP_Util.AD_Property_UserPrincipalName);

                                ADSIHandle.SetObject(searchKey, ht_Users);

                                strReturn = "Updated";

                                NotifyInfoToMonitoring(eventCategory, _Util.PWSyncMonitoringNotify_Syncing, "[INFO][OPT]" + _Util.PWSyncMonitoringMessage_Updated, ID, strSourceKeyAttribute, strDomain, AuthID);
                            }
                            else
                            {
                                // Creates the target only when operationModes[6] and
                                // Settings/Migration/AutoCreateTarget are both "A"; otherwise the
                                // missing target is logged and reported as Skipped, and the result
                                // stays empty.
                                if (operationModes[6] == "A" && _DB.SelectSingleNode("Settings/Migration/AutoCreateTarget").InnerText == "A")
                                {
                                    // Same collision handling as the Group branch, except that a
                                    // first collision with a changed key is not logged before the
                                    // retry.
                                    strPid = ht_Users["AccountStatus"].ToString();
                                    ht_Users = psh.UpdateAttributes(actionTemplate, ht_Users);
                                    strReID = ht_Users["AccountStatus"].ToString();

                                    ObjDN = string.Format("(AccountStatus={0})", EscapeLdapFilterValue(strPid));
                                    LogHandler.WriteToEventLog(string.Format("ObjectParentDomain= {0},target ID={1},objectDN={2}", strDomainType, ht_Users["Description"].ToString(), ObjDN), "Migration");

                                    htDupUser = ADSIHandle.GetObjectProperties(ObjDN, "AccountStatus;Description".Split(';'), "AccountStatus", null, null, null, LDAP_Util.AD_Property_SIDHistory);
                                    if (htDupUser.Count > 0)
                                    {
                                        //************* 下記の１文を設定すると同一の値の問題が無くなる
                                        if (strPid == strReID)
                                        {
                                            if (strReID.Length > 15) { strReID = strReID.Substring(0, 15); }
                                            strReID = string.Format("{0}{1}", strReID, Guid.NewGuid().ToString("N").Substring(0, 19)).Substring(0, 19);
                                            LogHandler.WriteToEventLog(string.Format("[Migrating]{3}:target ID={1}, source PID={2}, PEX.Attribute['objectGUID'].Contact.UniqueID={0}", _DB.SelectSingleNode("Settings/Migration/Direction").InnerText, ht_Users["Description"].ToString(), strPid, strReID, ObjDN), "Migration");
                                            ht_Users["AccountStatus"] = strReID;
                                        }
                                        else
                                        {
                                            ObjDN = string.Format("(AccountStatus={0})", EscapeLdapFilterValue(strReID));
                                            LogHandler.WriteToEventLog(string.Format("[Retry] ObjectParentDomain= {0},target ID={1},objectDN={2}", strDomainType, ht_Users["Description"].ToString(), ObjDN), "Migration");

                                            htDupUser = ADSIHandle.GetObjectProperties(ObjDN, "AccountStatus;Description".Split(';'), "AccountStatus", null, null, null, LDAP_Util.AD_Property_SIDHistory);
                                            if (htDupUser.Count > 0)
                                            {
                                                LogHandler.WriteToEventLog(string.Format("[Retry Migrating] duplicate SID={0},target ID={1},srouce PID={2}", strDomainType, ht_Users["Description"].ToString(), strReID), "Migration");
                                                if (strReID.Length > 15) { strReID = strReID.Substring(0, 15); }
                                                strReID = string.Format("{0}{1}", strReID, Guid.NewGuid().ToString("N").Substring(0, 19)).Substring(0, 19);
                                                LogHandler.WriteToEventLog(string.Format("[Retry Migrating]{0}:target ID={1}, PEX.Attribute['objectGUID'].Contact.UniqueID={2}", strDomainType, ht_Users["Description"].ToString(), strReID), "Migration");
                                                ht_Users["AccountStatus"] = strReID;
                                            }
                                        }
                                    }

                                    if (String.IsNullOrEmpty(targetOU) && !forceTargetOU)
                                    {
                                        LogHandler.WriteToEventLog(string.Format("Create Group; SourceID={0}; TargetID={1}. DomainName={2}, Organizational unit={3} ObjectDN={4} Parent={5}", ID, strSourceKeyAttribute, strDomain, defaultOU, ObjDN, _DB.SelectSingleNode("Settings/Migration/Direction").InnerText), string.Empty);

                                        ADSIHandle.CreateGroup(ht_Users["Description"].ToString(), ht_Users, defaultOU);

                                        // Unlike the Group branch, this returns "Created" rather
                                        // than the new objectGUID.
                                        strReturn = "Created";
                                    }
                                    else 
                                    {
                                        LogHandler.WriteToEventLog(string.Format("Create Group; SourceID={0}; TargetID={1}. DomainName={2}, ObjectDN={3} Parent={4}", ID, strSourceKeyAttribute, targetOU, ObjDN, _DB.SelectSingleNode("Settings/Migration/Direction").InnerText), string.Empty);

                                        ADSIHandle.CreateGroup(ht_Users["Description"].ToString(), ht_Users, targetOU);

                                        strReturn = "Created";
                                    }

                                    NotifyInfoToMonitoring(eventCategory, _Util.PWSyncMonitoringNotify_Syncing, string.Format("[INFO][OPT]Created {0}:{1}", _DB.SelectSingleNode("Settings/Migration/Direction").InnerText, ht_Users["Description"].ToString()), ID, strSourceKeyAttribute, strDomain, AuthID);
                                }
                                else
                                {
                                    LogHandler.WriteToEventLog(string.Format("[SKIP]Target not found. SourceID={0}; TargetID={1}. Domain={2} ObjectDN={3} Direction={4}", ID, strSourceKeyAttribute, strDomain, ObjDN, _DB.SelectSingleNode("Settings/Migration/Direction").InnerText), string.Empty);
                                    NotifyInfoToMonitoring(eventCategory, _Util.PWSyncMonitoringNotify_Skipped, "Error:Target not found", ID, strSourceKeyAttribute, strDomain, AuthID);
                                }
                            }
                            break;
                    }
                }
                else
                {
                    new Exception("No License");
                }

            }
            catch (Exception ex)
            {
                // Any failure is returned as its message text, in the same string as success
                // values, and reported with the Error status. The arguments reported here are in
                // whatever state they had reached: decrypted if the failure came after their
                // decryption, still encrypted if it came before.
                strReturn = ex.Message;
                NotifyInfoToMonitoring(eventCategory, _Util.PWSyncMonitoringNotify_Error, ex.Message, ID, strSourceKeyAttribute, strDomain, AuthID);
            }

            return strReturn;
        }

        /// <summary>
        /// Ignores its arguments and returns the shared testsitename field.
        /// </summary>
        public string getSiteName(string ID, string strSourceKeyAttribute, string strDomain, string AuthID)
        {
            return testsitename;
        }
        /// <summary>
        /// Callback handlers with empty bodies: anything delivered through them is discarded.
        /// </summary>
        public void OnPasswordReceived(string UserName, string Password, string Key, string Domain, string AuthID)
        {

        }
        public void OnEventReceived(string Category, string Status, string Message, string UserName, string Key, string Domain, string AuthID)
        {

        }
        public void OnCustomPasswordReceived(string UserName, string Password, string Key, string Domain, string AuthID)
        {

        }
        #endregion


        /// <summary>
        /// Sends one notice per call over a new net.tcp client to monitorAddress. Any failure is
        /// written to the event log instead of thrown, so reporting never changes the result of
        /// DoGroupWork.
        /// </summary>
        public void NotifyInfoToMonitoring(string Category, string Status, string Message, string UserName, string Key, string Domain, string AuthID)
        {
            EndpointAddress eventendPoint = null;
            NetTcpBinding binding = null;
            PWSyncMonitoringContactClient client = null;
            try
            {
                // EndpointAddress throws on a null or malformed monitorAddress; that failure also
                // reaches only the event log.
                eventendPoint = new EndpointAddress(PWSyncFacade.monitorAddress);
                binding = new NetTcpBinding(SecurityMode.None);
                // A monitor that does not answer holds the call for up to 60 seconds of send time
                // before the catch logs the timeout.
                binding.CloseTimeout = new TimeSpan(0, 0, 60);
                binding.SendTimeout = new TimeSpan(0, 0, 60);
                // Size limits are raised to int.MaxValue so that long messages are not rejected by
                // the binding's quotas.
                binding.MaxReceivedMessageSize = int.MaxValue;
                binding.ReaderQuotas.MaxArrayLength = int.MaxValue;
                binding.ReaderQuotas.MaxBytesPerRead = int.MaxValue;
                binding.ReaderQuotas.MaxDepth = int.MaxValue;
                binding.ReaderQuotas.MaxNameTableCharCount = int.MaxValue;
                binding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
                // The reliable-session settings take effect only when reliable sessions are
                // enabled on the binding.
                binding.ReliableSession?.InactivityTimeout = TimeSpan.MaxValue;
                binding.ReceiveTimeout = new TimeSpan(0, 0, 60);
                binding.ReliableSession?.Ordered = true;

                // InstanceContext(this) makes this facade the callback object of the duplex
                // contract, so any callback from monitoring lands in this object's callback
                // methods.
                client = new PWSyncMonitoringContactClient(new InstanceContext(this), binding, eventendPoint);
                client.NotifyToMonitoring(Category, Status, Message, UserName, Key, Domain, AuthID);
            }
            catch (Exception ex)
            {
                LogHandler.WriteToEventLog(string.Format("Notification Error EventReceived:{0}", ex.Message), _Util.Eventlog_Category_Error);
            }
            finally
            {
                if (client != null)
                {
                    try
                    {
                        // Only an opened client is closed; Close can throw on a faulted channel,
                        // and then Abort releases it.
                        if (client.State == CommunicationState.Opened)
                        {
                            client.Close();
                        }
                    }
                    catch (Exception)
                    {
                        client.Abort();
                    }
                }
            }
        }
    }
}
