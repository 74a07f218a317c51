/*
 * Handles user provisioning requests against two kinds of target: a Google user directory reached
 * through GoogleUserStore, and a relational database reached over ODBC. Every mapped-user method
 * first loads the target's settings by strTargetName. The write methods then look the user up by
 * UserName, require the expected number of matches, refuse keys listed in ExcludedUsers, and check
 * a UserCreate, UserUpdate or UserDelete flag before writing. Attribute values come from the
 * children of the request's UserAttributes element. Database statements are configured templates
 * whose {{name}} tokens bindSqlValues turns into positional ODBC parameters on one command, reused
 * for the lookup and then the write. Write methods reply with one element keyed by
 * TargetKeyAttribute; the list methods reply with a List element and swallow errors.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using FenleRo.Utils;
using System.Data;
using System.Data.Odbc;
using System.Web;
using System.ServiceModel;
using PWSyncEntity;

namespace PWSyncFacadeWindowsService
{
  public partial class PWSyncFacade : IPWSyncContactCallback, IPWSyncMonitoringContactCallback, IPWSyncFacade
  {
    /// <summary>
    /// Update the mapped Google user from the user attributes of the request
    /// </summary>
    /// <param name="UserName"></param>
    /// <param name="strTargetName"></param>
    /// <param name="AuthID"></param>
    /// <returns>string</returns>
    public string updateGoogleMappedUser(string UserName, string strTargetName, string AuthID, XmlDocument oXmlDoc)
    {
      string strProcessMessage = string.Empty;
      try
      {
        PWSyncGoogle oPWSyncGoogle = new PWSyncGoogle();
        PWSyncGoogleStore oPWSyncGoogleStore = new PWSyncGoogleStore();
        List<GoogleUser> alGoogleUs = new List<GoogleUser>();
        int intUserCount = 0;
        GoogleUser oGoogleUser = null;

        // Loads the Google target's settings by name; the filter, key attribute, excluded users,
        // attribute lists and update flag used below all come from this object.
        oPWSyncGoogle = oPWSyncGoogleStore.getPWSyncGoogle(strTargetName);
        // The whole user list for the target is fetched in one call, and matching against UserName
        // happens locally in the loop below.
        alGoogleUs = GoogleUserStore.getGoogleUsers(oPWSyncGoogle);
        // A null list and an empty list raise the same error, which carries the request XML and
        // the Filter so the log shows what was asked.
        if (alGoogleUs == null)
          throw new Exception(string.Format("PWSyncFacadeCommonError2c4af257-1092-4d32-9f26-1ddf0af8b7fd:Could not find GoogleUser[{0}] but query did not error.  Did you specify a user that is excluded by the request or outside of Filter parameter? User id: {1} Request: {2} Filter: {3}.", oPWSyncGoogle.Name, UserName, oXmlDoc.InnerXml, oPWSyncGoogle.Filter));
        if (alGoogleUs.Count < 1)
          throw new Exception(string.Format("PWSyncFacadeCommonError2c4af257-1092-4d32-9f26-1ddf0af8b7fd:Could not find GoogleUser[{0}] but query did not error.  Did you specify a user that is excluded by the request or outside of Filter parameter? User id: {1} Request: {2} Filter: {3}.", oPWSyncGoogle.Name, UserName, oXmlDoc.InnerXml, oPWSyncGoogle.Filter));
        else
        {
          intUserCount = 0;
          oGoogleUser = null;
          StringBuilder sbLog = new StringBuilder();
          bool boolReturnData = false;

          if (alGoogleUs.Count > 0)
          {
            oGoogleUser = new GoogleUser();
            foreach (GoogleUser oTempGoogleUser in alGoogleUs)
            {
              // Each user gets the configured key attribute as targetKey before its targetKeyValue
              // is compared. The comparison lowercases both sides, so UserName "User1" matches the
              // key "user1", and users with an empty key value never match.
              oTempGoogleUser.targetKey = oPWSyncGoogle.TargetKeyAttribute;
              if (!String.IsNullOrEmpty(oTempGoogleUser.targetKeyValue) && (oTempGoogleUser.targetKeyValue.ToLower() == UserName.ToLower()))
              {
                // Every match is counted and the last one kept, so the count below can reject
                // duplicates.
                intUserCount++;
                oGoogleUser = oTempGoogleUser;
                sbLog.AppendLine(string.Format("Found User with id[{0}], email[{1}], and {2}[{3}]. The filter is [{4}]", oTempGoogleUser.id, oTempGoogleUser.primaryEmail, oPWSyncGoogle.TargetKeyAttribute, oTempGoogleUser.targetKeyValue, oPWSyncGoogle.Filter));
              }
            }
            // All matches go to the event log as a single entry, then the builder is emptied.
            LogHandler.WriteToEventLog(sbLog.ToString(), string.Empty); sbLog.Remove(0, sbLog.Length);
            // Exactly one match allows the update. Two or more throw the duplicate error, and zero
            // throws the not-found error, which happens when users exist but none has a key equal
            // to UserName.
            if (intUserCount == 1)
              boolReturnData = true;
            else if (intUserCount > 1)
            {
              oGoogleUser = null;
              throw new Exception(string.Format("PWSyncFacadeCommonErrorbc09f60f-9772-4978-9dfd-1028ee3f646f:Found duplicate lookup keys based on PWEncryptedUser[{0}] so update action is not possible.  Resolve duplicates so that update will function, or specific a strTargetName which does not contain duplicates for UserName. User id: {1} Request: {2} Filter: {3}.", oPWSyncGoogle.Name, UserName, oXmlDoc.InnerXml, oPWSyncGoogle.Filter));
            }
            else
            {
              oGoogleUser = null;
              throw new Exception(string.Format("PWSyncFacadeCommonErrorc6162e71-2fdc-4f67-8d81-688e422cad3f:Could not find PWEncryption User[{0}] so update action is not possible.  Underlying query succeeded, but returned no results.  Did you specify a user that is excluded by the request or outside of Filter parameter? User id: {1} Request: {2} Filter: {3}.", oPWSyncGoogle.Name, UserName, oXmlDoc.InnerXml, oPWSyncGoogle.Filter));
            }
          }
          if (oGoogleUser != null)
          {
            if (boolReturnData)
            {
              // The key is lowercased before the lookup, and Array.IndexOf compares exactly, so
              // ExcludedUsers entries only match when stored in lowercase.
              if (!string.IsNullOrEmpty(oGoogleUser.targetKeyValue) && Array.IndexOf(oPWSyncGoogle.ExcludedUsers, oGoogleUser.targetKeyValue.ToLower()) > -1)
              {
                LogHandler.WriteToEventLog(string.Format("Excluded user {0} from updatePWEncryptedUser request for User id: {1} Request: {2} AuthID: {3}", oGoogleUser.targetKeyValue.ToLower(), UserName, oXmlDoc.InnerXml, AuthID), string.Empty);
                throw new Exception(string.Format("Excluded user[{0}] from this update request.", (oGoogleUser.targetKeyValue.ToLower())));
              }

              // Only child elements named in UserIncludeAtts are kept. The name test trims but
              // keeps case, and kept names are stored lowercased. A repeated element name makes
              // Hashtable.Add throw, and a request without UserAttributes or ObjectId fails when
              // SelectSingleNode returns null.
              XmlNode oUserAttributesNode = oXmlDoc.SelectSingleNode("//UserAttributes");
              Hashtable oHTUserDetails = new Hashtable();
              foreach (XmlNode oChildNode in oUserAttributesNode.ChildNodes)
              {
                string strNodeName = oChildNode.Name;
                // Values are trimmed and HTML-decoded, so "a&amp;b" is stored as "a&b".
                string strValue = HttpUtility.HtmlDecode(oChildNode.InnerText.Trim());
                if (Array.IndexOf<string>(oPWSyncGoogle.UserIncludeAtts, strNodeName.Trim()) > -1)
                {
                  oHTUserDetails.Add(strNodeName.ToLower(), strValue);
                  LogHandler.WriteToEventLog(string.Format("[Processable]Getting data for {0} the User id: {1}  with NodeName: {2}, value: {3}. Attribute is [{4}].", oXmlDoc.SelectSingleNode("//ObjectId").InnerText, UserName, oChildNode.Name, strValue, strNodeName), string.Empty);
                }
                else
                {
                  LogHandler.WriteToEventLog(string.Format("[Not Processable]Getting data for {0} the User id: {1}  with NodeName: {2}, value: {3}.", oXmlDoc.SelectSingleNode("//ObjectId").InnerText, UserName, oChildNode.Name, strValue), string.Empty);
                }
              }
              string strObjectID = oXmlDoc.SelectSingleNode("//ObjectId").InnerText;
              // With UserUpdate off nothing is written, only logged, and the reply below is still
              // built for the matched user.
              if (oPWSyncGoogle.UserUpdate)
              {
                // The user passes first through updateGoogleUser, with the kept attributes and
                // UserMappedDetailAtts, and then through GoogleUserStore.updateGoogleUser. Each
                // call returns the user that the next step and the reply use.
                oGoogleUser = updateGoogleUser(oHTUserDetails, oPWSyncGoogle.UserMappedDetailAtts, oGoogleUser);
                oGoogleUser = GoogleUserStore.updateGoogleUser(oPWSyncGoogle, oGoogleUser);
              }
              else
              {
                LogHandler.WriteToEventLog(string.Format("User[{0}] exists based on Target[{1}], however the config param UserUpdate in PWSyncGoogle Filter[{2}] prevents this function from updating the user. User id: {3}.", UserName, targetOU, oPWSyncGoogle.Filter, oXmlDoc.SelectSingleNode("//ObjectId").InnerText), string.Empty);
              }
            }
          }

          // With TargetKeyAttribute "uid" and key "user1" this yields <uidUser uid="user1"
          // updateddt="" />.
          strProcessMessage = string.Format("<{0}User {0}=\"{1}\" {2}=\"\" />", (oPWSyncGoogle.TargetKeyAttribute), (oGoogleUser.targetKeyValue), ("updateddt"));
        }
      }
      catch (Exception ex)
      {
        throw ex;
      }
      return strProcessMessage;
    }

    /// <summary>
    /// Retrieve Google user list
    /// </summary>
    /// <param name="strTargetName"></param>
    /// <param name="AuthID"></param>
    /// <returns>XML string</returns>
    public string getGoogleMappedUsers(string strTargetName, string AuthID)
    {
      string strReturnMessage = string.Empty;
      try
      {
        PWSyncGoogle oPWSyncGoogle = new PWSyncGoogle();
        PWSyncGoogleStore oPWSyncGoogleStore = new PWSyncGoogleStore();
        oPWSyncGoogle = oPWSyncGoogleStore.getPWSyncGoogle(strTargetName);
        // The raw text from the store is wrapped in a List element named after the key attribute,
        // for example <uidList>...</uidList>.
        strReturnMessage = GoogleUserStore.getGoogleUsersRaw(oPWSyncGoogle);
        strReturnMessage = string.Format("<{0}List>{1}</{0}List>", (oPWSyncGoogle.TargetKeyAttribute), strReturnMessage);
      }
      catch (Exception)
      {
      }
      // The empty catch swallows every exception, so a failed settings load or query returns an
      // empty string instead of an error.
      return strReturnMessage;
    }

    /// <summary>
    /// Deletes the RDBMS user defined by the target name and returns a PWSyncProvision Response message
    /// </summary>
    /// <param name="UserName"></param>
    /// <param name="strTargetName"></param>
    /// <param name="AuthID"></param>
    /// <param name="oXmlDoc"></param>
    /// <returns></returns>
    public string deleteRDBMSMappedUser(string UserName, string strTargetName, string AuthID, XmlDocument oXmlDoc)
    {
      string strProcessMessage = string.Empty;
      bool boolReturnData = false;
      string strReturnUniqueKey = string.Empty;
      // Created before the try so the finally block can test State even when loading the settings
      // throws before the real connection exists.
      OdbcConnection rdbmsConnection = new OdbcConnection();

      try
      {
        PWSyncRDBMS oPWsRDBMS = new PWSyncRDBMS();
        PWSyncRDBMSStore oPWsRDBMSD = new PWSyncRDBMSStore();

        oPWsRDBMS = oPWsRDBMSD.getPWSyncRDBMS(strTargetName);
        string strSelectString = oPWsRDBMS.getSelectFullString();
        // The false variant opens the connection; only the true variant is ever written to the
        // log.
        string strConn = oPWsRDBMS.getConnectionString(false);
        string strConnBlinded = oPWsRDBMS.getConnectionString(true);
        LogHandler.WriteToEventLog(string.Format("Connection String: [{0}] for [{1}] ", strConnBlinded, strTargetName), string.Empty);
        rdbmsConnection = new OdbcConnection(strConn);
        OdbcCommand rdbmsCommand = new OdbcCommand();
        // The lookup template's {{username}} token becomes a ? parameter on rdbmsCommand, so the
        // logged query shows the marker, not the name. The same command is later rebound for the
        // delete.
        strSelectString = bindSqlValues(rdbmsCommand, strSelectString, new Hashtable() { { "username", UserName } });
        LogHandler.WriteToEventLog(string.Format("Query String: [{0}] for [{1}] ", strSelectString, strTargetName), string.Empty);

        rdbmsCommand.CommandText = strSelectString;
        rdbmsCommand.Connection = rdbmsConnection;
        int rowCount = 0;

        OdbcDataReader myReader;
        try
        {
          rdbmsConnection.Open();
          LogHandler.WriteToEventLog(string.Format("Connected with: [{0}] for [{1}] ", strConnBlinded, strTargetName), string.Empty);
          myReader = rdbmsCommand.ExecuteReader();
          LogHandler.WriteToEventLog(string.Format("Executed Query: [{0}] for [{1}] ", strSelectString, strTargetName), string.Empty);

          // Each row's key column is lowercased. The first row whose key is in ExcludedUsers
          // aborts the whole request, so no delete runs for an excluded account. The key of the
          // last row read is kept for the reply.
          while (myReader.Read())
          {
            // The key column is read by name, so the select must return a column named exactly as
            // TargetKeyAttribute, or the reader throws.
            strReturnUniqueKey = myReader[oPWsRDBMS.TargetKeyAttribute].ToString().ToLower();
            if (Array.IndexOf(oPWsRDBMS.ExcludedUsers, strReturnUniqueKey) < 0)
              rowCount++;
            else
            {
              LogHandler.WriteToEventLog(string.Format("Excluded user [{0}] from deletePWSyncProvision request for User id: [{1}] Request: [{2}]", strReturnUniqueKey, UserName, AuthID), string.Empty);
              throw new Exception(string.Format("Excluded user from info returned from PWSyncRDBMS request.[{0}]", (oPWsRDBMS.Name)));
            }
          }
          // The reader is closed before the command is reused, because a connection with an open
          // data reader cannot run another command.
          myReader.Close();
        }
        catch (Exception ex)
        {
          throw ex;
        }
        // Only exactly one row allows the delete. Zero rows raise the not-found error and more
        // than one raises the duplicate error, so rowCount is 1 whenever the code below runs.
        if (rowCount == 1)
          boolReturnData = true;
        else if (rowCount < 1)
        {
          throw new Exception(string.Format("PWSyncFacadeCommonErrorc6162e71-2fdc-4f67-8d81-688e422cad3f:Could not find PWEncryption User[{0}] so update action is not possible.  Underlying query succeeded, but returned no results.  Did you specify a user that is excluded by the request or outside of Filter parameter? User id: {1} Request: {2} Filter: {3}.", oPWsRDBMS.Name, UserName, oXmlDoc.InnerXml, oPWsRDBMS.Filter));
        }
        else if (rowCount > 1)
        {
          throw new Exception(string.Format("PWSyncFacadeCommonErrorbc09f60f-9772-4978-9dfd-1028ee3f646f:Found duplicate lookup keys based on PWEncryptedUser[{0}] so update action is not possible.  Resolve duplicates so that update will function, or specific a strTargetName which does not contain duplicates for UserName. User id: {1} Request: {2} Filter: {3}.", oPWsRDBMS.Name, UserName, oXmlDoc.InnerXml, oPWsRDBMS.Filter));
        }

        if (rowCount == 1)
        {
          if (boolReturnData)
          {
            string strObjectID = oXmlDoc.SelectSingleNode("//ObjectId").InnerText;
            // Unlike the Google update, a disabled flag here throws instead of only logging.
            if (oPWsRDBMS.UserDelete)
            {
              string strDeleteString = oPWsRDBMS.getDeleteFullString();
              // Two copies of the statement are kept. The executed one gets ? parameters. The
              // logged one has {{username}} replaced by the name with single quotes escaped, so
              // "o'neil" appears as "o\'neil".
              string strDeleteStringBlinded = strDeleteString;
              strDeleteString = bindSqlValues(rdbmsCommand, strDeleteString, new Hashtable() { { "username", UserName } });
              strDeleteStringBlinded = strDeleteStringBlinded.Replace("{{username}}", UserName.Replace("'", "\\'"));
              LogHandler.WriteToEventLog(string.Format("Delete string: [{0}] for [{1}] ", strDeleteStringBlinded, strTargetName), string.Empty);
              rdbmsCommand.CommandText = strDeleteString;
              // Runs on the connection opened for the lookup, which is still open at this point.
              rdbmsCommand.ExecuteNonQuery();
            }
            else
            {
              throw new Exception(string.Format("Settings do not allow the deletion of the User[{0}].  Check the value under the PWSyncRDBMS[{1}] Filter[{2}]. User id: {3}.", UserName, targetOU, oPWsRDBMS.Filter, oXmlDoc.SelectSingleNode("//ObjectId").InnerText));
            }
          }
        }

        // The reply names the key returned by the lookup, lowercased, not UserName as sent, for
        // example <uidUser uid="user1" updateddt="" />.
        strProcessMessage = string.Format("<{0}User {0}=\"{1}\" {2}=\"\" />", (oPWsRDBMS.TargetKeyAttribute), strReturnUniqueKey, ("updateddt"));
      }
      catch (Exception ex)
      {
        throw ex;
      }
      finally
      {
        // Closed only when open, so a failure before Open leaves nothing to close.
        if (rdbmsConnection.State == ConnectionState.Open)
          rdbmsConnection.Close();
      }
      return strProcessMessage;
    }

    /// <summary>
    /// Create RDBMS user
    /// </summary>
    /// <param name="UserName"></param>
    /// <param name="strTargetName"></param>
    /// <param name="AuthID"></param>
    /// <returns>string</returns>
    public string createRDBMSMappedUser(string UserName, string strTargetName, string AuthID, XmlDocument oXmlDoc)
    {
      string strProcessMessage = string.Empty;
      bool boolReturnData = false;
      string strReturnUniqueKey = string.Empty;
      OdbcConnection rdbmsConnection = new OdbcConnection();

      try
      {
        PWSyncRDBMS oPWsRDBMS = new PWSyncRDBMS();
        PWSyncRDBMSStore oPWsRDBMSD = new PWSyncRDBMSStore();

        oPWsRDBMS = oPWsRDBMSD.getPWSyncRDBMS(strTargetName);
        string strSelectString = oPWsRDBMS.getSelectFullString();
        string strConn = oPWsRDBMS.getConnectionString(false);
        string strConnBlinded = oPWsRDBMS.getConnectionString(true);
        LogHandler.WriteToEventLog(string.Format("Connection String: [{0}] for [{1}] ", strConnBlinded, strTargetName), string.Empty);
        rdbmsConnection = new OdbcConnection(strConn);
        OdbcCommand rdbmsCommand = new OdbcCommand();
        strSelectString = bindSqlValues(rdbmsCommand, strSelectString, new Hashtable() { { "username", UserName } });
        LogHandler.WriteToEventLog(string.Format("Query String: [{0}] for [{1}] ", strSelectString, strTargetName), string.Empty);

        rdbmsCommand.CommandText = strSelectString;
        rdbmsCommand.Connection = rdbmsConnection;
        int rowCount = 0;

        OdbcDataReader myReader;
        try
        {
          rdbmsConnection.Open();
          LogHandler.WriteToEventLog(string.Format("Connected with: [{0}] for [{1}] ", strConnBlinded, strTargetName), string.Empty);
          myReader = rdbmsCommand.ExecuteReader();
          LogHandler.WriteToEventLog(string.Format("Executed Query: [{0}] for [{1}] ", strSelectString, strTargetName), string.Empty);
          while (myReader.Read())
          {
            // The same row checks as the delete lookup: lowercased key, and abort on an excluded
            // key.
            strReturnUniqueKey = myReader[oPWsRDBMS.TargetKeyAttribute].ToString().ToLower();
            if (Array.IndexOf(oPWsRDBMS.ExcludedUsers, strReturnUniqueKey) < 0)
              rowCount++;
            else
            {
              LogHandler.WriteToEventLog(string.Format("Excluded user [{0}] from deletePWSyncProvision request for User id: [{1}] Request: [{2}]", strReturnUniqueKey, UserName, AuthID), string.Empty);
              throw new Exception(string.Format("Excluded user from info returned from PWSyncRDBMS request.[{0}]", (oPWsRDBMS.Name)));
            }
          }
          myReader.Close();
        }
        catch (Exception ex)
        {
          throw ex;
        }
        // For a create, any non-excluded matching row means the user already exists and aborts
        // with the duplicate error. The code below therefore runs only when the lookup returned no
        // rows.
        if (rowCount >= 1)
        {
          boolReturnData = true;
          throw new Exception(string.Format("PWSyncFacadeCommonErrorbc09f60f-9772-4978-9dfd-1028ee3f646f:Found duplicate lookup keys based on PWEncryptedUser[{0}] so update action is not possible.  Resolve duplicates so that update will function, or specific a strTargetName which does not contain duplicates for UserName. User id: {1} Request: {2} Filter: {3}.", (oPWsRDBMS.Name), UserName, oXmlDoc.InnerXml, oPWsRDBMS.Filter));
        }
        else
          boolReturnData = false;

        if (!boolReturnData)
        {
          if (!string.IsNullOrEmpty(strReturnUniqueKey) && Array.IndexOf(oPWsRDBMS.ExcludedUsers, strReturnUniqueKey.ToLower()) > -1)
          {
            LogHandler.WriteToEventLog(string.Format("Excluded user {0} from deletePWSyncProvision request for User id: {1} Request: {2} AuthID: {3}", strReturnUniqueKey.ToLower(), UserName, oXmlDoc.InnerXml, AuthID), string.Empty);
            throw new Exception(string.Format("Excluded user[{0}] from this delete request.", (strReturnUniqueKey)));
          }

          // Unlike the Google path, every child of UserAttributes is kept, with no include list,
          // and names are lowercased for the token lookups below.
          XmlNode oUserAttributesNode = oXmlDoc.SelectSingleNode("//UserAttributes");
          Hashtable oHTUserDetails = new Hashtable();
          foreach (XmlNode oChildNode in oUserAttributesNode.ChildNodes)
          {
            string strNodeName = oChildNode.Name;
            string strValue = HttpUtility.HtmlDecode(oChildNode.InnerText.Trim());
            oHTUserDetails.Add(strNodeName.ToLower(), strValue);
            LogHandler.WriteToEventLog(string.Format("[Processable]Getting data for {0} the User id: {1}  with NodeName: {2}, value: {3}. Attribute is [{4}].", oXmlDoc.SelectSingleNode("//ObjectId").InnerText, UserName, oChildNode.Name, strValue, strNodeName), string.Empty);
          }
          string strObjectID = oXmlDoc.SelectSingleNode("//ObjectId").InnerText;
          if (oPWsRDBMS.UserCreate)
          {
            // The new account's password is this fixed initial value and is never taken from the
            // request.
            string strUserPassword = "INITIAL_PASSWORD_PLACEHOLDER";
            string strCreateString = string.Empty;
            // The configured encryption type decides how the password is stored. MD5 and SHA1 are
            // hashed through encryptHandle, and any other value stores the password unchanged.
            switch (oPWsRDBMS.PWEncryptionType.ToString())
            {
              case "MD5":
                strCreateString = encryptHandle.MD5EncryptBased16(strUserPassword);
                break;
              case "SHA1":
                strCreateString = encryptHandle.SHAHashBased16(strUserPassword);
                break;
              default:
                strCreateString = strUserPassword;
                break;
            }

            // strCreateFullTokenString is the copy written to the log. {{password}} is swapped for
            // {sync:password} before any values are filled in, so the password never appears in
            // it, and {{username}} gets the quote-escaped name.
            string strCreateFullString = oPWsRDBMS.getInsertFullString();
            string strCreateFullTokenString = strCreateFullString.Replace("{{password}}", "{sync:password}");
            strCreateFullTokenString = strCreateFullTokenString.Replace("{{username}}", UserName.Replace("'", "\\'"));
            // The token names that drive the loop come from getSQLParams on the unmodified insert
            // template.
            Hashtable queryparams = oPWsRDBMS.getSQLParams(strCreateFullString);
            Hashtable oHTSqlValues = new Hashtable();
            foreach (string strParams in queryparams.Keys)
            {
              // The format doubles each brace, so for the name "email" strReplacement is
              // "{{email}}".
              string strReplacement = string.Format("{{{{{0}}}}}", strParams);
              string strActualReplacement = string.Empty;
              // A token with no matching attribute makes the lookup return null and ToString
              // throw; the empty catch leaves the value as an empty string.
              try
              {
                strActualReplacement = oHTUserDetails[strParams.ToLower()].ToString();
              }
              catch { }
              // Values are stored under lowercase names because bindSqlValues lowercases token
              // names before looking them up.
              oHTSqlValues[strParams.ToLower()] = strActualReplacement;
              strCreateFullTokenString = strCreateFullTokenString.Replace(strReplacement, strActualReplacement.Replace("'", "\\'"));

            }
            // Set after the loop so they override any request attribute named username or
            // password. The bound name is always UserName, and the password is the hashed or plain
            // initial value.
            oHTSqlValues["username"] = UserName;
            oHTSqlValues["password"] = strCreateString;
            strCreateFullString = bindSqlValues(rdbmsCommand, strCreateFullString, oHTSqlValues);
            LogHandler.WriteToEventLog(string.Format("Create string: [{0}] for User [{1}]", strCreateFullTokenString, strTargetName), string.Empty);
            rdbmsCommand.CommandText = strCreateFullString;
            // Executes on the lookup connection, which stays open until the finally block.
            rdbmsCommand.ExecuteNonQuery();
          }
          else
          {
            throw new Exception(string.Format("Provisioned user[{0}] based on PWSyncRDBMS[{1}] Filter[{2}].  Request with User id: {3}.  However, User Attributes dictionary UserCreate param is false so this action failed.", UserName, targetOU, oPWsRDBMS.Filter, oXmlDoc.SelectSingleNode("//ObjectId").InnerText));
          }
        }
        // Reaching this line means the lookup returned no rows, so strReturnUniqueKey is still
        // empty and the reply carries an empty key, for example <uidUser uid="" updateddt="" />.
        strProcessMessage = string.Format("<{0}User {0}=\"{1}\" {2}=\"\" />", (oPWsRDBMS.TargetKeyAttribute), strReturnUniqueKey, ("updateddt"));
      }
      catch (Exception ex)
      {
        throw ex;
      }
      finally
      {
        if (rdbmsConnection.State == ConnectionState.Open)
          rdbmsConnection.Close();
      }
      return strProcessMessage;
    }

    /// <summary>
    /// Update RDBMS user
    /// </summary>
    /// <param name="UserName"></param>
    /// <param name="strTargetName"></param>
    /// <param name="AuthID"></param>
    /// <returns>string</returns>
    public string updateRDBMSMappedUser(string UserName, string strTargetName, string AuthID, XmlDocument oXmlDoc)
    {
      string strProcessMessage = string.Empty;
      bool boolReturnData = false;
      string strReturnUniqueKey = string.Empty;
      OdbcConnection rdbmsConnection = new OdbcConnection();

      try
      {
        PWSyncRDBMS oPWsRDBMS = new PWSyncRDBMS();
        PWSyncRDBMSStore oPWsRDBMSD = new PWSyncRDBMSStore();

        oPWsRDBMS = oPWsRDBMSD.getPWSyncRDBMS(strTargetName);
        string strSelectString = oPWsRDBMS.getSelectFullString();
        string strConn = oPWsRDBMS.getConnectionString(false);
        string strConnBlinded = oPWsRDBMS.getConnectionString(true);
        LogHandler.WriteToEventLog(string.Format("Connection String: [{0}] for [{1}] ", strConnBlinded, strTargetName), string.Empty);
        rdbmsConnection = new OdbcConnection(strConn);
        OdbcCommand rdbmsCommand = new OdbcCommand();
        // The lookup is bound the same way as in the delete and create paths, and the command is
        // reused for the update.
        strSelectString = bindSqlValues(rdbmsCommand, strSelectString, new Hashtable() { { "username", UserName } });
        LogHandler.WriteToEventLog(string.Format("Query String: [{0}] for [{1}] ", strSelectString, strTargetName), string.Empty);
        rdbmsCommand.CommandText = strSelectString;
        rdbmsCommand.Connection = rdbmsConnection;
        int rowCount = 0;

        OdbcDataReader myReader;
        try
        {
          rdbmsConnection.Open();
          LogHandler.WriteToEventLog(string.Format("Connected with: [{0}] for [{1}] ", strConnBlinded, strTargetName), string.Empty);
          myReader = rdbmsCommand.ExecuteReader();
          LogHandler.WriteToEventLog(string.Format("Executed Query: [{0}] for [{1}] ", strSelectString, strTargetName), string.Empty);
          strProcessMessage = string.Format("<{0}List>", oPWsRDBMS.TargetKeyAttribute);
          while (myReader.Read())
          {
            // The same row checks as the other lookups: lowercased key, and abort on an excluded
            // key.
            strReturnUniqueKey = myReader[oPWsRDBMS.TargetKeyAttribute].ToString().ToLower();
            if (Array.IndexOf(oPWsRDBMS.ExcludedUsers, strReturnUniqueKey) < 0)
              rowCount++;
            else
            {
              LogHandler.WriteToEventLog(string.Format("Excluded user [{0}] from deletePWSyncProvision request for User id: [{1}] Request: [{2}]", strReturnUniqueKey, UserName, AuthID), string.Empty);
              throw new Exception(string.Format("Excluded user from info returned from PWSyncRDBMS request.[{0}]", (oPWsRDBMS.Name)));
            }
          }
          myReader.Close();
        }
        catch (Exception ex)
        {
          throw ex;
        }
        // As with the delete, only exactly one row lets the update proceed.
        if (rowCount == 1)
          boolReturnData = true;
        else if (rowCount < 1)
        {
          throw new Exception(string.Format("PWSyncFacadeCommonErrorc6162e71-2fdc-4f67-8d81-688e422cad3f:Could not find PWEncryption User[{0}] so update action is not possible.  Underlying query succeeded, but returned no results.  Did you specify a user that is excluded by the request or outside of Filter parameter? User id: {1} Request: {2} Filter: {3}.", oPWsRDBMS.Name, UserName, oXmlDoc.InnerXml, oPWsRDBMS.Filter));
        }
        else if (rowCount > 1)
        {
          throw new Exception(string.Format("PWSyncFacadeCommonErrorbc09f60f-9772-4978-9dfd-1028ee3f646f:Found duplicate lookup keys based on PWEncryptedUser[{0}] so update action is not possible.  Resolve duplicates so that update will function, or specific a strTargetName which does not contain duplicates for UserName. User id: {1} Request: {2} Filter: {3}.", oPWsRDBMS.Name, UserName, oXmlDoc.InnerXml, oPWsRDBMS.Filter));
        }

        if (rowCount == 1)
        {
          if (boolReturnData)
          {
            // All attributes are kept, as in the create path. Only the log masks an attribute
            // named password, writing {sync:password} instead of its value.
            XmlNode oUserAttributesNode = oXmlDoc.SelectSingleNode("//UserAttributes");
            Hashtable oHTUserDetails = new Hashtable();
            foreach (XmlNode oChildNode in oUserAttributesNode.ChildNodes)
            {
              string strNodeName = oChildNode.Name;
              string strValue = HttpUtility.HtmlDecode(oChildNode.InnerText.Trim());
              oHTUserDetails.Add(strNodeName.ToLower(), strValue);
              LogHandler.WriteToEventLog(string.Format("[Processable]Getting data for {0} the User id: {1}  with NodeName: {2}, value: {3}. Attribute is [{4}].", oXmlDoc.SelectSingleNode("//ObjectId").InnerText, UserName, oChildNode.Name, strNodeName.ToLower() == "password" ? "{sync:password}" : strValue, strNodeName), string.Empty);
            }
            string strObjectID = oXmlDoc.SelectSingleNode("//ObjectId").InnerText;

            if (oPWsRDBMS.UserUpdate)
            {

              string strUpdateString = oPWsRDBMS.getUpdateFullString();
              // The logged copy hides the password token and fills the quote-escaped user name, as
              // in the create path.
              string strUpdateStringTokens = strUpdateString.Replace("{{password}}", "{sync:password}");
              strUpdateStringTokens = strUpdateStringTokens.Replace("{{username}}", UserName.Replace("'", "\\'"));
              Hashtable queryparams = oPWsRDBMS.getSQLParams(strUpdateString);
              Hashtable oHTSqlValues = new Hashtable();
              // Each template token takes the request attribute of the same name, or an empty
              // string when it is absent. A token such as {{phone}} with no phone attribute
              // therefore binds an empty string.
              foreach (string strParams in queryparams.Keys)
              {
                string strReplacement = string.Format("{{{{{0}}}}}", strParams);
                string strActualReplacement = string.Empty;
                try
                {
                  strActualReplacement = oHTUserDetails[strParams.ToLower()].ToString();
                }
                catch { }
                oHTSqlValues[strParams.ToLower()] = strActualReplacement;
                strUpdateStringTokens = strUpdateStringTokens.Replace(strReplacement, strActualReplacement.Replace("'", "\\'"));
              }
              // Only username is overridden after the loop, so {{password}} binds the request's
              // password attribute as given, without the hashing applied on create.
              oHTSqlValues["username"] = UserName;
              strUpdateString = bindSqlValues(rdbmsCommand, strUpdateString, oHTSqlValues);
              LogHandler.WriteToEventLog(string.Format("Update string: [{0}] for User [{1}]", strUpdateStringTokens, strTargetName), string.Empty);
              rdbmsCommand.CommandText = strUpdateString;
              rdbmsCommand.ExecuteNonQuery();
            }
            else
            {
              throw new Exception(string.Format("Provisioned user[{0}] based on PWSyncRDBMS[{1}] Filter[{2}].  Request with User id: {3}.  However, User Attributes dictionary UserUpdate param is false so this action failed.", UserName, targetOU, oPWsRDBMS.Filter, oXmlDoc.SelectSingleNode("//ObjectId").InnerText));
            }
          }
        }


        strProcessMessage = string.Format("<{0}User {0}=\"{1}\" {2}=\"\" />", (oPWsRDBMS.TargetKeyAttribute), strReturnUniqueKey, ("updateddt"));
      }
      catch (Exception ex)
      {
        throw ex;
      }
      finally
      {
        if (rdbmsConnection.State == ConnectionState.Open)
          rdbmsConnection.Close();
      }
      return strProcessMessage;
    }

    /// <summary>
    /// Retrieve RDBMS user list
    /// </summary>
    /// <param name="UserName"></param>
    /// <param name="strTargetName"></param>
    /// <param name="AuthID"></param>
    /// <returns>string</returns>
    public string getRDBMSMappedUsers(string UserName, string strTargetName, string AuthID)
    {
      string strProcessMessage = string.Empty;
      string strReturnUniqueKey = string.Empty;

      try
      {
        PWSyncRDBMS oPWsRDBMS = new PWSyncRDBMS();
        PWSyncRDBMSStore oPWsRDBMSD = new PWSyncRDBMSStore();

        oPWsRDBMS = oPWsRDBMSD.getPWSyncRDBMS(strTargetName);
        string strSelectString = oPWsRDBMS.getSelectFullString();
        string strConn = oPWsRDBMS.getConnectionString(false);
        string strConnBlinded = oPWsRDBMS.getConnectionString(true);
        LogHandler.WriteToEventLog(string.Format("Connection String: [{0}] for [{1}] ", strConnBlinded, strTargetName), string.Empty);
        OdbcConnection rdbmsConnection = new OdbcConnection(strConn);
        OdbcCommand rdbmsCommand = new OdbcCommand();
        // If the select template has no {{username}} token, bindSqlValues leaves it unchanged and
        // the query is sent without a user filter.
        strSelectString = bindSqlValues(rdbmsCommand, strSelectString, new Hashtable() { { "username", UserName } });
        LogHandler.WriteToEventLog(string.Format("Query String: [{0}] for [{1}] ", strSelectString, strTargetName), string.Empty);
        rdbmsCommand.CommandText = strSelectString;
        rdbmsCommand.Connection = rdbmsConnection;
        int rowCount = 0;
        try
        {
          rdbmsConnection.Open();
          LogHandler.WriteToEventLog(string.Format("Connected with: [{0}] for [{1}] ", strConnBlinded, strTargetName), string.Empty);
          OdbcDataReader myReader = rdbmsCommand.ExecuteReader();
          LogHandler.WriteToEventLog(string.Format("Executed Query: [{0}] for [{1}] ", strSelectString, strTargetName), string.Empty);
          strReturnUniqueKey = string.Empty;
          // The list opens before any row is read, so an empty result still yields a pair of tags
          // such as <uidList></uidList>.
          strProcessMessage = string.Format("<{0}List>", oPWsRDBMS.TargetKeyAttribute);
          while (myReader.Read())
          {
            strReturnUniqueKey = myReader[oPWsRDBMS.TargetKeyAttribute].ToString().ToLower();
            // Unlike the write methods, an excluded key does not abort the listing and does not
            // advance rowCount. With rows a, an excluded x, and b, the element for b carries
            // Count="2".
            if (Array.IndexOf(oPWsRDBMS.ExcludedUsers, strReturnUniqueKey) < 0)
            {
              rowCount++;
              // With key uid and rows a and b, the body becomes <uid uid="a" /><uid uid="b"
              // Count="2" />, so the first element has no Count.
              if (rowCount == 1)
              {
                // Each row adds its element to the list. From the second row on, Count carries the
                // running total.
                strProcessMessage = string.Format("{2}<{0} {0}=\"{1}\" />", oPWsRDBMS.TargetKeyAttribute, strReturnUniqueKey, strProcessMessage);
              }
              else
              {
                strProcessMessage = string.Format("{3}<{0} {0}=\"{1}\" Count=\"{2}\" />", oPWsRDBMS.TargetKeyAttribute, strReturnUniqueKey, rowCount.ToString(), strProcessMessage);
              }
            }
            else
            {
              LogHandler.WriteToEventLog(string.Format("Excluded user [{0}] from getPWSyncProvision request for User id: [{1}] Request: [{2}]", strReturnUniqueKey, UserName, AuthID), string.Empty);
              // An excluded row adds an empty element in place of its key.
              strProcessMessage = string.Format("{1}<{0} />", oPWsRDBMS.TargetKeyAttribute, strProcessMessage);
            }
          }
          myReader.Close();
        }
        catch (Exception ex)
        {
          throw ex;
        }
        finally
        {
          // This finally runs on success and on error, so the connection is closed even when the
          // read throws.
          if (rdbmsConnection.State == ConnectionState.Open)
            rdbmsConnection.Close();
        }
        // The list closes with the TargetKeyAttribute element opened above.
        strProcessMessage = string.Format("{0}</{1}List>", strProcessMessage, oPWsRDBMS.TargetKeyAttribute);
      }
      catch
      {
      }
      // The outer empty catch swallows every error. A failed settings load returns an empty
      // string, and a failed read returns the text built so far without its closing tag.
      return strProcessMessage;
    }

    /// <summary>
    /// Replaces the {{name}} tokens of a statement (quoted or not) with positional parameters bound to the given values.
    /// Tokens without a value in the table are left as they are.
    /// </summary>
    private static string bindSqlValues(OdbcCommand oCommand, string strSql, Hashtable oHTValues)
    {
      // The same command is bound for the lookup and again for the write. Leftover parameters
      // would shift every positional value, so the list is emptied first.
      oCommand.Parameters.Clear();
      // Each {{name}} token, with or without surrounding single quotes, becomes a bare "?" marker,
      // so the quotes are dropped together with the token. Odbc parameters are positional, so
      // values are added in the order the tokens appear in the statement. For example "WHERE
      // a='{{username}}' AND b={{x}}" with both names in the table becomes "WHERE a=? AND b=?",
      // with the username value first and x second.
      return Regex.Replace(strSql, @"'\{\{([^{}]+)\}\}'|\{\{([^{}]+)\}\}", delegate(Match oMatch)
      {
        // Group 1 holds the name of a quoted token and group 2 that of a bare one. The name is
        // lowercased, so table keys must be lowercase, while template tokens may use any case.
        string strName = (oMatch.Groups[1].Success ? oMatch.Groups[1].Value : oMatch.Groups[2].Value).ToLower();
        // A name with no entry keeps its token text and adds no parameter, so the count of ?
        // markers always equals the count of parameters added.
        if (!oHTValues.ContainsKey(strName))
          return oMatch.Value;
        object oValue = oHTValues[strName];
        // Null values bind as an empty string and all others as their string form, so every
        // parameter is sent as text.
        oCommand.Parameters.AddWithValue("?", oValue == null ? string.Empty : oValue.ToString());
        return "?";
      });
    }
  }
}
