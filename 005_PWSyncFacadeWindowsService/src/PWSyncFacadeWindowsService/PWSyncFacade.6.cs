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

        public string DoGroupWork(string ID, string strSourceKeyAttribute, string strDomain, string AuthID)
        {
            string domain = null;
            string name = null;
            char[] charSeparators = new char[] { '\\' };
            string strReturn = string.Empty;

            string eventCategory = "General";
            _Log.W_ApplicationLog(string.Empty, string.Empty);

            Hashtable htUser = new Hashtable();

            try
            {
                if (!string.IsNullOrEmpty(ID))
                    ID = eh.Decrypt(ID, "<id-decryption-key>");

                if (PWSyncFacade.isValidated)
                {
                    if (ID.ToLower().IndexOf("guid") >= 0) { }
                    else throw new Exception("WinXP mode is mandatory for Account Creation group management");
                }
                else if (PWSyncFacade.bHARecovery)
                {
                    if (PWSyncFacade.bIsCM_Mode)
                    {
                        if (PWSyncFacade.dtEOL < DateTime.Now) { throw new Exception(string.Format("Service license has expired {0}", PWSyncFacade.dtEOL.ToString("yyyy/MM/dd HH:mm:ss"))); }

                        TimeSpan tsDiff = PWSyncFacade.dtEOL - DateTime.Now;
                        if (tsDiff.TotalDays < 14)
                        {
                            _Log.W_ApplicationLog(string.Format("PWSync license expiration date is near {0}", PWSyncFacade.dtEOL.ToString("yyyy/MM/dd HH:mm:ss")), _Util.Eventlog_Category_Error);
                        }
                    }
                    else { }
                }
                else throw new Exception("No License");

                AuthID = eh.Decrypt(AuthID, "<authid-decryption-key>");

                if (!string.IsNullOrEmpty(strDomain))
                    strDomain = eh.Decrypt(strDomain, "<domain-decryption-key>");

                _Log.W_ApplicationLog(string.Format("[MAIN]DoGroupWork:{0}", AuthID), string.Empty);

                name = string.Empty;
                domain = string.Empty;
                string[] r_ = AuthID.Split(charSeparators);

                bool isPass = false;
                if (AuthID.IndexOf('\\') > -1)
                {
                    name = r_[1];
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
                    bool loadflag = CheckADMembership(domain, name);
                    if (!loadflag)
                    {
                        Exception ex = new Exception(string.Format("This user does not belong to Applicable Domain"));
                        return string.Empty;
                    }

                    XmlDocument _DB = new XmlDocument();

                    _DB.LoadXml(strDomain);

                    string strDomainType = _DB.SelectSingleNode("Settings/Migration/Direction").InnerText;

                    Hashtable ht_Users = new Hashtable();

                    XmlNode nl_att = _DB.SelectSingleNode("Settings/Attributes");


                    if (Array.IndexOf(sa_UserAttributes_Remove, "AccountStatus") < 0)
                    {
                        Array.Resize(ref sa_UserAttributes_Remove, sa_UserAttributes_Remove.Length + 1);
                        sa_UserAttributes_Remove[sa_UserAttributes_Remove.Length - 1] = "AccountStatus";
                    }
                    if (Array.IndexOf(sa_UserAttributes_Remove, "Description") < 0)
                    {
                        Array.Resize(ref sa_UserAttributes_Remove, sa_UserAttributes_Remove.Length + 1);
                        sa_UserAttributes_Remove[sa_UserAttributes_Remove.Length - 1] = "Description";
                    }
                    if (Array.IndexOf(sa_UserAttributes_Remove, _DB.SelectSingleNode("Settings/GUID/Peer").InnerText) < 0)
                    {
                        Array.Resize(ref sa_UserAttributes_Remove, sa_UserAttributes_Remove.Length + 1);
                        sa_UserAttributes_Remove[sa_UserAttributes_Remove.Length - 1] = _DB.SelectSingleNode("Settings/GUID/Peer").InnerText;
                    }

                    foreach (XmlNode _nl in nl_att.ChildNodes)
                    {
                        string val = System.Web.HttpUtility.HtmlDecode(_nl.InnerText.Trim());
                        if (Array.IndexOf(sa_UserAttributes_Remove, _nl.Name.Trim()) > -1)
                        {
                            string mapedname = _nl.Name;
                            if (ht_AttMap[mapedname] != null)
                            {
                                mapedname = ht_AttMap[mapedname].ToString();

                                ht_Users.Add(mapedname, val);
                                _Log.W_ApplicationLog(string.Format("[{0}]{1} will convert {2} to {3}({4})", _DB.SelectSingleNode("Settings/Migration/Direction").InnerText, ID, _nl.Name, val, mapedname), string.Empty);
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
                                _Log.W_ApplicationLog(string.Format("[{0}]{1} will ignore {2}:{3}", _DB.SelectSingleNode("Settings/Migration/Direction").InnerText, ID, _nl.Name, val), string.Empty);
                            }
                        }
                        else
                        {
                            _Log.W_ApplicationLog(string.Format("[{0}]{1} will remove {2}:{3}", _DB.SelectSingleNode("Settings/Migration/Direction").InnerText, ID, _nl.Name, val), string.Empty);
                        }
                    }

                    if (ht_Users[s_key] != null)
                    {
                        ht_Users[s_key] = ID;
                    }
                    else
                    {
                        ht_Users.Add(s_key, ID);
                    }

                    ht_Users = ADSIHandle.ConvertToOrgValue("objectGUID", ht_Users, s_ldapPath, s_domainName, false);
                    ht_Users = ADSIHandle.ConvertToOrgValue("objectSid", ht_Users, s_key, s_domainName, true);

                    string ObjDN = string.Empty;

                    Hashtable htDupUser = new Hashtable();
                    string searchFilter = string.Empty;
                    string searchKey = string.Empty;
                    string strReqPID = string.Empty;
                    string strObjectKey = string.Empty;

                    PowerShellHandle psh = new PowerShellHandle();
                    switch (strDomainType)
                    {
                        case "Group":
                            eventCategory = _Util.Eventlog_Category_Group;

                            if (sa_PossibleAssignments[6] == "-")
                            {
                                throw new Exception("This method can not be handled because of disallowd");
                            }

                            string strPid = ht_Users["AccountStatus"].ToString();
                            ht_Users = psh.UpdateAttributes(s_powershell_exec, ht_Users);
                            string strReID = ht_Users["AccountStatus"].ToString();

                            ObjDN = string.Format("{0}", strPid);
                            _Log.W_ApplicationLog(string.Format("ObjectParentDomain= {0},target ID={1},objectDN={2}", strDomainType, ht_Users["Description"].ToString(), ObjDN), "Migration");

                            htDupUser = ADSIHandle.GetObjectProperties(ObjDN, "AccountStatus Description".Split(';'), "AccountStatus", null, null, null, LDAP_Util.AD_Property_SIDHistory);
                            if (htDupUser.Count > 0)
                            {
                                _Log.W_ApplicationLog(string.Format("[Migrating] duplicate SID={0},target ID={1},srouce PID={2}", strDomainType, ht_Users["Description"].ToString(), strPid), "Migration");

                                if (htDupUser.Count > 1)
                                {
                                    throw new Exception(_Util.CommonErrorMessage_DupGroup);
                                }
                                //************* 下記の１文を設定すると同一の値の問題が無くなる
                                if (strPid == strReID)
                                {
                                    if (strReID.Length > 19) { strReID = strReID.Substring(0, 15); }
                                    strReID = string.Format("{0}{1}", strReID, Guid.NewGuid().ToString("N").Substring(0, 19)).Substring(0, 19);
                                    _Log.W_ApplicationLog(string.Format("[Migrating]{3}:target ID={1}, source PID={2}, PEX.Attribute['objectGUID'].Contact.UniqueID={0}", strDomainType, ht_Users["Description"].ToString(), ht_Users["AccountStatus"].ToString(), strReID, ObjDN), "Migration");
                                    ht_Users["AccountStatus"] = strReID;
                                }
                                else
                                {
                                    ObjDN = string.Format("{0}", strReID);
                                    _Log.W_ApplicationLog(string.Format("[Retry] ObjectParentDomain= {0},target ID={1},objectDN={2}", strDomainType, ht_Users["Description"].ToString(), ObjDN), "Migration");

                                    htDupUser = ADSIHandle.GetObjectProperties(ObjDN, "AccountStatus Description".Split(';'), "AccountStatus", null, null, null, LDAP_Util.AD_Property_SIDHistory);
                                    if (htDupUser.Count > 0)
                                    {
                                        _Log.W_ApplicationLog(string.Format("[Retry Migrating] duplicate SID={0},target ID={1},srouce PID={2}", strDomainType, ht_Users["Description"].ToString(), strReID), "Migration");
                                        if (strReID.Length > 19) { strReID = strReID.Substring(0, 15); }
                                        strReID = string.Format("{0}{1}", strReID, Guid.NewGuid().ToString("N").Substring(0, 19)).Substring(0, 19);
                                        _Log.W_ApplicationLog(string.Format("[Retry Migrating]{0}:target ID={1}, PEX.Attribute['objectGUID'].Contact.UniqueID={2}", strDomainType, ht_Users["Description"].ToString(), strReID), "Migration");
                                        ht_Users["AccountStatus"] = strReID;
                                    }
                                }
                            }

                            if (String.IsNullOrEmpty(s_domainName) && !PWSyncFacade.b_HAB_trigger_group_split_mode)
                            {
                                _Log.W_ApplicationLog(string.Format("Create Group; SourceID={0}; TargetID={1}. DomainName={2}, Organizational unit={3} ObjectDN={4} Parent={5}", ID, strSourceKeyAttribute, s_domainName, s_groupParentDN, ObjDN, strDomainType), string.Empty);

                                DirectoryEntry newGroup = ADSIHandle.CreateGroup(ht_Users["Description"].ToString(), ht_Users, s_groupParentDN);

                                strReturn = string.Format("{0}", newGroup.Properties[LDAP_Util.AD_Property_ObjectGuid].Value.ToString());
                            }
                            else 
                            {
                                _Log.W_ApplicationLog(string.Format("Create Group; SourceID={0}; TargetID={1}. DomainName={2}, ObjectDN={3} Parent={4}", ID, strSourceKeyAttribute, s_domainName, ObjDN, strDomainType), string.Empty);

                                DirectoryEntry newGroup = ADSIHandle.CreateGroup(ht_Users["Description"].ToString(), ht_Users, s_domainName);

                                strReturn = string.Format("{0}", newGroup.Properties[LDAP_Util.AD_Property_ObjectGuid].Value.ToString());
                            }

                            NotifyInfoToMonitoring(eventCategory, _Util.PWSyncMonitoringNotify_Syncing, _Util.PWSyncMonitoringMessage_Created, ID, strSourceKeyAttribute, strDomain, AuthID);

                            break;
                        case "Link":
                            eventCategory = _Util.Eventlog_Category_Group;

                            if (sa_PossibleAssignments[6] == "-")
                            {
                                throw new Exception("This method can not be handled because of disallowd");
                            }

                            if (string.IsNullOrEmpty(ID))
                            {
                                throw new Exception("Unknown object - A target object should be identified with objectGUID");
                            }

                            strReqPID = _DB.SelectSingleNode("Settings/GUID/Peer").InnerText;
                            string strTargetPID = ht_Users[strReqPID].ToString();
                            ObjDN = string.Format("{0}={1}", strReqPID, strTargetPID);
                            searchFilter = "AccountStatus;objectGUID";
                            if (searchFilter.IndexOf(strReqPID) < 0)
                            {
                                searchFilter = string.Format("{0},{1}", searchFilter, strReqPID);
                            }
                            htDupUser = ADSIHandle.GetObjectProperties(ObjDN, searchFilter.Split(';'), strReqPID, null, null, s_domainName, s_ConditionalWF);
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

                            strObjectKey = ((Hashtable)htDupUser[strTargetPID])["AccountStatus"].ToString();
                            if (sa_ExcludedAccounts.Where(s => s == strObjectKey).ToArray().Length > 0)
                            {
                                throw new Exception("This object is excluded from synchronization");
                            }

                            searchKey = ((Hashtable)htDupUser[strTargetPID])[LDAP_Util.AD_Property_ObjectGuid].ToString();
                            ht_Users = new Hashtable();
                            ht_Users.Add(s_key, ID);
                            ADSIHandle.SetObject(searchKey, ht_Users);

                            strReturn = string.Format("{0}", searchKey);

                            NotifyInfoToMonitoring(eventCategory, _Util.PWSyncMonitoringNotify_Syncing, "Linked", ID, strSourceKeyAttribute, strDomain, AuthID);
                            break;
                        case "Delete":
                            eventCategory = _Util.Eventlog_Category_Group;

                            if (sa_PossibleAssignments[7] == "-")
                            {
                                throw new Exception("This method can not be handled because of disallowd");
                            }

                            searchKey = _DB.SelectSingleNode("Settings/GUID/Legacy").InnerText;
                            strReqPID = _DB.SelectSingleNode("Settings/GUID/Peer").InnerText;
                            try
                            {
                                string deleteFilter = "AccountStatus;objectGUID";
                                if (deleteFilter.IndexOf(strReqPID) < 0)
                                {
                                    deleteFilter = string.Format("{0},{1}", deleteFilter, strReqPID);
                                }
                                htUser = ADSIHandle.GetOneObject(searchKey, deleteFilter.Split(';'));
                            }
                            catch
                            {
                            }

                            if (htUser.Count > 0)
                            {
                                strObjectKey = htUser["AccountStatus"].ToString();
                                _Log.W_ApplicationLog(string.Format("Delete Object check; SourceID={0}; TargetID={1}. DomainName={2}, ObjectDN={3} Account={4} Parent={5}", ID, strSourceKeyAttribute, s_domainName, ObjDN, strObjectKey, strDomainType), string.Empty);
                                if (sa_ExcludedAccounts.Where(s => s == strObjectKey).ToArray().Length > 0)
                                {
                                    throw new Exception("This object is excluded from synchronization");
                                }
                                if (string.IsNullOrEmpty(Convert.ToString(htUser[strReqPID])))
                                {
                                    throw new Exception("Peer ID of the target object is empty");
                                }
                                if (Convert.ToString(htUser[strReqPID]) != Convert.ToString(ht_Users[strReqPID]))
                                {
                                    throw new Exception("Peer ID of the target object does not match");
                                }

                                _Log.W_ApplicationLog(string.Format("Delete Object; SourceID={0}; TargetID={1}. DomainName={2}, ObjectDN={3} Target={4} Parent={5}", ID, strSourceKeyAttribute, s_domainName, ObjDN, searchKey, strDomainType), string.Empty);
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

                            if (sa_PossibleAssignments[8] == "-")
                            {
                                throw new Exception("This method can not be handled because of disallowd");
                            }

                            searchKey = _DB.SelectSingleNode("Settings/GUID/Legacy").InnerText;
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
                                if (sa_ExcludedAccounts.Where(s => s == strObjectKey).ToArray().Length > 0)
                                {
                                    throw new Exception("This object is excluded from synchronization");
                                }

                                ht_Users = psh.UpdateAttributes(s_powershell_exec, ht_Users);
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
                            foreach (string strAllowed in sa_AllowedDomains)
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

                            ObjDN = string.Format("{0}={1}", s_key, ID);
                            searchFilter = "AccountStatus;objectGUID";
                            if (searchFilter.IndexOf(s_key) < 0)
                            {
                                searchFilter = string.Format("{0},{1}", searchFilter, s_key);
                            }
                            htDupUser = ADSIHandle.GetObjectProperties(ObjDN, searchFilter.Split(';'), s_key, null, null, s_domainName, s_ConditionalWF);
                            if (htDupUser.Count > 0)
                            {
                                if (sa_PossibleAssignments[8] == "-")
                                {
                                    throw new Exception("This method can not be handled because of disallowd");
                                }
                                if (htDupUser.Count > 1)
                                {
                                    throw new Exception(_Util.CommonErrorMessage_DupGroup);
                                }
                                searchKey = ((Hashtable)htDupUser[ID])[LDAP_Util.AD_Property_ObjectGuid].ToString();
                                strObjectKey = ((Hashtable)htDupUser[ID])["AccountStatus"].ToString();
                                if (sa_ExcludedAccounts.Where(s => s == strObjectKey).ToArray().Length > 0)
                                {
                                    throw new Exception("This object is excluded from synchronization");
                                }

                                ht_Users = psh.UpdateAttributes(s_powershell_exec, ht_Users);
                                ht_Users.Remove(_DB.SelectSingleNode("Settings/GUID/Peer").InnerText);
                                ht_Users.Remove("AccountStatus");
                                ht_Users.Remove(LDAP_Util.AD_Property_UserPrincipalName);

                                ADSIHandle.SetObject(searchKey, ht_Users);

                                strReturn = "Updated";

                                NotifyInfoToMonitoring(eventCategory, _Util.PWSyncMonitoringNotify_Syncing, "[INFO][OPT]" + _Util.PWSyncMonitoringMessage_Updated, ID, strSourceKeyAttribute, strDomain, AuthID);
                            }
                            else
                            {
                                if (sa_PossibleAssignments[6] == "A" && _DB.SelectSingleNode("Settings/Migration/AutoCreateTarget").InnerText == "A")
                                {
                                    strPid = ht_Users["AccountStatus"].ToString();
                                    ht_Users = psh.UpdateAttributes(s_powershell_exec, ht_Users);
                                    strReID = ht_Users["AccountStatus"].ToString();

                                    ObjDN = string.Format("{0}", strPid);
                                    _Log.W_ApplicationLog(string.Format("ObjectParentDomain= {0},target ID={1},objectDN={2}", strDomainType, ht_Users["Description"].ToString(), ObjDN), "Migration");

                                    htDupUser = ADSIHandle.GetObjectProperties(ObjDN, "AccountStatus Description".Split(';'), "AccountStatus", null, null, null, LDAP_Util.AD_Property_SIDHistory);
                                    if (htDupUser.Count > 0)
                                    {
                                        //************* 下記の１文を設定すると同一の値の問題が無くなる
                                        if (strPid == strReID)
                                        {
                                            if (strReID.Length > 19) { strReID = strReID.Substring(0, 15); }
                                            strReID = string.Format("{0}{1}", strReID, Guid.NewGuid().ToString("N").Substring(0, 19)).Substring(0, 19);
                                            _Log.W_ApplicationLog(string.Format("[Migrating]{3}:target ID={1}, source PID={2}, PEX.Attribute['objectGUID'].Contact.UniqueID={0}", _DB.SelectSingleNode("Settings/Migration/Direction").InnerText, ht_Users["Description"].ToString(), strPid, strReID, ObjDN), "Migration");
                                            ht_Users["AccountStatus"] = strReID;
                                        }
                                        else
                                        {
                                            ObjDN = string.Format("{0}", strReID);
                                            _Log.W_ApplicationLog(string.Format("[Retry] ObjectParentDomain= {0},target ID={1},objectDN={2}", strDomainType, ht_Users["Description"].ToString(), ObjDN), "Migration");

                                            htDupUser = ADSIHandle.GetObjectProperties(ObjDN, "AccountStatus Description".Split(';'), "AccountStatus", null, null, null, LDAP_Util.AD_Property_SIDHistory);
                                            if (htDupUser.Count > 0)
                                            {
                                                _Log.W_ApplicationLog(string.Format("[Retry Migrating] duplicate SID={0},target ID={1},srouce PID={2}", strDomainType, ht_Users["Description"].ToString(), strReID), "Migration");
                                                if (strReID.Length > 19) { strReID = strReID.Substring(0, 15); }
                                                strReID = string.Format("{0}{1}", strReID, Guid.NewGuid().ToString("N").Substring(0, 19)).Substring(0, 19);
                                                _Log.W_ApplicationLog(string.Format("[Retry Migrating]{0}:target ID={1}, PEX.Attribute['objectGUID'].Contact.UniqueID={2}", strDomainType, ht_Users["Description"].ToString(), strReID), "Migration");
                                                ht_Users["AccountStatus"] = strReID;
                                            }
                                        }
                                    }

                                    if (String.IsNullOrEmpty(s_domainName) && !PWSyncFacade.b_HAB_trigger_group_split_mode)
                                    {
                                        _Log.W_ApplicationLog(string.Format("Create Group; SourceID={0}; TargetID={1}. DomainName={2}, Organizational unit={3} ObjectDN={4} Parent={5}", ID, strSourceKeyAttribute, strDomain, s_groupParentDN, ObjDN, _DB.SelectSingleNode("Settings/Migration/Direction").InnerText), string.Empty);

                                        ADSIHandle.CreateGroup(ht_Users["Description"].ToString(), ht_Users, s_groupParentDN);

                                        strReturn = "Created";
                                    }
                                    else 
                                    {
                                        _Log.W_ApplicationLog(string.Format("Create Group; SourceID={0}; TargetID={1}. DomainName={2}, ObjectDN={3} Parent={4}", ID, strSourceKeyAttribute, s_domainName, ObjDN, _DB.SelectSingleNode("Settings/Migration/Direction").InnerText), string.Empty);

                                        ADSIHandle.CreateGroup(ht_Users["Description"].ToString(), ht_Users, s_domainName);

                                        strReturn = "Created";
                                    }

                                    NotifyInfoToMonitoring(eventCategory, _Util.PWSyncMonitoringNotify_Syncing, string.Format("[INFO][OPT]Created {0}:{1}", _DB.SelectSingleNode("Settings/Migration/Direction").InnerText, ht_Users["Description"].ToString()), ID, strSourceKeyAttribute, strDomain, AuthID);
                                }
                                else
                                {
                                    _Log.W_ApplicationLog(string.Format("[SKIP]Target not found. SourceID={0}; TargetID={1}. Domain={2} ObjectDN={3} Direction={4}", ID, strSourceKeyAttribute, strDomain, ObjDN, _DB.SelectSingleNode("Settings/Migration/Direction").InnerText), string.Empty);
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
                strReturn = ex.Message;
                NotifyInfoToMonitoring(eventCategory, _Util.PWSyncMonitoringNotify_Error, ex.Message, ID, strSourceKeyAttribute, strDomain, AuthID);
            }

            return strReturn;
        }

        public string getSiteName(string ID, string strSourceKeyAttribute, string strDomain, string AuthID)
        {
            return testsitename;
        }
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


        public void NotifyInfoToMonitoring(string Category, string Status, string Message, string UserName, string Key, string Domain, string AuthID)
        {
            EndpointAddress eventendPoint = null;
            NetTcpBinding binding = null;
            PWSyncMonitoringContactClient client = null;
            try
            {
                eventendPoint = new EndpointAddress(PWSyncFacade.syncMonitoringEPA);
                binding = new NetTcpBinding(SecurityMode.None);
                binding.CloseTimeout = new TimeSpan(0, 0, 60);
                binding.SendTimeout = new TimeSpan(0, 0, 60);
                binding.MaxReceivedMessageSize = 2147483647;
                binding.ReaderQuotas.MaxArrayLength = int.MaxValue;
                binding.ReaderQuotas.MaxBytesPerRead = int.MaxValue;
                binding.ReaderQuotas.MaxDepth = int.MaxValue;
                binding.ReaderQuotas.MaxNameTableCharCount = int.MaxValue;
                binding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
                binding.ReliableSession.InactivityTimeout = TimeSpan.MaxValue;
                binding.ReceiveTimeout = new TimeSpan(0, 0, 60);
                binding.ReliableSession.Ordered = true;

                client = new PWSyncMonitoringContactClient(new InstanceContext(this), binding, eventendPoint);
                client.NotifyToMonitoring(Category, Status, Message, UserName, Key, Domain, AuthID);
            }
            catch (Exception ex)
            {
                _Log.W_ApplicationLog(string.Format("Notification Error EventReceived:{0}", ex.Message), _Util.Eventlog_Category_Error);
            }
            finally
            {
                if (client != null)
                {
                    try
                    {
                        if (client.State != CommunicationState.Faulted)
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
