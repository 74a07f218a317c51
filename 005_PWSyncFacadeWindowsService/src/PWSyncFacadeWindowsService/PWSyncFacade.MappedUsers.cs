/*
 * Resolves a source account to its counterpart in a target directory and returns the answer as a
 * semicolon-delimited string. GetMappedUser is the entry point. It decrypts its arguments, accepts
 * only an AuthID in "DOMAIN\name" or "name@domain" form that checkADUserProperty approves, and
 * then routes by the target type found in the strDomain XML: OpenLDAP goes to
 * getOpenLdapMappedUser, two other types go to helpers, and everything else uses an Active
 * Directory lookup. GetMappedGroup repeats the AD path for group objects, and GetTargetUsers lists
 * every matching account. The methods share instance state: getOpenLdapMappedUser overwrites
 * targetOU and userFilter, which later calls read, and most normal results end with a ";0" or ";1"
 * test-mode flag.
 */
using System;
using System.Collections;
using System.Configuration.Install;
using System.DirectoryServices;
using System.Linq;
using System.Security.Principal;
using System.ServiceModel;
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;
using System.ServiceModel.Security;
using System.ServiceProcess;
using System.Text;
using System.Xml;

using FenleRo.Utils;

using PWSyncEntity;

namespace PWSyncFacadeWindowsService
{
	#region ServiceFacade [contract implementation]
	public partial class PWSyncFacade : IPWSyncContactCallback, IPWSyncMonitoringContactCallback, IPWSyncFacade
	{
		#region OpenLDAP User Attribute Mapping [contract implementation]
		/// <summary>
		/// Gets its result from exactly one configuration entry named "CN=" plus the target name.
		/// The entry's target-type property carries semicolon-separated settings that give the bind
		/// path, credentials and base filter. It binds to that path, searches for the user, and
		/// insists on a single match. On success it returns "attrValue;dn=attrName;flag", for
		/// example "jdoe;uid=jdoe,ou=people,dc=x=uid;0". Any exception instead becomes
		/// "message;1;flag".
		/// </summary>
		public string getOpenLdapMappedUser(string UserName, string strTargetName, string AuthID)
		{
			string strDomainPrefix = String.Empty;
			string strDomainSuffix = String.Empty;

			string strReturnValue = string.Empty;

			try
			{
				if (String.IsNullOrEmpty(UserName))
				{
					// An empty name is rejected before any directory traffic. The catch below
					// turns the exception into "Filter provided is invalid.;1" plus the flag.
					throw new Exception("Filter provided is invalid.");
				}

				strDomainPrefix = dsiOpenLDAP.SERVICE_NAME;
				strDomainSuffix = dsiOpenLDAP.ATTRIBUTES;

				Hashtable htTargetConfiguration;
				htTargetConfiguration = ADSISystem.GetServiceEntries(
																	strDomainPrefix,
																	string.Format("CN={0}", strTargetName),
																	strDomainSuffix.Split(new char[] { ';' })
																	);

				LogHandler.WriteToEventLog("Service Entries", string.Empty);

				// A null table and an empty table both mean the target is unknown, and they share
				// one message. More than one entry is refused because the loop below would
				// otherwise keep only the last entry's values.
				if (htTargetConfiguration == null)
				{
					throw new Exception(string.Format("No Configuration settings found for Target: [{0}].", strTargetName));
				}

				if (htTargetConfiguration.Count < 1)
				{
					throw new Exception(string.Format("No Configuration settings found for Target: [{0}].", strTargetName));
				}

				if (htTargetConfiguration.Count > 1)
				{
					throw new Exception(string.Format("More than 1 settings found for Target: [{0}].", strTargetName));
				}

				string strTargetAPIVersion = string.Empty;
				string strTargetReleaseVersion = string.Empty;
				string strTargetSchema = string.Empty;
				string strRevision = string.Empty;
				string strADAttribute = string.Empty;
				string strTargetAttribute = string.Empty;
				string strTargetType = string.Empty;
				StringBuilder strLogBuilder = new StringBuilder();

				// Because of the count checks, this loop runs exactly once, and the locals it
				// assigns are read after it ends.
				foreach (string strTargetKeys in htTargetConfiguration.Keys)
				{

					LogHandler.WriteToEventLog(string.Format("Target CN= {0}", strTargetKeys), string.Empty);
					Hashtable strTargetValues = new Hashtable();
					strTargetValues = (Hashtable)htTargetConfiguration[strTargetKeys];

					strTargetAPIVersion = (strTargetValues[dsiCommon.ATTR_UNIVERSALID] == null ? String.Empty : strTargetValues[dsiCommon.ATTR_UNIVERSALID].ToString());
					strTargetReleaseVersion = (strTargetValues[dsiCommon.ATTR_VERSION].ToString());
					// targetOU is an instance field, not a local. Setting it here changes the OU
					// that GetMappedUser, GetMappedGroup and GetTargetUsers pass to their
					// searches, and their test-mode early return also depends on it.
					targetOU = (strTargetValues[dsiCommon.ATTR_REVISION] == null ? String.Empty : strTargetValues[dsiCommon.ATTR_REVISION].ToString());
					// The schema-version attribute is used as the LDAP attribute name in the
					// search filter. When it is empty, the method fails at the check just after
					// the loop.
					strADAttribute = (strTargetValues[dsiCommon.ATTR_SCHEMA_VERSION] == null ? String.Empty : strTargetValues[dsiCommon.ATTR_SCHEMA_VERSION].ToString());
					strTargetAttribute = (strTargetValues["aXTM1300003000intParticipationStatus"] == null ? String.Empty : strTargetValues["aXTM1300003000intParticipationStatus"].ToString());
					// The target-type attribute holds the "name=value" style settings list that
					// getNamedValue reads below. It is split on ';' further down.
					strTargetType = (strTargetValues[dsiCommon.ATTR_TARGET_TYPE] == null ? String.Empty : strTargetValues[dsiCommon.ATTR_TARGET_TYPE].ToString());

					strLogBuilder.AppendLine(string.Format("strTargetAPIVersion {1}:{0}", strTargetAPIVersion, strTargetKeys));
					strLogBuilder.AppendLine(string.Format("strTargetReleaseVersion {1}:{0}", strTargetReleaseVersion, strTargetKeys));
					strLogBuilder.AppendLine(string.Format("strTargetSchema {1}:{0}", strTargetSchema, strTargetKeys));
					strLogBuilder.AppendLine(string.Format("strDCName {1}:{0}", targetOU, strTargetKeys));
					strLogBuilder.AppendLine(string.Format("strRevision {1}:{0}", strRevision, strTargetKeys));
					strLogBuilder.AppendLine(string.Format("strADAttribute {1}:{0}", strADAttribute, strTargetKeys));
					strLogBuilder.AppendLine(string.Format("strTargetAttribute {1}:{0}", strTargetAttribute, strTargetKeys));
					strLogBuilder.AppendLine(string.Format("strTargetType {1}:{0}", strTargetType, strTargetKeys));

					LogHandler.WriteToEventLog(strLogBuilder.ToString(), string.Empty);
					// Clearing the builder after each write keeps the next event-log entry from
					// repeating this block.
					strLogBuilder.Remove(0, strLogBuilder.Length);

				}

				if (string.IsNullOrEmpty(strADAttribute))
				{
					throw new Exception(string.Format("No schema version set for Target {0}", strTargetAPIVersion));
				}

				string[] strTargetPropertySet = strTargetType.Split(new char[] { ';' });

				string strTargetPath = getNamedValue(strTargetPropertySet, STR_OPEN_LDAP_PATH);
				string strADPath = getNamedValue(strTargetPropertySet, "strADPath");
				string strOpenLdapAuthID = getNamedValue(strTargetPropertySet, STR_OPEN_LDAP_AUTH_ID);

				strLogBuilder.AppendLine(string.Format("OpenLDAP Path:{0}:{1}", strTargetPath, strTargetName));
				strLogBuilder.AppendLine(string.Format("AD Path:{0}:{1}", strADPath, strTargetName));
				strLogBuilder.AppendLine(string.Format("OpenLDAP AuthID:{0}:{1}", strOpenLdapAuthID, strTargetName));

				string strPassword = getNamedValue(strTargetPropertySet, STR_OPEN_LDAP_PASSWORD);

				// The stored password is decrypted only when it is present, otherwise an empty
				// password is used for the bind. The log shows only "***".
				if (!string.IsNullOrEmpty(strPassword))
				{
					strPassword = encryptHandle.Decrypt(strPassword, "OPENLDAP_PASSWORD_KEY_PLACEHOLDER");
					strLogBuilder.AppendLine(string.Format("OpenLdap Password:{0}:{1}", "***", strTargetName));
				}

				string strTargetBaseDN = getNamedValue(strTargetPropertySet, "strOpenLDAPBaseDN");

				strLogBuilder.AppendLine(string.Format("OpenLDAP BaseDN:{0}:{1}", strTargetBaseDN, strTargetName));

				if (!string.IsNullOrEmpty(targetOU))
				{
					string[] strTempStringArray = strTargetPath.Split('/');
					strTempStringArray[3] = targetOU;
					strTargetPath = string.Join("/", strTempStringArray);
					strLogBuilder.AppendLine(string.Format("New OpenLDAP BaseDN:{0}:{1}", strTargetPath, strTargetName));
				}

				LogHandler.WriteToEventLog(strLogBuilder.ToString(), string.Empty);
				strLogBuilder.Remove(0, strLogBuilder.Length);

				DirectoryEntry objDirectoryEntry = new DirectoryEntry();
				objDirectoryEntry.Path = strTargetPath;
				objDirectoryEntry.Username = strOpenLdapAuthID;
				objDirectoryEntry.Password = strPassword;
				// With ServerBind, RefreshCache makes the bind happen right away. Bad credentials
				// or an unreachable host therefore fail here, before any search runs.
				objDirectoryEntry.AuthenticationType = AuthenticationTypes.ServerBind;
				objDirectoryEntry.RefreshCache();

				// userFilter is an instance field that getClientConfig also reads. Only the user
				// name is escaped, and the base DN setting is inserted as a raw filter fragment.
				// For example, "(objectClass=posixAccount)" with attribute "uid" and user "j*doe"
				// gives "(&(objectClass=posixAccount)(uid=j\2adoe))".
				userFilter = string.Format("(&{0}({1}={2}))", strTargetBaseDN, strADAttribute, EscapeLdapFilterValue(UserName));

				//Ignore Group names like daemon,root,ldap
				string strIgnoreGroupName = string.Empty;
				// For any attribute other than dn, it builds three negated clauses that leave out
				// the daemon, root and ldap entries. The string contains no ';', so the split
				// below always yields a single element.
				if (strADAttribute.ToLower() != "dn")
				{
					strIgnoreGroupName = string.Format("(!({0}=daemon))(!({0}=root))(!({0}=ldap))", strADAttribute);
				}
				else
				{
					strIgnoreGroupName = "dn";
				}
				Hashtable htOpenLdapADUsersCollectionForCheck = OpenLdapHandle.GetObjectProperties(
																objDirectoryEntry,
																userFilter,
																strIgnoreGroupName.Split(new char[] { ';' }),
																"dn",
																strTargetAttribute
																);

				objDirectoryEntry.Close();
				objDirectoryEntry = null;

				if (htOpenLdapADUsersCollectionForCheck == null)
				{
					throw new Exception("Query returned no results. Could not find user from OpenLDAP.");
				}

				if (htOpenLdapADUsersCollectionForCheck.Count < 1)
				{
					throw new Exception("Query returned no results. Could not find user from OpenLDAP.");
				}

				// With several matches, every DN is logged so the duplicates can be traced, and
				// then the account is rejected instead of picking one arbitrarily.
				if (htOpenLdapADUsersCollectionForCheck.Count > 1)
				{
					foreach (string User in htOpenLdapADUsersCollectionForCheck.Keys)
					{
						strLogBuilder.AppendLine(string.Format("User Found {0}:{1}",
									((Hashtable)htOpenLdapADUsersCollectionForCheck[User])["dn"].ToString(),
										strTargetPath));
					}
					LogHandler.WriteToEventLog(strLogBuilder.ToString(), string.Empty);
					strLogBuilder.Remove(0, strLogBuilder.Length);
					throw new Exception("More than one OpenLDAP user found. This source account will be skipped.");
				}

				string strUser = string.Empty;
				string strADAttributeValue = string.Empty;

				// Exactly one entry remains here, so the loop just pulls its DN and the value of
				// the mapped attribute.
				foreach (string strDaemon in htOpenLdapADUsersCollectionForCheck.Keys)
				{
					strUser = (((Hashtable)htOpenLdapADUsersCollectionForCheck[strDaemon])["dn"].ToString());
					strADAttributeValue = ((Hashtable)htOpenLdapADUsersCollectionForCheck[strDaemon])[strADAttribute].ToString();

					LogHandler.WriteToEventLog(string.Format("DN:{0}, Daemon:{1}", strUser, strTargetPath), string.Empty);
				}

				if (string.IsNullOrEmpty(strUser))
				{
					throw new Exception("The user provided for Query is invalid.");
				}

				strReturnValue = strUser;

				// The final shape is "attrValue;dn=attrName", which replaces the bare DN assigned
				// on the previous line.
				strReturnValue = string.Format("{0};{1}={2}", strADAttributeValue, strUser, strADAttribute);

			}

			catch (Exception Ex)
			{
				// Every failure above ends here. For example, no match gives "Query returned no
				// results. Could not find user from OpenLDAP.;1" before the flag is added.
				strReturnValue = string.Format("{0};1", Ex.Message);
			}

			// Success and failure results both get the test-mode flag: 1 when testMode is set,
			// otherwise 0.
			strReturnValue = string.Format("{0};{1}", strReturnValue, (testMode ? 1 : 0));
			return (strReturnValue);
		}
		#endregion

