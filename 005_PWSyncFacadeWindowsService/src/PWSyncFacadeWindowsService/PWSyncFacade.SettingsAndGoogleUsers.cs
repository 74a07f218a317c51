/*
 * Loads per-target sync settings from a directory object and creates or deletes accounts in a
 * Google user directory. checkADUserProperty looks up one directory object by a key attribute and
 * checks its objectGUID against the values on the group object at groupPath. It then fills many
 * instance fields from that object's attributes: target names, notification addresses,
 * password-monitor options, and attribute and map tables. createGoogleMappedUser and
 * deleteGoogleMappedUser each load a connector configuration by target name, list all Google users
 * and match them by comparing targetKeyValue to the user name, ignoring case. The create path uses
 * updateGoogleUser to turn request values into user attributes through the connector's mapping
 * table.
 */
using FenleRo.Utils;
using PWSyncEntity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Text;
using System.Xml;

namespace PWSyncFacadeWindowsService
{
    public partial class PWSyncFacade : IPWSyncContactCallback, IPWSyncMonitoringContactCallback, IPWSyncFacade
    {
        #region Methods

        /// <summary>
        /// Returns true only when the lookup finds exactly one entry, that entry's objectGUID
        /// equals a value on the group object, and the settings are copied into fields. Any other
        /// outcome returns false and leaves the fields from an earlier call in place. userFilter is
        /// overwritten even when the method returns false.
        /// </summary>
        private bool checkADUserProperty(string strtargetKeyAttribute, string strtargetKeyValue)
        {
            bool b = false;
            try
            {
                // The attribute name goes into the filter as given, while the value first passes
                // through EscapeLdapFilterValue.
                this.userFilter = String.Format("({0}={1})", strtargetKeyAttribute, EscapeLdapFilterValue(strtargetKeyValue));
                LogHandler.WriteToEventLog(String.Format("Search path: {0}", this.userFilter), string.Empty);
                // The code below reads the single entry stored under strtargetKeyValue, so it
                // relies on the result being keyed by the value of the key attribute, with each
                // entry a table of attribute name to value.
                Hashtable authUserProperty = ADSIHandle.GetObjectProperties(this.userFilter, "objectGUID;sAMAccountName;cn;targetkey;targetname;pwdLastSet;notificationemail;excludedusers;userincludeatts;usermappeddetailatts;passwordmonitor;usermlateraldetailatts;attributedefines;mapindex".Split(';'), strtargetKeyAttribute, string.Empty, string.Empty, string.Empty, string.Empty);
                // Zero or several matching objects skip all loading, and the method returns false.
                if (authUserProperty.Count == 1)
                {
                    // GUIDs are compared as strings with both sides lower-cased, so the text forms
                    // must agree apart from letter case.
                    string strvalue = ((Hashtable)authUserProperty[strtargetKeyValue])["objectGUID"].ToString();
                    DirectoryEntry deEntry = ADSIHandle.GetOneObject(PWSyncFacade.groupPath);
                    IEnumerator ie = deEntry.Properties["objectGUID"].GetEnumerator();
                    while (ie.MoveNext())
                    {
                        object o = ie.Current;
                        if (strvalue.ToLower() == o.ToString().ToLower())
                        {
                            String accountName = ((Hashtable)authUserProperty[strtargetKeyValue])["sAMAccountName"].ToString();

                            // Settings are read only when the account name is administrator
                            // written all lower case, capitalized or all upper case, or is empty.
                            // Any other name, including mixed spellings such as aDMINISTRATOR,
                            // stops the scan, and the method returns false.
                            if (accountName != "administrator" && accountName != "Administrator" && accountName != "ADMINISTRATOR" && accountName != String.Empty)
                            {
                                break;
                            }

                            this.targetName = ((Hashtable)authUserProperty[strtargetKeyValue])["cn"].ToString();
                            this.targetOU = ((Hashtable)authUserProperty[strtargetKeyValue])["targetkey"].ToString();
                            this.targetNameAttr = ((Hashtable)authUserProperty[strtargetKeyValue])["targetname"].ToString();

                            this.pwdLastSet = ((Hashtable)authUserProperty[strtargetKeyValue])["pwdLastSet"].ToString();
                            // The raw pwdLastSet value is replaced by a text flag: "0" becomes
                            // "Yes" and every other value becomes "No". Later readers of this
                            // field therefore see Yes or No, not the stored number.
                            if (this.pwdLastSet == "0")
                            { this.pwdLastSet = "Yes"; }
                            else
                            { this.pwdLastSet = "No"; }

                            // The object's own addresses come first, followed by groupMembers. For
                            // example, "A" and "B;C" give "A;B;C". An empty notificationemail uses
                            // groupMembers alone.
                            String Newadmin = ((Hashtable)authUserProperty[strtargetKeyValue])["notificationemail"].ToString();
                            if (!String.IsNullOrEmpty(Newadmin))
                            {
                                Newadmin = String.IsNullOrEmpty(PWSyncFacade.groupMembers) ? Newadmin : String.Format("{0};{1}", Newadmin, PWSyncFacade.groupMembers);
                                LogHandler.WriteToEventLog(String.Format("Notification Email address for Administator : {0}", PWSyncFacade.groupMembers), string.Empty);
                            }
                            else
                            {
                                Newadmin = PWSyncFacade.groupMembers;
                                LogHandler.WriteToEventLog(String.Format("Notification Email address for Administator : {0}", PWSyncFacade.groupMembers), string.Empty);
                            }

                            // If notificationemail is empty and groupMembers is null, Newadmin is
                            // null here, and Split throws a NullReferenceException that reaches
                            // the caller.
                            this.protectedAccounts = Newadmin.Split(';');
                            LogHandler.WriteToEventLog(String.Format("Notification Email addresses: {0}", (object[])this.protectedAccounts), string.Empty);

                            // excludedusers is split on ':', unlike the other list attributes,
                            // which are split on ';'.
                            this.operationModes = ((Hashtable)authUserProperty[strtargetKeyValue])["excludedusers"].ToString().Split(':');
                            this.singleAuthKeyValue = ((Hashtable)authUserProperty[strtargetKeyValue])["userincludeatts"].ToString().Split(';');
                            this.userMappedDetailAtts = ((Hashtable)authUserProperty[strtargetKeyValue])["usermappeddetailatts"].ToString().Split(';');
                            this.passwordMonitor = ((Hashtable)authUserProperty[strtargetKeyValue])["passwordmonitor"].ToString().Split(';');
                            this.userMlateralDetailAtts = ((Hashtable)authUserProperty[strtargetKeyValue])["usermlateraldetailatts"].ToString().Split(';');

                            this.monitorType = getNamedValue(this.passwordMonitor, "type");
                            this.actionTemplate = getNamedValue(this.passwordMonitor, "action");
                            this.updateAction = getNamedValue(this.passwordMonitor, "updateaction");
                            this.destDomainAccountAttr = getNamedValue(this.passwordMonitor, "keyattribute");
                            this.extraIdFilter = getNamedValue(this.passwordMonitor, "services");
                            this.emailAddresses = getNamedValue(this.passwordMonitor, "emailaddress");
                            this.emailAddresses = this.emailAddresses.Replace(",", ";");
                            this.emailSender = getNamedValue(this.passwordMonitor, "emailsender");
                            this.emailSender = this.emailSender.Replace(",", ";");
                            // Unlike the address options, sources stays comma-separated and is
                            // split on ','.
                            this.sourceSystems = getNamedValue(this.passwordMonitor, "sources").Split(',');
                            this.defaultOU = getNamedValue(this.passwordMonitor, "defaultou");
                            // Only the exact text "1" turns forcing on. Any other value, including
                            // "true", leaves it off.
                            this.forceTargetOU = getNamedValue(this.passwordMonitor, "forcetargetou") == "1";
                            this.adServerName = getNamedValue(this.passwordMonitor, "server");
                            this.upnSuffix = getNamedValue(this.passwordMonitor, "upnsuffix");
                            this.s_ldapPath = getNamedValue(this.passwordMonitor, "ldappath");

                            // Both attributes hold ';'-separated "name:value" pairs that are
                            // parsed into hsAdAttr and mapIndex below.
                            string[] strColumns = ((Hashtable)authUserProperty[strtargetKeyValue])["attributedefines"].ToString().Split(';');
                            string[] strTableMapping = ((Hashtable)authUserProperty[strtargetKeyValue])["mapindex"].ToString().Split(';');

                            // Both tables are rebuilt on every successful load, so no pairs carry
                            // over from an earlier target.
                            this.hsAdAttr = new Hashtable();
                            this.mapIndex = new Hashtable();
                            foreach (string strColumn in strColumns)
                            {
                                // Entries without a ':' are skipped, and only the first two parts
                                // are used. "a:b:c" gives key a with value b. A repeated key makes
                                // Hashtable.Add throw an ArgumentException, which ends the load.
                                string[] strOneColumn = strColumn.Split(':');
                                if (strOneColumn.Length > 1)
                                {
                                    this.hsAdAttr.Add(strOneColumn[0], strOneColumn[1]);
                                }
                            }
                            foreach (string strMapping in strTableMapping)
                            {
                                string[] strOneMapping = strMapping.Split(':');
                                if (strOneMapping.Length > 1)
                                {
                                    this.mapIndex.Add(strOneMapping[0], strOneMapping[1]);
                                }
                            }

                            b = true;
                            LogHandler.WriteToEventLog(String.Format("Finished sending email to {0}", this.userFilter), string.Empty);

                            // The first matching group GUID ends the scan, so later values on the
                            // group object are not examined.
                            break;
                        }
                    }//end of while
                    // The group entry is closed only inside the single-match branch, after the
                    // scan has finished.
                    if (deEntry != null)
                    {
                        deEntry.Close();
                        deEntry.Dispose();
                    }
                }//end if

            }
            catch (Exception ex)
            {
                throw ex;
            }
            return b;
        }