		#region Gets the First Mathced Single AD Attribute
		/// <summary>
		/// Early exits (a bad AuthID, a failed check, or test mode without an OU) return an empty
		/// string with no flag. A plain, non-XML domain returns "sam;upn" or an empty string, also
		/// without a flag. XML targets add a status field and the flag. For AD targets the status
		/// is 1 when the configured filter found the account, 2 when the retry without
		/// extraIdFilter found it, and 0 when nothing was found.
		/// </summary>
		public string GetMappedUser(string UserName, string strSourceKeyAttribute, string strDomain,string AuthID)
		{
			string strADHost = string.Empty;
			string strADUserName = string.Empty;

			// ";" means no match found. The later branches compare against this exact value, so it
			// must stay ";".
			string strReturnValue = ";";

			bool IsValidADPassword;

			try
			{
				LogHandler.WriteToEventLog("Current Values", string.Empty);

				UserName = encryptHandle.Decrypt(UserName, "USER_NAME_KEY_PLACEHOLDER");
				strSourceKeyAttribute = encryptHandle.Decrypt(strSourceKeyAttribute, "SOURCE_KEY_ATTRIBUTE_KEY_PLACEHOLDER");
				AuthID = encryptHandle.Decrypt(AuthID, "AUTH_ID_KEY_PLACEHOLDER");

				if (!string.IsNullOrEmpty(strDomain))
				{
					strDomain = encryptHandle.Decrypt(strDomain, "DOMAIN_KEY_PLACEHOLDER");
				}

				LogHandler.WriteToEventLog(string.Format("UserName:{0}|SourceKeyAttr:{1}|AuthID:{2}", UserName, strSourceKeyAttribute, AuthID), string.Empty);
				string[] strAuthIDSplitStringArray = AuthID.Split('\\');


				bool bFlag = false;

				if (AuthID.IndexOf('\\') > -1)
				{
					strADHost = strAuthIDSplitStringArray[1];
					strADUserName = dsiCommon.LOGON;
					bFlag = true;
				}

				if (AuthID.IndexOf('@') > -1)
				{
					strADHost = AuthID;
					strADUserName = dsiCommon.EMAIL_NAME;
					bFlag = true;
				}

				if (bFlag)
				{
					IsValidADPassword = checkADUserProperty(strADUserName, strADHost);
					if (!IsValidADPassword)
					{
						new Exception("PWSyncFacade.GetMappedUser > Bad Credentials.");
						return string.Empty;
					}

					// In test mode with no OU known yet, no lookup is attempted.
					if (String.IsNullOrEmpty(targetOU) && testMode)
					{
						return string.Empty;
					}
				}
				else
				{
					new Exception("PWSyncFacade.GetMappedUser > AuthID not provided.");
					return string.Empty;
				}

				XmlDocument XDoc = new XmlDocument();
				// a plain domain name is no XML and names no target type: the directory lookup below answers it
				XDoc.LoadXml(strDomain.TrimStart().StartsWith("<") ? strDomain : "<Target><Type /></Target>");

				// If the XML has no target-type node, InnerText is read on null and the catch
				// leaves ";" plus the flag. The same happens when strDomain is null, because
				// TrimStart throws first.
				if (XDoc.SelectSingleNode(dsiCommon.TARGET_TYPE).InnerText == "openLDAPV3")
				{
					// The OpenLDAP result already carries its own status and flag, so it is
					// returned without the flag that the end of this method would add.
					strReturnValue = getOpenLdapMappedUser(UserName, targetName, strADHost);
					return strReturnValue;
				}
				else if (XDoc.SelectSingleNode(dsiCommon.TARGET_TYPE).InnerText == "GoogleAppsV2")
				{
					// Like the OpenLDAP branch, these helpers' results go back unchanged, and
					// targetName is the instance field, not an argument.
					strReturnValue = getGoogleMappedUsers(targetName, strADHost);
					return strReturnValue;
				}
				else if (XDoc.SelectSingleNode(dsiCommon.TARGET_TYPE).InnerText == "RDBMSV1")
				{
					strReturnValue = getRDBMSMappedUsers(UserName, targetName, strADHost);
					return strReturnValue;
				}

				string strFilter = string.Empty;

				DirectoryEntry objDirectoryEntryNew = new DirectoryEntry();

				string strACCTCTRL = string.Empty;

				if (!string.IsNullOrEmpty(UserName))
				{
					// The value from targetNameAttr is matched against the escaped user name, and
					// extraIdFilter, when set, is ANDed around it. For example, "mail" and "a(b"
					// with "(dept=X)" give "(&(&(objectClass=user)(mail=a\28b))(dept=X))".
					strFilter = string.Format("(&(objectClass=user)({0}={1}))", targetNameAttr, EscapeLdapFilterValue(UserName));

					if (!string.IsNullOrEmpty(extraIdFilter))
					{
						strFilter = string.Format("(&{0}{1})", strFilter, extraIdFilter);
					}

					LogHandler.WriteToEventLog(string.Format("{0}: Query: {1}", UserName, strFilter), string.Empty);

					objDirectoryEntryNew = ADSIHandle.GetOneObject(strFilter, string.Empty, string.Empty, targetOU, pwdLastSet);

					if (objDirectoryEntryNew != null)
					{
						// The result takes the first value of the AD_ATTR_SAMACCT and AD_ATTR_UPN
						// properties, and the account-control value is kept for the AD branch
						// below.
						strReturnValue = string.Format("{0};{1}",
															objDirectoryEntryNew.Properties[dsiCommon.AD_ATTR_SAMACCT][0].ToString(),
															objDirectoryEntryNew.Properties[dsiCommon.AD_ATTR_UPN][0].ToString()
														);

						if (objDirectoryEntryNew.Properties[dsiCommon.AD_ATTR_CONTROL].Value != null)
						{
							strACCTCTRL = objDirectoryEntryNew.Properties[dsiCommon.AD_ATTR_CONTROL][0].ToString();
						}

						objDirectoryEntryNew.Close();
						objDirectoryEntryNew.Dispose();
					}

					LogHandler.WriteToEventLog(string.Format("Result: {0} against {1}", strReturnValue, strFilter), string.Empty);

					// Only a domain string containing ".xml" goes on to the type-specific
					// handling. Any other domain returns immediately, with ";" turned into an
					// empty string, so an unmatched plain lookup returns "".
					if (strDomain.ToLower().IndexOf(".xml") < 0)
					{
						if (strReturnValue == ";")
						{
							strReturnValue = string.Empty;
						}

						return (strReturnValue);
					}
				}
				else
				{
					strReturnValue = ";";
				}

				// For NOAD, a found "sam;upn" becomes "sam;upn;", and an unmatched ";" becomes
				// ";;". The flag is then added, so a match ends as "sam;upn;;0".
				if (XDoc.SelectSingleNode(dsiCommon.TARGET_TYPE).InnerText == "NOAD")
				{
					if (!string.IsNullOrEmpty(strReturnValue.Trim()))
					{
						strReturnValue = string.Format("{0};", strReturnValue);
					}
					else
					{
						strReturnValue = string.Format("{0}0", strReturnValue);
					}

					LogHandler.WriteToEventLog(string.Format("Result: {0} against {1}", strReturnValue, strFilter), string.Empty);
				}
				else if (XDoc.SelectSingleNode(dsiCommon.TARGET_TYPE).InnerText == "AD")
				{
					// The filter node names an attribute, and the Tools/Filter element with that
					// Name gives the value to search for. For example, a filter node "department"
					// with <Filter Name='department'>Sales</Filter> gives "Sales". A missing node
					// throws into the catch.
					XmlNode objXMLFilterNode = XDoc.SelectSingleNode(dsiCommon.TARGET_FILTER);
					string strFilterToUse = XDoc.SelectSingleNode(string.Format("//Tools/Filter[@Name='{0}']", objXMLFilterNode.InnerText)).InnerText;

					// A direct match always gets just a trailing ';' appended, whatever the
					// account-control value is.
					if (strReturnValue != ";")
					{
						if (!string.IsNullOrEmpty(strACCTCTRL) && strACCTCTRL == strFilterToUse)
						{
							strReturnValue = string.Format("{0};", strReturnValue);
						}
						else
						{
							strReturnValue = string.Format("{0};", strReturnValue);
						}
					}
					else
					{
						// With nothing to search for, the result is ";0". Otherwise the configured
						// attribute/value search runs first with extraIdFilter and then without
						// it, which gives "sam;upn;1", "sam;;2" or ";0".
						if (string.IsNullOrEmpty(strFilterToUse))
						{
							strReturnValue = string.Format("{0}0", strReturnValue);
						}
						else
						{
							strFilter = string.Format("(&(objectClass=user)({0}={1}))", objXMLFilterNode.InnerText, strFilterToUse);

							if (!string.IsNullOrEmpty(extraIdFilter))
							{
								strFilter = string.Format("(&{0}{1})", strFilter, extraIdFilter);
							}

							objDirectoryEntryNew = ADSIHandle.GetOneObject(strFilter, string.Empty, string.Empty, targetOU, pwdLastSet);
							if (objDirectoryEntryNew != null)
							{
								strReturnValue = string.Format("{0};{1}",
																		objDirectoryEntryNew.Properties[dsiCommon.AD_ATTR_SAMACCT][0].ToString(),
																		objDirectoryEntryNew.Properties[dsiCommon.AD_ATTR_UPN][0].ToString()
															);
								strReturnValue = string.Format("{0};1", strReturnValue);

								objDirectoryEntryNew.Close();
								objDirectoryEntryNew.Dispose();
							}
							else
							{
								strFilter = string.Format("(&(objectClass=user)({0}={1}))", objXMLFilterNode.InnerText, strFilterToUse);

								objDirectoryEntryNew = ADSIHandle.GetOneObject(strFilter, string.Empty, string.Empty, targetOU, pwdLastSet);
								if (objDirectoryEntryNew != null)
								{
									strReturnValue = string.Format("{0};{1}",
																			objDirectoryEntryNew.Properties[dsiCommon.AD_ATTR_SAMACCT][0].ToString(),
																			string.Empty
																			);
									strReturnValue = string.Format("{0};2", strReturnValue);

									objDirectoryEntryNew.Close();
									objDirectoryEntryNew.Dispose();
								}
								else
								{
									strReturnValue = ";";
									strReturnValue = string.Format("{0}0", strReturnValue);
								}
							}
						}

					}
				}

			}
			catch (Exception exError)
			{
				// After an exception the result keeps whatever it held at that point, usually ";",
				// and still receives the flag below.
				LogHandler.WriteToEventLog(string.Format("PWSyncFacade.GetMappedUser> {0} could not retreive values. Message [{1}]", AuthID, exError.Message), "ERR");
			}

			strReturnValue = string.Format("{0};{1}", strReturnValue, (testMode ? 1 : 0));
			return (strReturnValue);
		}
		#endregion

		#region GetMappedGroup
		/// <summary>
		/// Follows the same steps as GetMappedUser, but it searches for objectClass=group using the
		/// attribute in destDomainAccountAttr, and it has no dispatch by target type. Unlike
		/// GetMappedUser, a plain domain gets ";" back unchanged on no match. strDomain must be XML
		/// whenever the early return is skipped, because LoadXml below gets it as is.
		/// </summary>
		public string GetMappedGroup(string UserName, string strSourceKeyAttribute, string strDomain, string AuthID)
		{
			string strADHost = string.Empty;
			string strADUserName = string.Empty;

			string strReturnValue = ";";

			bool IsValidADPassword;
			try
			{
				LogHandler.WriteToEventLog("Current Values", string.Empty);

				UserName = encryptHandle.Decrypt(UserName, "USER_NAME_KEY_PLACEHOLDER");
				strSourceKeyAttribute = encryptHandle.Decrypt(strSourceKeyAttribute, "SOURCE_KEY_ATTRIBUTE_KEY_PLACEHOLDER");
				AuthID = encryptHandle.Decrypt(AuthID, "AUTH_ID_KEY_PLACEHOLDER");

				if (!string.IsNullOrEmpty(strDomain))
				{
					strDomain = encryptHandle.Decrypt(strDomain, "DOMAIN_KEY_PLACEHOLDER");
				}

				LogHandler.WriteToEventLog(string.Format("UserName:{0}|SourceKeyAttr:{1}|AuthID:{2}", UserName, strSourceKeyAttribute, AuthID), string.Empty);
				string[] strAuthIDSplitStringArray = AuthID.Split('\\');

				bool bFlag = false;

				if (AuthID.IndexOf('\\') > -1)
				{
					strADHost = strAuthIDSplitStringArray[1];
					strADUserName = dsiCommon.LOGON;
					bFlag = true;
				}

				if (AuthID.IndexOf('@') > -1)
				{
					strADHost = AuthID;
					strADUserName = dsiCommon.EMAIL_NAME;
					bFlag = true;
				}

				if (bFlag)
				{
					IsValidADPassword = checkADUserProperty(strADUserName, strADHost);
					if (!IsValidADPassword)
					{
						new Exception("PWSyncFacade.GetMappedUser > Bad Credentials.");
						return string.Empty;
					}

					if (String.IsNullOrEmpty(targetOU) && testMode)
					{
						return string.Empty;
					}
				}
				else
				{
					new Exception("PWSyncFacade.GetMappedUser > AuthID not provided.");
					return string.Empty;
				}

				string strFilter = string.Empty;

				DirectoryEntry objDirectoryEntryNew = new DirectoryEntry();

				string strACCTCTRL = string.Empty;

				if (!string.IsNullOrEmpty(UserName))
				{
					// The group name is escaped before it is placed in the filter, and
					// extraIdFilter is not applied to group searches.
					strFilter = string.Format("(&(objectClass=group)({0}={1}))", destDomainAccountAttr, EscapeLdapFilterValue(UserName));

					LogHandler.WriteToEventLog(string.Format("{0}: Group Query: {1}", UserName, strFilter), string.Empty);

					objDirectoryEntryNew = ADSIHandle.GetOneObject(strFilter, string.Empty, string.Empty, targetOU, pwdLastSet);

					if (objDirectoryEntryNew != null)
					{
						strReturnValue = string.Format("{0};{1}",
															objDirectoryEntryNew.Properties[dsiCommon.AD_ATTR_SAMACCT][0].ToString(),
															objDirectoryEntryNew.Properties[dsiCommon.AD_ATTR_UPN][0].ToString()
														);

						if (objDirectoryEntryNew.Properties[dsiCommon.AD_ATTR_CONTROL].Value != null)
						{
							strACCTCTRL = objDirectoryEntryNew.Properties[dsiCommon.AD_ATTR_CONTROL][0].ToString();
						}

						objDirectoryEntryNew.Close();
						objDirectoryEntryNew.Dispose();
					}

					LogHandler.WriteToEventLog(string.Format("Group Result: {0} against {1}", strReturnValue, strFilter), string.Empty);

					// A plain domain returns here without the flag, giving either "sam;upn" or
					// ";".
					if (strDomain.ToLower().IndexOf(".xml") < 0)
					{
						return (strReturnValue);
					}
				}
				else
				{
					strReturnValue = ";";
				}

				XmlDocument XDoc = new XmlDocument();
				// This line is reached for ".xml" domains and for an empty UserName. Non-XML text
				// makes LoadXml throw, and the catch then returns ";;flag".
				XDoc.LoadXml(strDomain);

				if (XDoc.SelectSingleNode(dsiCommon.TARGET_TYPE).InnerText == "NOAD")
				{
					if (!string.IsNullOrEmpty(strReturnValue.Trim()))
					{
						strReturnValue = string.Format("{0};", strReturnValue);
					}
					else
					{
						strReturnValue = string.Format("{0}0", strReturnValue);
					}

					LogHandler.WriteToEventLog(string.Format("Result: {0} against {1}", strReturnValue, strFilter), string.Empty);
				}
				else if (XDoc.SelectSingleNode(dsiCommon.TARGET_TYPE).InnerText == "AD")
				{
					XmlNode objXMLFilterNode = XDoc.SelectSingleNode(dsiCommon.TARGET_FILTER);
					string strFilterToUse = XDoc.SelectSingleNode(string.Format("//Tools/Filter[@Name='{0}']", objXMLFilterNode.InnerText)).InnerText;

					if (strReturnValue != ";")
					{
						if (!string.IsNullOrEmpty(strACCTCTRL) && strACCTCTRL == strFilterToUse)
						{
							strReturnValue = string.Format("{0};",  strReturnValue);
						}
						else
						{
							strReturnValue = string.Format("{0};", strReturnValue);
						}
					}
					else
					{
						if (string.IsNullOrEmpty(strFilterToUse))
						{
							strReturnValue = string.Format("{0}0", strReturnValue);
						}
						else
						{
							// When there is no direct match, it tries the configured
							// attribute/value pair once. A hit becomes "sam;upn;1" and a miss
							// becomes ";0".
							strFilter = string.Format("(&(objectClass=group)({0}={1}))", objXMLFilterNode.InnerText, strFilterToUse);

							objDirectoryEntryNew = ADSIHandle.GetOneObject(strFilter, string.Empty, string.Empty, targetOU, pwdLastSet);
							if (objDirectoryEntryNew != null)
							{
								strReturnValue = string.Format("{0};{1}",
																		objDirectoryEntryNew.Properties[dsiCommon.AD_ATTR_SAMACCT][0].ToString(),
																		objDirectoryEntryNew.Properties[dsiCommon.AD_ATTR_UPN][0].ToString()
															);

								objDirectoryEntryNew.Close();
								objDirectoryEntryNew.Dispose();
							}
							else
							{
								strReturnValue = ";";
							}

							if (strReturnValue != ";")
							{
								strReturnValue = string.Format("{0};1", strReturnValue);
							}
							else
							{
								strReturnValue = string.Format("{0}0", strReturnValue);
							}
						}

					}

				}

			}
			catch (Exception exError)
			{
				LogHandler.WriteToEventLog(string.Format("PWSyncFacade.GetMappedGroup> {0} could not retreive values. Message [{1}]", AuthID, exError.Message), "ERR");
			}

			strReturnValue = string.Format("{0};{1}", strReturnValue, (testMode ? 1 : 0));
			return (strReturnValue);
		}
		#endregion