        /// <summary>
        /// Builds the attribute values from the mapping in hdTarget and writes them onto
        /// googleUser. A key without a leading "@" maps straight to one value. A key with a leading
        /// "@" holds a nested table of detail keys, each with its own attribute map, and names the
        /// attribute without its "@".
        /// </summary>
        private GoogleUser updateGoogleUser(Hashtable hdMLate, Hashtable hdTarget, GoogleUser googleUser)
        {
            Hashtable hdM = new Hashtable();
            string key, value;


            foreach (string myKey in hdTarget.Keys)
            {
                key = myKey;
                value = hdTarget[myKey].ToString();
                // The nested branch is taken only when '@' is the first character, so a key with
                // '@' elsewhere still counts as a plain attribute.
                if (key.IndexOf("@") != 0)
                {


                    // Values equal to @targetvalue or @passwordvalue (ignoring case), or
                    // containing a double quote, are literals. Any other value is a field name
                    // looked up in hdMLate by its lower-case form. For example, {givenName:
                    // FirstName} with hdMLate {firstname: Ann} gives givenName = Ann, and
                    // {orgUnitPath: "\"/Staff\""} gives /Staff.
                    if (value.ToLower() != "@targetvalue" && value.ToLower() != "@passwordvalue" && value.IndexOf('"') < 0)
                    {
                        // The Hashtable indexer returns null for a missing key, so a mapped field
                        // absent from the request is still added, with a null value.
                        hdM.Add(key, hdMLate[value.ToLower()]);
                    }
                    else
                    {
                        // Quotes are stripped, but the @targetvalue and @passwordvalue tokens
                        // contain none, so they pass through unchanged as text.
                        hdM.Add(key, value.Replace("\"", string.Empty));
                    }

                }
                else
                {
                    // For '@' keys, the mapping value must itself be a Hashtable of detail key to
                    // attribute map. Any other type makes the cast throw an InvalidCastException.
                    Hashtable hdMLateAtt = (Hashtable)hdTarget[key];
                    Hashtable hdMLateDetail = new Hashtable();
                    Hashtable hdKeyMap;
                    string mlateValue;
                    foreach (string detailKey in hdMLateAtt.Keys)
                    {
                        hdKeyMap = (Hashtable)hdMLateAtt[detailKey];
                        Hashtable hdKeyValues = new Hashtable();
                        foreach (string keyAttribute in hdKeyMap.Keys)
                        {

                            mlateValue = hdKeyMap[keyAttribute].ToString();
                            // An empty mapping value also takes the literal branch, so the detail
                            // attribute receives an empty string.
                            if (!string.IsNullOrEmpty(mlateValue) && mlateValue.ToLower() != "@targetvalue" && mlateValue.ToLower() != "@passwordvalue" && mlateValue.IndexOf('"') < 0)
                            {
                                try
                                {
                                    hdKeyValues.Add(keyAttribute, hdMLate[mlateValue.ToLower()]);
                                }
                                catch
                                {

                                }
                            }
                            else
                            {
                                hdKeyValues.Add(keyAttribute, mlateValue.Replace("\"", string.Empty));

                            }

                        }
                        hdMLateDetail.Add(detailKey, hdKeyValues);
                    }


                    // The nested table is stored under the key without its leading '@'. For
                    // example, "@phones" becomes "phones".
                    hdM.Add(key.Substring(1), hdMLateDetail);
                }
            }


            // Attributes are written in Hashtable enumeration order, not in the order they appear
            // in the mapping.
            foreach (string mKey in hdM.Keys)
            {
                googleUser.setAttributeValue(mKey, hdM[mKey]);
            }
            // The caller's object is changed in place and returned as is.
            return googleUser;
        }

        /// <summary>
        /// Deletes the one Google user whose target key value equals UserName (ignoring case), if
        /// the connector allows deletion, and returns an HTML fragment for the response. It throws
        /// when the user list is null or empty, when no user or more than one user matches, or when
        /// the match is on the excluded list.
        /// </summary>
        public string deleteGoogleMappedUser(string UserName, string strTargetName, string AuthID, XmlDocument oXmlDoc)
        {
            string strSoapResponse = string.Empty;
            string googleRequestType = string.Empty;
            try
            {
                PWSyncEntity.PWSyncGoogle pwGoogleConfig = new PWSyncEntity.PWSyncGoogle();
                PWSyncEntity.PWSyncGoogleStore pwPWSyncGoogleStore = new PWSyncEntity.PWSyncGoogleStore();
                List<PWSyncEntity.GoogleUser> gusersList = new List<PWSyncEntity.GoogleUser>();

                pwGoogleConfig = pwPWSyncGoogleStore.getPWSyncGoogle(strTargetName);//Pull PWSync Google Connector configuration 
                gusersList = PWSyncEntity.GoogleUserStore.getGoogleUsers(pwGoogleConfig);//pull all google users
                // A null list and an empty list fail with the same message, so the caller cannot
                // tell the two cases apart.
                if (gusersList == null)
                {
                    throw new System.Exception(String.Format("Targetname:{0} Username:{1} Request:{2} Filter Attribute:{3} :  Filter Attribute is wrong or no Google credentials Found  ", pwGoogleConfig.Name, UserName, oXmlDoc.InnerXml, pwGoogleConfig.Filter));
                }

                if (gusersList.Count < 1)
                {
                    throw new System.Exception(String.Format("Targetname:{0} Username:{1} Request:{2} Filter Attribute:{3} :  Filter Attribute is wrong or no Google credentials Found  ", pwGoogleConfig.Name, UserName, oXmlDoc.InnerXml, pwGoogleConfig.Filter));
                }

                int UsersCount = 0;
                GoogleUser match = null;
                StringBuilder strMessage = new StringBuilder();
                bool delete = false;
                if (gusersList.Count > 0)
                {
                    match = new GoogleUser();

                    foreach (var user in gusersList)
                    {
                        // Each listed user gets the configured key attribute before its
                        // targetKeyValue is compared.
                        user.targetKey = pwGoogleConfig.TargetKeyAttribute;
                        if (!string.IsNullOrEmpty(user.targetKeyValue) && user.targetKeyValue.ToLower() == UserName.ToLower())
                        {
                            ++UsersCount;
                            match = user;
                            strMessage.AppendLine(String.Format("User ID: {0},Primary E-mail: {1}, Target Key: {2}, Target Key Value: {3}, \n Filter Value : {4}", user.id, user.primaryEmail, user.targetKey, user.targetKeyValue, pwGoogleConfig.Filter));
                        }
                    }
                    // Every match is logged before the count is checked, so duplicates appear in
                    // the event log even though the method then throws.
                    LogHandler.WriteToEventLog(strMessage.ToString(), String.Empty);
                    strMessage.Remove(0, strMessage.Length);
                    // Only exactly one match permits deletion. Two or more matches, or none,
                    // throw, and nothing is deleted.
                    if (UsersCount == 1)
                    {
                        delete = true;
                    }
                    else if (UsersCount > 1)
                    {
                        match = null;
                        throw new System.Exception(String.Format("Targetname:{0} Username:{1} Request:{2} Filter Attribute:{3} :  Filter Attribute is not unique or  Found Duplicate Names  ", pwGoogleConfig.Name, UserName, oXmlDoc.InnerXml, pwGoogleConfig.Filter));
                    }
                    else
                    {
                        match = null;
                        throw new System.Exception(String.Format("Targetname:{0} Username:{1} Request:{2} Filter Attribute:{3} :  Filter Attribute is wrong or no Google credentials Found  ", pwGoogleConfig.Name, UserName, oXmlDoc.InnerXml, pwGoogleConfig.Filter));
                    }
                }

                if (match != null)
                {
                    if (delete)
                    {
                        // ExcludedUsers is searched with the lower-cased key value, so only
                        // lower-case list entries can match.
                        if ((!string.IsNullOrEmpty(match.targetKeyValue)) && (Array.IndexOf(pwGoogleConfig.ExcludedUsers, match.targetKeyValue.ToLower()) > -1))
                        {
                            LogHandler.WriteToEventLog(String.Format("Excluded Host:{0} Username: {1} Request: {2} AuthID: {3}", match.targetKeyValue.ToLower(), UserName, oXmlDoc.InnerXml, AuthID), string.Empty);
                            throw new System.Exception(String.Format("Excluded user Google user deletion cannot be performed:  {0}", match.targetKeyValue.ToLower()));
                        }

                        // The request must contain a RequestType element, otherwise reading
                        // InnerText throws.
                        googleRequestType = oXmlDoc.SelectSingleNode("//RequestType").InnerText;
                        // When UserDelete is off, the user is only logged as not deleted, and the
                        // same success response is still returned.
                        if (pwGoogleConfig.UserDelete)
                        {
                            PWSyncEntity.GoogleUserStore.deleteGoogleUser(pwGoogleConfig, match);
                        }
                        else
                        {
                            // This log line also needs a TargetKeyValue element in the request.
                            LogHandler.WriteToEventLog(String.Format("Google user not deleted Username: {0} Host: {1} Filter: {2} Target Key Value:  {3}", UserName, targetOU, pwGoogleConfig.Filter, oXmlDoc.SelectSingleNode("//TargetKeyValue").InnerText), string.Empty);


                        }
                    }



                }

                // The response reports the matched user's key value. The third placeholder is
                // filled with fixed text.
                strSoapResponse = (String.Format("<p><font face=\"verdana\" size=\"2\">Request processed for target key  {0} : {1} , Filter attribute {2}.", pwGoogleConfig.TargetKeyAttribute, match.targetKeyValue, "Attribute is not used for creation"));



                return strSoapResponse;
            }
            catch (System.Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// Creates a Google user for UserName only when no existing user has that target key value
        /// and the name is not excluded. The new user's attributes are built from the request's
        /// Update element through the connector mapping. Returns an HTML fragment and throws on any
        /// existing match or an excluded name.
        /// </summary>
        public string createGoogleMappedUser(string UserName, string strTargetName, string AuthID, XmlDocument oXmlDoc)
        {

            string strSoapResponse = string.Empty;
            string googleRequestType = string.Empty;
            try
            {
                PWSyncEntity.PWSyncGoogle pwGoogleConfig = new PWSyncEntity.PWSyncGoogle();
                PWSyncEntity.PWSyncGoogleStore pwPWSyncGoogleStore = new PWSyncEntity.PWSyncGoogleStore();
                List<PWSyncEntity.GoogleUser> gusersList = new List<PWSyncEntity.GoogleUser>();
                pwGoogleConfig = pwPWSyncGoogleStore.getPWSyncGoogle(strTargetName);//Pull PWSync Google Connector configuration 
                gusersList = PWSyncEntity.GoogleUserStore.getGoogleUsers(pwGoogleConfig);//pull all google users

                int UsersCount = 0;
                // The new user starts with an empty Name object, so mapped name fields have an
                // object to be written into.
                GoogleUser match = new GoogleUser() { name = new Name() };
                StringBuilder strMessage = new StringBuilder();
                bool exists = false;


                // Unlike the delete path, this code has no null check. A null list from
                // getGoogleUsers throws when Count is read.
                if (gusersList.Count > 0)
                {
                    foreach (var user in gusersList)
                    {
                        user.targetKey = pwGoogleConfig.TargetKeyAttribute;
                        if (!string.IsNullOrEmpty(user.targetKeyValue) && user.targetKeyValue.ToLower() == UserName.ToLower())
                        {
                            ++UsersCount;
                            match = user;
                            strMessage.AppendLine(String.Format("User ID: {0},Primary E-mail: {1}, Target Key: {2}, Target Key Value: {3}, Filter : {4}", user.id, user.primaryEmail, user.targetKey, user.targetKeyValue, pwGoogleConfig.Filter));
                        }
                    }
                    LogHandler.WriteToEventLog(strMessage.ToString(), String.Empty);
                    strMessage.Remove(0, strMessage.Length);
                    // Even a single existing match aborts creation with the duplicate message, so
                    // a user is never created twice under one key value.
                    if (UsersCount >= 1)
                    {
                        exists = true;
                        match = null;
                        throw new System.Exception(String.Format("Targetname:{0} Username:{1} Request:{2} Filter Attribute:{3} :  Filter Attribute is not unique or  Found Duplicate Names  ", pwGoogleConfig.Name, UserName, oXmlDoc.InnerXml, pwGoogleConfig.Filter));

                    }
                }
                if (!exists)
                {

                    // The name is lower-cased before the ExcludedUsers search, so only lower-case
                    // entries in that list take effect.
                    if ((!string.IsNullOrEmpty(UserName)) && (Array.IndexOf(pwGoogleConfig.ExcludedUsers, UserName.ToLower()) > -1))
                    {
                        LogHandler.WriteToEventLog(String.Format("Excluded Host:{0} Username: {1} Request: {2} AuthID: {3}", UserName.ToLower(), UserName, oXmlDoc.InnerXml, AuthID), string.Empty);
                        throw new System.Exception(String.Format("Excluded user Google creation cannot be performed:  {0}", UserName.ToLower()));
                    }


                    // The request must contain an Update element. Each child element's trimmed
                    // name is matched, case-sensitively, against UserIncludeAtts and stored under
                    // its lower-case form, with its trimmed, HTML-decoded text as the value. For
                    // example, <FirstName> Ann &amp; Co</FirstName> gives firstname = "Ann & Co".
                    // Repeated child names make Add throw.
                    XmlNode xnUserUpdateValues = oXmlDoc.SelectSingleNode("//Update");
                    Hashtable hdUserXMLRequest = new Hashtable();
                    foreach (XmlNode xmlnode in xnUserUpdateValues.ChildNodes)
                    {
                        string xmlNodeName = xmlnode.Name;
                        string xmlValue = System.Web.HttpUtility.HtmlDecode((xmlnode.InnerText.Trim()));
                        if (Array.IndexOf(pwGoogleConfig.UserIncludeAtts, xmlNodeName.Trim()) > -1)
                        {
                            hdUserXMLRequest.Add(xmlNodeName.ToLower(), xmlValue);
                            LogHandler.WriteToEventLog(String.Format("Host: {0} Username:{1} Key = {2}, Value = {3},Attribute = {4}", oXmlDoc.SelectSingleNode("//TargetKeyValue").InnerText, UserName, xmlnode.Name, xmlValue, xmlNodeName), string.Empty);
                        }
                        else
                        {
                            LogHandler.WriteToEventLog(String.Format("Include attribute defined for host {0} user {1} Key = {2}, Value = {3} is not defined in connector file", oXmlDoc.SelectSingleNode("//TargetKeyValue").InnerText, UserName, xmlnode.Name, xmlValue), String.Empty);
                        }
                    }

                    googleRequestType = oXmlDoc.SelectSingleNode("//RequestType").InnerText;
                    if (pwGoogleConfig.UserCreate)
                    {
                        // The lower-case keys stored above match the lower-case lookups that
                        // updateGoogleUser makes into this table.
                        match = updateGoogleUser(hdUserXMLRequest, pwGoogleConfig.UserMappedDetailAtts, match);
                        String encPWD = "<initial-password>";
                        String oldpwd = String.Empty;
                        // MD5 and SHA1 both hash the literal and set the hashFunction label that
                        // is sent with the user. Any other type sends the literal unhashed,
                        // without a label.
                        switch (pwGoogleConfig.PWEncryptionType.ToString())
                        {
                            case "MD5":
                                match.hashFunction = "MD5";
                                oldpwd = encryptHandle.MD5EncryptBased16(encPWD);
                                break;
                            case "SHA1":
                                match.hashFunction = "SHA-1";
                                oldpwd = encryptHandle.SHAHashBased16(encPWD);
                                break;

                            default:
                                oldpwd = encPWD;
                                break;




                        }
                        // If hashing returns null or empty, the unhashed literal is sent instead.
                        match.password = String.IsNullOrEmpty(oldpwd) ? encPWD : oldpwd;
                        // match is replaced by the object that createGoogleUser returns, and that
                        // object supplies the key value in the response.
                        match = PWSyncEntity.GoogleUserStore.createGoogleUser(pwGoogleConfig, match);

                    }
                    else
                    {
                        // When UserCreate is off, creation is only logged, and the response uses
                        // the new object's targetKeyValue.
                        LogHandler.WriteToEventLog(String.Format("Skipping Google user creation for Username: {0} Targetkey: {1} Filter:{2} Request: {3} ", UserName, targetOU, pwGoogleConfig.Filter, oXmlDoc.SelectSingleNode("//TargetKeyValue").InnerText), string.Empty);


                    }
                }

                // The response has the same form as the delete path's, with fixed text as the
                // third placeholder.
                strSoapResponse = (String.Format("<p><font face=\"verdana\" size=\"2\">Request processed for target key  {0} : {1} , Filter attribute {2}.", pwGoogleConfig.TargetKeyAttribute, match.targetKeyValue, "Attribute is not used for creation"));


                return strSoapResponse;
            }

            catch (System.Exception ex)
            {

                throw ex;

            }
        }

        #endregion

    }

}