		#region GetTargetUsers
		/// <summary>
		/// Lists every account matched by strBaseFilter, leaving out names in protectedAccounts.
		/// The result is a flat list of "upn;sam;flag" triples joined by ';', for example
		/// "a@x;a;0;b@x;b;0". UserName is not decrypted here and appears only in the log. Every
		/// failure returns an empty string.
		/// </summary>
		public string GetTargetUsers(string UserName, string strSourceKeyAttribute, string strDomain, string AuthID)
		{
			string strReturnValue = string.Empty;

			try
			{
				LogHandler.WriteToEventLog("Current Values", string.Empty);

				AuthID = encryptHandle.Decrypt(AuthID, "AUTH_ID_KEY_PLACEHOLDER");

				if (!string.IsNullOrEmpty(strDomain))
				{
					strDomain = encryptHandle.Decrypt(strDomain, "DOMAIN_KEY_PLACEHOLDER");
				}

				string strADHost = string.Empty;
				string strADUserName = string.Empty;
				string[] strAuthIDSplitStringArray = AuthID.Split('\\');

				bool IsValidADPassword;


				bool bFlag = false;

				if (AuthID.IndexOf('\\') > -1)
				{
					strADHost = strAuthIDSplitStringArray[1];
					strADUserName = dsiCommon.LOGON;
					bFlag = true;
				}

				if (AuthID.IndexOf('@') > -1)
				{
					strADHost = AuthID;
					strADUserName = dsiCommon.EMAIL_NAME;
					bFlag = true;
				}

				if (bFlag)
				{
					IsValidADPassword = checkADUserProperty(strADUserName, strADHost);
					if (!IsValidADPassword)
					{
						new Exception("PWSyncFacade.GetMappedUser > Bad Credentials.");
						return string.Empty;
					}

					if (String.IsNullOrEmpty(targetOU) && testMode)
					{
						return string.Empty;
					}
				}
				else
				{
					new Exception("PWSyncFacade.GetMappedUser > AuthID not provided.");
					return string.Empty;
				}

				Hashtable objUsersCollection;

				string strFilter = strBaseFilter;

				LogHandler.WriteToEventLog(string.Format("{0}: Query: {1}", UserName, strFilter), string.Empty);

				StringBuilder strbuilder = new StringBuilder();
				// The property-name argument passed on is LOGON or EMAIL_NAME, depending on the
				// AuthID form, and the requested attributes come from strADProperties split on
				// ';'.
				objUsersCollection = ADSIHandle.GetObjectProperties(strFilter, strADProperties.Split(new char[] { ';' }), strADUserName, string.Empty, string.Empty, targetOU, pwdLastSet);
				foreach (string ObjUserName in objUsersCollection.Keys)
				{
					// Exclusion is an exact, case-sensitive match of the collection key against
					// protectedAccounts.
					if (protectedAccounts.Where(MemberOf => MemberOf == ObjUserName).ToArray().Length == 0)
					{
						if (strbuilder.Length > 0)
						{
							strbuilder.Append(";");
						}

						// The UPN is read with the lowercase key "userprincipalname", and each
						// triple ends with the test-mode flag.
						strbuilder.AppendFormat("{0};{1};{2}", ((Hashtable)objUsersCollection[ObjUserName])["userprincipalname"].ToString(), ((Hashtable)objUsersCollection[ObjUserName])[dsiCommon.AD_ATTR_SAMACCT].ToString(), (testMode ? 1 : 0));
					}
				}
				strReturnValue = strbuilder.ToString();
				strbuilder.Remove(0, strbuilder.Length);

				// The logged count includes protected accounts even though they were left out of
				// the result.
				LogHandler.WriteToEventLog(string.Format("Users Count [{0}] pulled by query [{1}].", objUsersCollection.Count.ToString(), strFilter), string.Empty);
			}
			catch (Exception exError)
			{
				LogHandler.WriteToEventLog(string.Format("PWSyncFacade.GetMappedUser> {0} could not retreive values. Message [{1}]", AuthID, exError.Message), "ERR");
			}

			return (strReturnValue);
		}
		#endregion

		/// <summary>
		/// Replaces each of the five characters that have special meaning in an LDAP filter with a
		/// backslash and its two-digit hex code, so a value cannot change the structure of the
		/// filter. For example, "a*(b)" becomes "a\2a\28b\29". Null and empty values come back
		/// unchanged.
		/// </summary>
		private static string EscapeLdapFilterValue(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return value;
			}

			StringBuilder sbEscaped = new StringBuilder(value.Length);
			foreach (char c in value)
			{
				switch (c)
				{
					case '\\': sbEscaped.Append("\\5c"); break;
					case '*': sbEscaped.Append("\\2a"); break;
					case '(': sbEscaped.Append("\\28"); break;
					case ')': sbEscaped.Append("\\29"); break;
					case '\0': sbEscaped.Append("\\00"); break;
					default: sbEscaped.Append(c); break;
				}
			}
			return sbEscaped.ToString();
		}
	}
	#endregion
}
