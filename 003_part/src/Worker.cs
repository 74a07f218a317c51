/*
 * Keeps a Windows service subscribed over WCF to a password-sync server. It receives password and
 * account events from that server and applies them to Active Directory by resetting passwords,
 * creating users or updating attributes, and reports each outcome to a separate monitoring
 * endpoint. Before acting, it checks an encrypted key read from the registry. That key either
 * allows everything under one account-name rule, or allows only a limited number of filtered
 * directory users, optionally until an expiry date. Settings, validation results, counters and the
 * group member list are held in static fields, so every session instance sees the same state. The
 * host is expected to call StartSubscription, RefreshGroupMembers and StopSubscription, while the
 * server calls the On… callbacks.
 */
using System;
using System.ServiceModel;
using FenleRo.Utils;
using System.DirectoryServices;
using System.Collections;
using System.Xml;
using System.Web;
using System.Text;
using PWSyncServerWindowsService.PWSyncContactProxies;

/// <summary>
/// WCF creates one Worker per session. Every field except cbClient is static, though, so all
/// sessions share the settings, validation flags, counters and member list, and each new instance
/// overwrites them again in its constructor.
/// </summary>
[ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession)]
public sealed class Worker : IPWSyncContactCallback, IPWSyncMonitoringContactCallback
{
    /// <summary>
    /// The duplex channel opened by StartSubscription and closed by StopSubscription. It belongs to
    /// this instance only, so StopSubscription must run on the same object that subscribed.
    /// </summary>
    private PWSyncContactClient cbClient;

    /// <summary>
    /// Reloads the shared encryption handle, registry handle and settings each time a session
    /// instance is built. Reads that throw for the two endpoint values are ignored, so a missing
    /// value falls back to its built-in default. Any other failure is logged and rethrown, so the
    /// instance is never created half-configured.
    /// </summary>
    public Worker()
    {
        try
        {
            // 暗号
            enc = new EncryptHandle(StringResolver.GetString(-522224280));

            reg = new RegHandle();
            reg.SubKey = StringResolver.GetString(-522224321);
            reg.ShowError = true;

            targetGroup = reg.Read(StringResolver.GetString(-522224353));
            // The trimmed registry value must equal exactly the same constant that the other
            // on/off flags in this class (checkSamePassword, options entries, account status) are
            // compared against; any other text, including an empty value, leaves TEST_MODE false.
            TEST_MODE = reg.Read(StringResolver.GetString(-522224375)).Trim() == StringResolver.GetString(-522224136);
            try { EndPoint = reg.Read(StringResolver.GetString(-522224160)); }
            catch { }
            // This covers both a read that threw, where EndPoint keeps its previous static value,
            // and a stored empty string. If the static value is still empty, the default address
            // is used.
            if (string.IsNullOrEmpty(EndPoint))
                EndPoint = StringResolver.GetString(-522224165);

            try { MonitoringEndPoint = reg.Read(StringResolver.GetString(-522224216)); }
            catch { }
            if (string.IsNullOrEmpty(MonitoringEndPoint))
                MonitoringEndPoint = StringResolver.GetString(-522224241);
        }
        catch (Exception ex)
        {
            LogHandler.WriteToEventLog(string.Format(StringResolver.GetString(-522224552), ex.Message), StringResolver.GetString(-522224598));
            // Rethrowing makes construction fail, so a session cannot start with enc or reg left
            // null.
            throw ex;
        }
    }

    private static string MonitoringEndPoint = string.Empty;
    private static EncryptHandle enc = null;
    private static RegHandle reg = null;
    private static string targetGroup = string.Empty;
    private static string EndPoint = string.Empty;
    private static bool TEST_MODE = false;
    /// <summary>
    /// Set when the key passes CBValidationAction. When true, OnPasswordReceived skips the expiry
    /// and count limits and applies only the account-name rule.
    /// </summary>
    private static bool valid = false;
    /// <summary>
    /// Set when the key passes the machine-bound BasicValidationAction, which brings in the
    /// docLimit and docCount checks.
    /// </summary>
    private static bool serialValid = false;
    private static bool isTrialLicense = false;
    /// <summary>
    /// Ceiling on counted users, replaced from the fourth field of the key by
    /// BasicValidationAction; the large default only applies until a key is read.
    /// </summary>
    private static int docLimit = 99999999;
    /// <summary>
    /// Number of distinct filtered users found by GetDocumentCount; it starts at 1 and is only
    /// refreshed by RefreshGroupMembers.
    /// </summary>
    private static int docCount = 1;
    private static DateTime validUntil = DateTime.Parse(StringResolver.GetString(-522230137));
    /// <summary>
    /// Set of user IDs found by CountUser across all group members. GetDocumentCount replaces it
    /// with an empty table before each full count, so its Count is the total of distinct users.
    /// </summary>
    private static Hashtable onFilterUsers = new Hashtable();
    /// <summary>
    /// Guards the write of docCount from RefreshGroupMembers.
    /// </summary>
    private static object lockObject = new object();
    /// <summary>
    /// Request type sent with every monitoring notification raised by this class.
    /// </summary>
    private static string monitoringRequestType = StringResolver.GetString(-522231434);
    /// <summary>
    /// The group members' account values joined into one string; CountUser splits it on ';' and
    /// OnPasswordReceived appends it to the excluded accounts.
    /// </summary>
    private static string groupMemberAccounts = string.Empty;
    /// <summary>
    /// Guards the replacement of groupMemberAccounts in RefreshGroupMembers.
    /// </summary>
    private static object lockObject2 = new object();

    ~Worker()
    {
    }

    /// <summary>
    /// Periodic refresh that re-runs key validation, recounts filtered users when only the
    /// machine-bound key is valid, and rebuilds the cached member list of targetGroup. Errors in
    /// the validation part are logged; errors in the member part are ignored and leave the previous
    /// list in place.
    /// </summary>
    public void RefreshGroupMembers()
    {
        try
        {
            // CBValidationAction is tried first; the machine-bound check and the user count only
            // run when it fails.
            valid = CBValidationAction();
            if (valid)
            {
                LogHandler.WriteToEventLog(StringResolver.GetString(-522224610), string.Empty);
            }
            else
            {
                LogHandler.WriteToEventLog(StringResolver.GetString(-522224395), string.Empty);
                serialValid = BasicValidationAction();
                if (serialValid)
                {
                    int count = 0;
                    try
                    {
                        // If the count throws, count stays 0, so docCount drops to 0 and the
                        // docLimit check in OnPasswordReceived cannot block requests until the
                        // next successful refresh.
                        count = GetDocumentCount();
                    }
                    catch { }
                    lock (lockObject)
                        docCount = count;
                }
                LogHandler.WriteToEventLog(StringResolver.GetString(-522224425), string.Empty);
            }
        }
        catch (Exception ex)
        {
            LogHandler.WriteToEventLog(String.Format(StringResolver.GetString(-522224440), ex.Message), StringResolver.GetString(-522224598));
        }

        try
        {
            // With no target group configured, there is nothing to collect and groupMemberAccounts
            // keeps its old value.
            if (!string.IsNullOrEmpty(targetGroup))
            {
                DirectoryEntry deGroupObj = ADSIHandle.GetOneObject(targetGroup);
                string ids = string.Empty;
                // Each value of this multi-valued group property is resolved to its own directory
                // object; the same property is walked by GetDocumentCount and OnPasswordReceived.
                foreach (object objID in deGroupObj.Properties[StringResolver.GetString(-522223760)])
                {
                    DirectoryEntry deUserObj = ADSIHandle.GetOneObject(objID.ToString());
                    if (!string.IsNullOrEmpty(ids))
                        ids = String.Format(StringResolver.GetString(-522223773), ids);
                    // The first value of the member's account property is read here; if a member
                    // lacks it, the exception falls to the outer catch and the whole refresh is
                    // dropped without updating groupMemberAccounts.
                    ids = String.Format(StringResolver.GetString(-522223768),
                        ids, deUserObj.Properties[StringResolver.GetString(-522223781)][0].ToString());
                    if (deUserObj != null)
                    {
                        deUserObj.Close();
                        deUserObj.Dispose();
                    }
                }
                deGroupObj.Close();
                deGroupObj.Dispose();
                // The joined string is built in a local and published in one assignment, so
                // readers never see a partly built list.
                lock (lockObject2)
                {
                    groupMemberAccounts = ids;
                }
            }
        }
        catch { }
    }

    /// <summary>
    /// Validates the key, builds a duplex NetTcp client with this instance as the callback target,
    /// and subscribes with a fresh key from CreateCBKey. If neither check passes, it throws before
    /// any connection is made. Every failure is logged and rethrown to the caller.
    /// </summary>
    public void StartSubscription()
    {
        try
        {
            valid = CBValidationAction();
            // A valid key takes precedence: serialValid is forced false, so OnPasswordReceived
            // uses only the valid branch.
            if (valid)
                serialValid = false;
            else
                serialValid = BasicValidationAction();

            if (!valid && !serialValid)
                throw new Exception(StringResolver.GetString(-522223818));

            EndpointAddress ea = new EndpointAddress(EndPoint);
            NetTcpBinding nb = new NetTcpBinding(SecurityMode.None);
            // One-hour close and send timeouts plus an unlimited receive timeout keep the
            // long-lived subscription channel open while idle. The monitoring client below uses 60
            // seconds for the same settings.
            nb.CloseTimeout = new TimeSpan(1, 0, 0);
            nb.SendTimeout = new TimeSpan(1, 0, 0);
            // Message size and reader quotas are raised to their maxima so that large callback
            // payloads, such as the XML in sourceXml, are not rejected by the default limits.
            nb.MaxReceivedMessageSize = Int32.MaxValue;
            nb.ReaderQuotas.MaxArrayLength = Int32.MaxValue;
            nb.ReaderQuotas.MaxBytesPerRead = Int32.MaxValue;
            nb.ReaderQuotas.MaxDepth = Int32.MaxValue;
            nb.ReaderQuotas.MaxNameTableCharCount = Int32.MaxValue;
            nb.ReaderQuotas.MaxStringContentLength = Int32.MaxValue;
            nb.ReliableSession?.InactivityTimeout = TimeSpan.MaxValue;
            nb.ReceiveTimeout = TimeSpan.MaxValue;
            nb.ReliableSession?.Ordered = true;

            // Wrapping this Worker in the InstanceContext is what lets the server invoke
            // OnPasswordReceived and the other callbacks on this object.
            cbClient = new PWSyncContactClient(
                new InstanceContext(this),
                nb,
                ea);

            // A new key is built for every subscription because it embeds a new GUID and the
            // current time.
            string cbKey = CreateCBKey();

            cbClient.Subscribe(cbKey);
        }
        catch (Exception ex)
        {
            LogHandler.WriteToEventLog(String.Format(StringResolver.GetString(-522223831), ex.Message), StringResolver.GetString(-522224598));
            throw ex;
        }
        return;
    }

    /// <summary>
    /// Ends the subscription opened by StartSubscription. If that never ran, cbClient is null; the
    /// resulting exception is logged here and not rethrown.
    /// </summary>
    public void StopSubscription()
    {
        try
        {
            cbClient.Unsubscribe();
        }
        catch (Exception ex)
        {
            LogHandler.WriteToEventLog(String.Format(StringResolver.GetString(-522223658), ex.Message), StringResolver.GetString(-522224598));
        }
    }

    /// <summary>
    /// Produces the encrypted subscription key: a formatted string with a constant, a new GUID, the
    /// uppercased machine name and a formatted timestamp, encrypted under a key made from a
    /// constant and the reversed machine name.
    /// </summary>
    private string CreateCBKey()
    {
        string machine = string.Empty;
        string reversedMachine = string.Empty;
        string result = string.Empty;
        try
        {
            machine = Environment.MachineName.ToUpper();
            // Example: machine "host01" becomes "HOST01" and, reversed, "10TSOH"; the second
            // ToUpper calls change nothing because the text is already uppercase.
            reversedMachine = StringHandler.ReverseString(machine.ToUpper());
            result = enc.Encrypt(
                string.Format(
                  StringResolver.GetString(-522223722),
                  StringResolver.GetString(-522223734),
                  Guid.NewGuid().ToString(),
                  machine,
                  DateTime.Now.ToString(StringResolver.GetString(-522224014))),
                string.Format(StringResolver.GetString(-522223768), StringResolver.GetString(-522224031), reversedMachine.ToUpper())
                );
        }
        catch (Exception ex)
        {
            LogHandler.WriteToEventLog(String.Format(StringResolver.GetString(-522224038), ex.Message), StringResolver.GetString(-522224598));
            throw ex;
        }
        return result;
    }

    #region ライセンスの認証
    /// <summary>
    /// Returns true only when the registry key decrypts under the fixed key and its second
    /// colon-separated field equals the fixed constant. A missing key, a failed decryption, a wrong
    /// field count or any exception all yield false.
    /// </summary>
    private bool CBValidationAction()
    {
        string encKey = string.Empty;
        bool result = false;
        try
        {
            encKey = reg.Read(StringResolver.GetString(-522224099));
            if (!string.IsNullOrEmpty(encKey))
            {
                // Splitting an empty string gives a one-element array, so if decryption throws
                // below, keys.Length is 1 and the four-field test fails.
                string[] keys = string.Empty.Split(':');
                string reversedKey =
                    StringHandler.ReverseString(StringResolver.GetString(-522223882));

                try
                {
                    // The decryption key is formatted from a constant and the reversed form of the
                    // same constant that field 1 must match.
                    encKey = enc.Decrypt(encKey, string.Format(StringResolver.GetString(-522223768), StringResolver.GetString(-522223899), reversedKey));
                    keys = encKey.Split(':');
                }
                catch { }

                // Exactly four colon-separated fields are required; a value with more or fewer
                // colons is rejected.
                if (keys.Length == 4)
                {
                    encKey = keys[1];
                    if (encKey == StringResolver.GetString(-522223882))
                    {
                        LogHandler.WriteToEventLog(StringResolver.GetString(-522224610), string.Empty);
                        result = true;
                    }
                }
            }
        }
        catch
        {
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Checks the same registry value against a key bound to this machine. On success it loads
    /// docLimit and validUntil and sets isTrialLicense. Every rejection is thrown inside the try
    /// and caught by the method's own catch, which logs it and returns false, so the method never
    /// throws to its callers.
    /// </summary>
    private bool BasicValidationAction()
    {
        string encKey = string.Empty;
        bool result = false;
        try
        {
            encKey = reg.Read(StringResolver.GetString(-522224099));
            if (!string.IsNullOrEmpty(encKey))
            {
                string[] keys = string.Empty.Split(':');
                // The decryption key uses the reversed uppercase machine name, so a value
                // encrypted for another host fails to decrypt, or fails the name check below.
                string reversedMachine =
                    StringHandler.ReverseString(Environment.MachineName.ToUpper());

                try
                {
                    encKey = enc.Decrypt(encKey, string.Format(StringResolver.GetString(-522223768), StringResolver.GetString(-522223899), reversedMachine));
                    keys = encKey.Split(':');
                }
                catch { }
                // Expected layout is type:machine:expiry:limit, for example a value starting with
                // M, then HOST01, a date and 500 for a time-limited key on host HOST01.
                if (keys.Length == 4)
                {
                    encKey = keys[1];
                    // The case-insensitive comparison accepts "host01" in the value for machine
                    // "HOST01".
                    if (encKey.ToUpper() == Environment.MachineName.ToUpper())
                    {
                        // IndexOf(...) == 0 means the first character is an uppercase M; a
                        // lowercase m does not match.
                        if (keys[0].IndexOf('M') == 0)
                        {
                            // DateTime.Parse follows the current culture; an unparsable date
                            // throws, is logged by the catch below, and makes the method return
                            // false.
                            DateTime dtExpire = DateTime.Parse(keys[2]);
                            if (dtExpire > DateTime.Now)
                            {
                                // Int32.Parse also throws on a non-numeric limit, so a malformed
                                // fourth field rejects the key.
                                docLimit = Int32.Parse(keys[3]);
                                validUntil = DateTime.Parse(keys[2]);

                                isTrialLicense = true;
                                result = true;
                                LogHandler.WriteToEventLog(StringResolver.GetString(-522223913), string.Empty);
                            }
                            else
                            {
                                serialValid = false;
                                throw new Exception(String.Format(StringResolver.GetString(-522223925),
                                    keys[2]));
                            }
                        }
                        else if (keys[0].IndexOf('O') == 0)
                        {
                            docLimit = Int32.Parse(keys[3]);
                            validUntil = DateTime.Parse(keys[2]);

                            isTrialLicense = false;
                            result = true;
                            LogHandler.WriteToEventLog(StringResolver.GetString(-522223956), string.Empty);
                        }
                        else
                        {
                            serialValid = false;
                            throw new Exception(StringResolver.GetString(-522224000));
                        }
                    }
                    else
                    {
                        serialValid = false;
                        throw new Exception(StringResolver.GetString(-522225325));
                    }
                }
                else
                {
                    serialValid = false;
                    throw new Exception(StringResolver.GetString(-522225370));
                }
            }
        }
        catch (Exception ex)
        {
            serialValid = false;
            LogHandler.WriteToEventLog(
                String.Format(StringResolver.GetString(-522225399), ex.Message),
                StringResolver.GetString(-522224598));
        }
        return result;
    }
    #endregion

    /// <summary>
    /// Looks up one group member's object and adds to the shared onFilterUsers set every user its
    /// filter selects that is not excluded. It returns the running size of that set, not a
    /// per-member count. Directory errors are rethrown so that GetDocumentCount can skip this
    /// member.
    /// </summary>
    private int CountUser(object objID)
    {
        int result = 0;
        try
        {
            DirectoryEntry deTargetUser = ADSIHandle.GetOneObject(objID.ToString());
            // A missing property value is treated as an empty string instead of throwing; the same
            // pattern applies to the server name and status below.
            string filterValue = deTargetUser.Properties[StringResolver.GetString(-522225239)].Value == null ? string.Empty : deTargetUser.Properties[StringResolver.GetString(-522225239)].Value.ToString();
            string serverName = deTargetUser.Properties[StringResolver.GetString(-522225253)].Value == null ? string.Empty : deTargetUser.Properties[StringResolver.GetString(-522225253)].Value.ToString();
            // The search scope starts from the member's filter value; a custom scope from its
            // description-style attribute is combined into it further down.
            string userSearchScope = string.Format(StringResolver.GetString(-522225548), filterValue);
            string status = deTargetUser.Properties[StringResolver.GetString(-522225590)].Value == null ? string.Empty : deTargetUser.Properties[StringResolver.GetString(-522225590)].Value.ToString();

            // The status text maps to one of two constants: the first when it equals the shared
            // on-flag value, the second for anything else, including empty. OnPasswordReceived
            // uses the same mapping.
            status = status == StringResolver.GetString(-522224136) ? StringResolver.GetString(-522225620) : StringResolver.GetString(-522225605);

            string extraAttribute = string.Empty;
            if (deTargetUser.Properties[StringResolver.GetString(-522225634)] != null)
            {
                PropertyValueCollection pvc = deTargetUser.Properties[StringResolver.GetString(-522225634)];
                // All values of the multi-valued attribute are joined into one string, which is
                // split on ';' below so that getSpecifiedAttribute can look for the custom scope
                // entry.
                foreach (object obj in pvc)
                {
                    if (string.IsNullOrEmpty(extraAttribute))
                        extraAttribute = obj.ToString();
                    else
                        extraAttribute = String.Format(StringResolver.GetString(-522225653), extraAttribute, obj);
                }
            }

            string[] extraAttributes = extraAttribute.Split(';');
            string customUserSearchScope = getSpecifiedAttribute(extraAttributes, StringResolver.GetString(-522225411));
            if (!string.IsNullOrEmpty(customUserSearchScope))
                userSearchScope = String.Format(StringResolver.GetString(-522225440), userSearchScope, customUserSearchScope);

            // Exclusion set: the values of the property OnPasswordReceived reads as
            // excludedAccounts, followed by every cached group member account.
            Hashtable extraAttrs = new Hashtable();
            if (deTargetUser.Properties[StringResolver.GetString(-522225444)] != null)
            {
                PropertyValueCollection pvc = deTargetUser.Properties[StringResolver.GetString(-522225444)];
                foreach (object obj in pvc)
                {
                    // Hashtable.Add throws on a duplicate key; catching it simply keeps the first
                    // copy.
                    try { extraAttrs.Add(obj, obj); }
                    catch { }
                }
            }

            // The entry is closed before the search so the member object is not held open during
            // the directory query.
            if (deTargetUser != null)
            {
                deTargetUser.Close();
                deTargetUser.Dispose();
            }

            string[] memberAccounts = groupMemberAccounts.Split(';');
            foreach (string id in memberAccounts)
            {
                try { extraAttrs.Add(id, id); }
                catch { }
            }

            // A member with no filter value contributes nothing, but result still ends up 0 rather
            // than the set size.
            if (!string.IsNullOrEmpty(filterValue))
            {
                string customFilterforMember = string.Empty;
                // The filter value is compared in lower case; one special value switches to a
                // fixed filter list, and any other value is formatted into a member filter.
                if (filterValue.ToLower() != StringResolver.GetString(-522225470))
                    customFilterforMember = String.Format(StringResolver.GetString(-522225475), filterValue);
                else
                    customFilterforMember = StringResolver.GetString(-522225534);
                DirectoryEntry ds = ADSIHandle.GetDirectoryContainer(null, null, serverName);
                Hashtable htCandidateUsers = ADSIHandle.GetObjectProperties(
                    ds,
                    userSearchScope,
                    customFilterforMember.Split(';'),
                    StringResolver.GetString(-522223781),
                    status);
                ds.Close();
                ds.Dispose();
                // Each candidate hashtable is keyed by the account property requested in the
                // search; that value is the ID tested against the exclusions.
                foreach (string key in htCandidateUsers.Keys)
                {
                    string candidateUserID =
                        ((Hashtable)htCandidateUsers[key])[StringResolver.GetString(-522223781)].ToString();
                    if (extraAttrs[candidateUserID] == null)
                    {
                        try
                        {
                            // Because onFilterUsers is shared across members, a user matched by
                            // two members is counted once: members matching {a,b} and {b,c} give
                            // 3.
                            onFilterUsers.Add(candidateUserID, candidateUserID);
                        }
                        catch { }
                    }
                }
                result = onFilterUsers.Count;
            }
        }
        catch (Exception ex)
        {
            throw ex;
        }
        return result;
    }

    /// <summary>
    /// Rebuilds onFilterUsers from scratch by running CountUser for every member of targetGroup and
    /// returns the number of distinct users. A failing member is skipped; a failure to open the
    /// group is rethrown and turned into a count of 0 by RefreshGroupMembers.
    /// </summary>
    private int GetDocumentCount()
    {
        int result = 0;
        try
        {
            // Resetting first makes the count reflect only this pass; without it, users from
            // earlier refreshes would keep inflating docCount.
            onFilterUsers = new Hashtable();
            if (!string.IsNullOrEmpty(targetGroup))
            {
                DirectoryEntry deGroupObj = ADSIHandle.GetOneObject(targetGroup);
                foreach (object objID in deGroupObj.Properties[StringResolver.GetString(-522223760)])
                {
                    try
                    {
                        CountUser(objID);
                    }
                    catch { }
                }
                deGroupObj.Close();
                deGroupObj.Dispose();
                result = onFilterUsers.Count;
            }
        }
        catch (Exception ex)
        {
            throw ex;
        }
        return result;
    }

    /// <summary>
    /// Sends one status report to the monitoring endpoint through a short-lived client created for
    /// this call alone. Errors are logged and never thrown, so the catch in OnPasswordReceived can
    /// call it without risking a second exception.
    /// </summary>
    public void SendMonitoringNotification(
        string requestType,
        string status,
        string message,
        string accountName,
        string requestId,
        string sourceXml,
        string agentIdentity)
    {
        // This local variable hides the subscription field of the same name; the monitoring
        // channel is opened and closed here and is never kept.
        PWSyncMonitoringContactClient cbClient = null;
        try
        {
            EndpointAddress ea = new EndpointAddress(MonitoringEndPoint);
            NetTcpBinding nb = new NetTcpBinding(SecurityMode.None);
            // The 60-second timeouts keep a slow or missing monitoring service from holding up
            // password processing for long.
            nb.CloseTimeout = new TimeSpan(0, 0, 60);
            nb.SendTimeout = new TimeSpan(0, 0, 60);
            nb.MaxReceivedMessageSize = Int32.MaxValue;
            nb.ReaderQuotas.MaxArrayLength = Int32.MaxValue;
            nb.ReaderQuotas.MaxBytesPerRead = Int32.MaxValue;
            nb.ReaderQuotas.MaxDepth = Int32.MaxValue;
            nb.ReaderQuotas.MaxNameTableCharCount = Int32.MaxValue;
            nb.ReaderQuotas.MaxStringContentLength = Int32.MaxValue;
            nb.ReliableSession?.InactivityTimeout = TimeSpan.MaxValue;
            nb.ReceiveTimeout = new TimeSpan(0, 0, 60);
            nb.ReliableSession?.Ordered = true;

            cbClient = new PWSyncMonitoringContactClient(
                new InstanceContext(this),
                nb,
                ea);
            cbClient.NotifyToMonitoring(
                requestType,
                status,
                message,
                accountName,
                requestId,
                sourceXml,
                agentIdentity);
        }
        catch (Exception ex)
        {
            LogHandler.WriteToEventLog(
                string.Format(StringResolver.GetString(-522224789), ex.Message),
                StringResolver.GetString(-522224598));
        }
        finally
        {
            // Close is only attempted on a channel that has not faulted; if Close itself throws,
            // Abort tears the channel down instead.
            if (cbClient != null)
                try
                {
                    if (cbClient.State != CommunicationState.Faulted)
                        cbClient.Close();
                }
                catch (System.Exception)
                {
                    cbClient.Abort();
                }
        }
    }

    /// <summary>
    /// Callback required by the contract; this service ignores these events and returns at once.
    /// </summary>
    public void OnEventReceived(
        string requestType,
        string status,
        string message,
        string accountName,
        string requestId,
        string sourceXml,
        string agentIdentity)
    {
        return;
    }

    /// <summary>
    /// Also part of the callback contract and ignored; only OnPasswordReceived does any work.
    /// </summary>
    public void OnCustomPasswordReceived(
        string accountName,
        string password,
        string requestId,
        string sourceXml,
        string agentIdentity)
    {
        return;
    }

    /// <summary>
    /// Returns the first entry of the array that contains the formatted marker for attributeName,
    /// with a second formatted marker removed from it. It returns an empty string when no entry
    /// matches, and also when the array is null, because the catch swallows the exception.
    /// </summary>
    private string getSpecifiedAttribute(string[] userDescirption, string attributeName)
    {
        string[] attributes;
        int counter;
        string result = string.Empty;
        try
        {
            attributes = userDescirption;
            for (counter = 0; counter < attributes.Length; counter++)
            {
                string curAttrs = attributes[counter];
                if (curAttrs.IndexOf(string.Format(StringResolver.GetString(-522224869), attributeName)) > -1)
                {
                    result = curAttrs.Replace(string.Format(StringResolver.GetString(-522224881), attributeName), string.Empty);
                    break;
                }
            }
        }
        catch { }
        return result;
    }

    /// <summary>
    /// Escapes the characters that have special meaning in LDAP search filters as a backslash and
    /// two hex digits, so an account name cannot change the structure of a filter. For example,
    /// "a*b" becomes "a\2ab" and "x(1)" becomes "x\281\29". Null is returned unchanged.
    /// </summary>
    private static string EscapeLdapFilterValue(string value)
    {
        if (value == null)
            return value;
        StringBuilder sb = new StringBuilder(value.Length);
        foreach (char c in value)
        {
            switch (c)
            {
                case '\\': sb.Append("\\5c"); break;
                case '*': sb.Append("\\2a"); break;
                case '(': sb.Append("\\28"); break;
                case ')': sb.Append("\\29"); break;
                case '\0': sb.Append("\\00"); break;
                default: sb.Append(c); break;
            }
        }
        return sb.ToString();
    }

    /// <summary>
    /// Main callback from the sync server. It checks the key state, finds the calling agent's own
    /// directory object, confirms that object is a member of targetGroup, and reads that member's
    /// settings. It then either resets a password (plain request) or creates or updates a user from
    /// the attributes in sourceXml. Every outcome except the early returns is reported through
    /// SendMonitoringNotification, and any exception is logged and reported as a failure instead of
    /// reaching the server.
    /// </summary>
    public void OnPasswordReceived(
        string accountName,
        string password,
        string requestId,
        string sourceXml,
        string agentIdentity)
    {
        // Without a configured group, no agent can be authorised, so the request is dropped
        // silently.
        if (string.IsNullOrEmpty(targetGroup))
        {
            return;
        }
        string userFilter = string.Empty;
        string targetPath = string.Empty;
        string defaultPath = string.Empty;
        string keyAttribute = string.Empty;
        string upnSuffix = string.Empty;
        bool memberFound = false;
        try
        {
            if (valid)
            {
                // With the fixed-key validation, the lowercased account name must contain a fixed
                // substring, otherwise the request fails.
                if (accountName.ToLower().IndexOf(StringResolver.GetString(-522224654)) < 0)
                    throw new Exception(StringResolver.GetString(-522224665));
            }
            else if (serialValid)
            {
                if (isTrialLicense)
                {
                    // Example: a time-limited key whose validUntil has already passed throws here,
                    // while one expiring in 10 days passes and logs the warning below because 10 <
                    // 14.
                    if (validUntil < DateTime.Now)
                        throw new Exception(String.Format(
                            StringResolver.GetString(-522223925), validUntil.ToString(StringResolver.GetString(-522224014))));
                    TimeSpan dayLeft = validUntil - DateTime.Now;
                    if (dayLeft.TotalDays < 14)
                        LogHandler.WriteToEventLog(
                            String.Format(StringResolver.GetString(-522224705), validUntil.ToString(StringResolver.GetString(-522224014))),
                            StringResolver.GetString(-522224598));
                }

                // Example: docLimit 100 with docCount 101 throws; docCount 60 passes but logs a
                // warning because 100 - 60 = 40 is under 50.
                if (docLimit < docCount)
                    throw new Exception(String.Format(
                        StringResolver.GetString(-522225055), docCount.ToString(), docLimit.ToString()));
                if (docLimit - docCount < 50)
                    LogHandler.WriteToEventLog(String.Format(
                        StringResolver.GetString(-522225137), docCount.ToString(), docLimit.ToString()),
                        StringResolver.GetString(-522224598));
            }
            else
                throw new Exception(StringResolver.GetString(-522226307));

            string userUri = string.Empty;
            string credentialAttributeValue = string.Empty;
            string credentialAttributeName = string.Empty;
            string[] identityParts = agentIdentity.Split('\\');
            bool isValidUser = false;
            string excludedAccounts = string.Empty;
            string[] options = string.Empty.Split(':');
            string[] syncAttributes = string.Empty.Split(';');
            string[] descriptions = string.Empty.Split(';');
            string checkSamePassword = string.Empty;
            string accountStatus = string.Empty;
            string stateFlag = string.Empty;
            string customSearchScope = string.Empty;
            string attributeScript = string.Empty;
            bool userExists = true;
            Hashtable attributeMap = null;

            if (agentIdentity.IndexOf('\\') > -1)
            {
                credentialAttributeValue = identityParts[1];
                credentialAttributeName = StringResolver.GetString(-522223781);
                isValidUser = true;
            }
            // This test runs second, so an identity containing both '\' and '@' is looked up by
            // the '@' form.
            if (agentIdentity.IndexOf('@') > -1)
            {
                credentialAttributeValue = agentIdentity;
                credentialAttributeName = StringResolver.GetString(-522225231);
                isValidUser = true;
            }

            if (isValidUser)
            {
                targetPath = string.Empty;
                // The identity value is escaped before it is placed in the filter, so a name with
                // '*' or parentheses matches only itself.
                userUri = string.Format(StringResolver.GetString(-522226352), credentialAttributeName, EscapeLdapFilterValue(credentialAttributeValue));
                LogHandler.WriteToEventLog(String.Format(StringResolver.GetString(-522226368), userUri), string.Empty);
                Hashtable objProperties = ADSIHandle.GetObjectProperties(
                    userUri,
                    StringResolver.GetString(-522226414).Split(';'),
                    credentialAttributeName,
                    string.Empty,
                    string.Empty,
                    string.Empty,
                    StringResolver.GetString(-522225620));
                string memberDN = string.Empty;
                if (objProperties == null)
                    throw new Exception(String.Format(StringResolver.GetString(-522226292), userUri));
                // Only a unique match continues; zero or several results leave memberFound false
                // and end in the early returns below.
                if (objProperties.Count == 1)
                {
                    // The result table is keyed by the searched identity value, so
                    // credentialAttributeValue retrieves this agent's property set.
                    string distinguishedName = ((Hashtable)objProperties[credentialAttributeValue])[StringResolver.GetString(-522226676)].ToString();
                    LogHandler.WriteToEventLog(String.Format(
                        StringResolver.GetString(-522226460), distinguishedName, targetGroup), string.Empty);

                    DirectoryEntry deGroupObj = ADSIHandle.GetOneObject(targetGroup);
                    foreach (object adValue in deGroupObj.Properties[StringResolver.GetString(-522223760)])
                    {
                        LogHandler.WriteToEventLog(
                            String.Format(StringResolver.GetString(-522226504), deGroupObj.Properties[StringResolver.GetString(-522226676)].Value.ToString()), string.Empty);
                        // Distinguished names are compared case-insensitively against each group
                        // member value. The first match loads all of the member's settings and the
                        // loop breaks.
                        if (distinguishedName.ToLower() == adValue.ToString().ToLower())
                        {
                            memberDN = ((Hashtable)objProperties[credentialAttributeValue])[StringResolver.GetString(-522226676)].ToString();
                            targetPath = ((Hashtable)objProperties[credentialAttributeValue])[StringResolver.GetString(-522225253)].ToString();
                            LogHandler.WriteToEventLog(
                                String.Format(StringResolver.GetString(-522226554), targetPath), string.Empty);
                            keyAttribute = ((Hashtable)objProperties[credentialAttributeValue])[StringResolver.GetString(-522225239)].ToString();
                            LogHandler.WriteToEventLog(
                                String.Format(StringResolver.GetString(-522225807), keyAttribute), string.Empty);
                            stateFlag = ((Hashtable)objProperties[credentialAttributeValue])[StringResolver.GetString(-522225838)].ToString();
                            LogHandler.WriteToEventLog(
                                String.Format(StringResolver.GetString(-522225854), stateFlag), string.Empty);
                            accountStatus = ((Hashtable)objProperties[credentialAttributeValue])[StringResolver.GetString(-522225590)].ToString();
                            accountStatus = accountStatus == StringResolver.GetString(-522224136) ? StringResolver.GetString(-522225620) : StringResolver.GetString(-522225605);
                            LogHandler.WriteToEventLog(
                                String.Format(StringResolver.GetString(-522225858), accountStatus), string.Empty);

                            // The member's own excluded accounts are joined with the cached group
                            // member list, so group members are always among the accounts excluded
                            // from the reset.
                            excludedAccounts = ((Hashtable)objProperties[credentialAttributeValue])[StringResolver.GetString(-522225444)].ToString();
                            if (!string.IsNullOrEmpty(excludedAccounts))
                            {
                                excludedAccounts = String.Format(StringResolver.GetString(-522225653), excludedAccounts, groupMemberAccounts);
                                LogHandler.WriteToEventLog(
                                    String.Format(StringResolver.GetString(-522225877), excludedAccounts), string.Empty);
                            }
                            else
                            {
                                excludedAccounts = groupMemberAccounts;
                                LogHandler.WriteToEventLog(
                                    String.Format(StringResolver.GetString(-522225877), excludedAccounts), string.Empty);
                            }
                            LogHandler.WriteToEventLog(
                                String.Format(StringResolver.GetString(-522225686), excludedAccounts), string.Empty);

                            // Options are colon-separated and read by index later (entries 6 and
                            // 8); a list with fewer entries makes those reads throw, which the
                            // outer catch reports as a failure.
                            options = ((Hashtable)objProperties[credentialAttributeValue])[StringResolver.GetString(-522225737)].ToString().Split(':');
                            LogHandler.WriteToEventLog(
                                String.Format(StringResolver.GetString(-522225733),
                                    ((Hashtable)objProperties[credentialAttributeValue])[StringResolver.GetString(-522225737)].ToString()), string.Empty);

                            syncAttributes = ((Hashtable)objProperties[credentialAttributeValue])[StringResolver.GetString(-522225762)].ToString().Split(';');
                            LogHandler.WriteToEventLog(
                                String.Format(StringResolver.GetString(-522225779),
                                    ((Hashtable)objProperties[credentialAttributeValue])[StringResolver.GetString(-522225762)].ToString()), string.Empty);

                            descriptions = ((Hashtable)objProperties[credentialAttributeValue])[StringResolver.GetString(-522225634)].ToString().Split(';');
                            LogHandler.WriteToEventLog(
                                String.Format(StringResolver.GetString(-522226077),
                                    ((Hashtable)objProperties[credentialAttributeValue])[StringResolver.GetString(-522225634)].ToString()), string.Empty);

                            // The default creation path, UPN suffix, same-password flag, custom
                            // search scope and attribute script all come from the ';'-separated
                            // description entries through getSpecifiedAttribute; a missing entry
                            // yields an empty string.
                            defaultPath = getSpecifiedAttribute(descriptions, StringResolver.GetString(-522226083));
                            LogHandler.WriteToEventLog(
                                String.Format(StringResolver.GetString(-522226099), defaultPath), string.Empty);

                            upnSuffix = getSpecifiedAttribute(descriptions, StringResolver.GetString(-522226135));
                            LogHandler.WriteToEventLog(
                                String.Format(StringResolver.GetString(-522226173), upnSuffix), string.Empty);

                            checkSamePassword = getSpecifiedAttribute(descriptions, StringResolver.GetString(-522225945));
                            LogHandler.WriteToEventLog(
                                String.Format(StringResolver.GetString(-522225942), checkSamePassword), string.Empty);

                            customSearchScope = getSpecifiedAttribute(descriptions, StringResolver.GetString(-522225411));
                            LogHandler.WriteToEventLog(
                                String.Format(StringResolver.GetString(-522225977), customSearchScope), string.Empty);

                            attributeScript = getSpecifiedAttribute(descriptions, StringResolver.GetString(-522225996));
                            attributeScript = attributeScript.Replace(StringResolver.GetString(-522226001), StringResolver.GetString(-522226028));
                            LogHandler.WriteToEventLog(
                                String.Format(StringResolver.GetString(-522226021), attributeScript), string.Empty);

                            string[] mappings = ((Hashtable)objProperties[credentialAttributeValue])[StringResolver.GetString(-522227340)].ToString().Split(';');
                            LogHandler.WriteToEventLog(
                                String.Format(StringResolver.GetString(-522227345),
                                    ((Hashtable)objProperties[credentialAttributeValue])[StringResolver.GetString(-522227340)].ToString()), string.Empty);

                            // Mapping entries have the form "source:target"; entries without a
                            // colon are ignored, and a repeated source name makes Add throw into
                            // the outer catch.
                            attributeMap = new Hashtable();
                            foreach (string mapping in mappings)
                            {
                                string[] mappingParts = mapping.Split(':');
                                if (mappingParts.Length > 1)
                                    attributeMap.Add(mappingParts[0], mappingParts[1]);
                            }
                            memberFound = true;
                            break;
                        }
                    }
                    deGroupObj.Close();
                    deGroupObj.Dispose();
                }

                // In test mode a member without a target path stops here, so the create branch
                // further down can only see an empty targetPath when TEST_MODE is false.
                if (string.IsNullOrEmpty(targetPath) && TEST_MODE)
                {
                    LogHandler.WriteToEventLog(
                        string.Format(StringResolver.GetString(-522227388), targetPath, TEST_MODE.ToString()),
                        string.Empty);
                    return;
                }

                if (!memberFound)
                {
                    LogHandler.WriteToEventLog(
                        string.Format(StringResolver.GetString(-522227429), memberFound.ToString()),
                        string.Empty);
                    return;
                }

                // Only three state values allow processing: an empty flag, the shared on-flag
                // value, or one other constant. Any other state is logged and skipped without a
                // monitoring notification.
                if (stateFlag != StringResolver.GetString(-522227231) &&
                    stateFlag != StringResolver.GetString(-522224136) &&
                    stateFlag != string.Empty)
                {
                    LogHandler.WriteToEventLog(
                        string.Format(StringResolver.GetString(-522227223), memberDN, stateFlag),
                        string.Empty);
                    return;
                }
            }
            else
                throw new Exception(StringResolver.GetString(-522227306));

            // When sourceXml lacks the marker text, the request is a plain password change: the
            // user is found by keyAttribute and the escaped account name and only the password is
            // reset.
            if (sourceXml.ToLower().IndexOf(StringResolver.GetString(-522227593)) < 0)
            {
                userFilter = string.Format(StringResolver.GetString(-522226352), keyAttribute, EscapeLdapFilterValue(accountName));
                if (!string.IsNullOrEmpty(customSearchScope))
                    userFilter = string.Format(StringResolver.GetString(-522225440), userFilter, customSearchScope);
                LogHandler.WriteToEventLog(
                    string.Format(StringResolver.GetString(-522227590), accountName, requestId, targetPath, userFilter),
                    string.Empty);

                password = enc.Decrypt(password, StringResolver.GetString(-522227652));
                // A decrypted password equal to this constant means there is nothing to set, so
                // only a notification is sent and no reset is attempted.
                if (password == StringResolver.GetString(-522227706))
                {
                    LogHandler.WriteToEventLog(
                        string.Format(StringResolver.GetString(-522227472), accountName, requestId, targetPath, userFilter),
                        string.Empty);
                    SendMonitoringNotification(monitoringRequestType, StringResolver.GetString(-522227578),
                        StringResolver.GetString(-522227576), accountName, requestId, sourceXml, agentIdentity);
                }
                else
                {
                    // The reset receives the excluded account list and the mapped status. A false
                    // result becomes an exception, so the failure notification comes from the
                    // outer catch.
                    bool resetDone = ADSIHandle.ResetPassword(userFilter, password, targetPath, excludedAccounts, accountStatus);
                    if (!resetDone)
                        throw new Exception(StringResolver.GetString(-522226924));
                    LogHandler.WriteToEventLog(
                        string.Format(StringResolver.GetString(-522226936), accountName, requestId, targetPath, userFilter),
                        string.Empty);
                    SendMonitoringNotification(monitoringRequestType, StringResolver.GetString(-522227578),
                        StringResolver.GetString(-522226762), accountName, requestId, sourceXml, agentIdentity);
                }
                return;
            }

            XmlDocument doc = new XmlDocument();
            // With no resolver, loading the XML cannot fetch external entities or DTDs.
            doc.XmlResolver = null;
            doc.LoadXml(sourceXml);
            XmlNode attributesNode = doc.SelectSingleNode(StringResolver.GetString(-522226790));
            Hashtable attributes = new Hashtable();
            PowerShellHandle powerShell = new PowerShellHandle();

            // These additions ensure the account, UPN-style, naming and XML-named key attributes
            // are always kept even if the member's sync list omits them.
            if (Array.IndexOf(syncAttributes, StringResolver.GetString(-522223781)) < 0)
            {
                Array.Resize(ref syncAttributes, syncAttributes.Length + 1);
                syncAttributes[syncAttributes.Length - 1] = StringResolver.GetString(-522223781);
            }
            if (Array.IndexOf(syncAttributes, StringResolver.GetString(-522225231)) < 0)
            {
                Array.Resize(ref syncAttributes, syncAttributes.Length + 1);
                syncAttributes[syncAttributes.Length - 1] = StringResolver.GetString(-522225231);
            }
            if (Array.IndexOf(syncAttributes, StringResolver.GetString(-522227086)) < 0)
            {
                Array.Resize(ref syncAttributes, syncAttributes.Length + 1);
                syncAttributes[syncAttributes.Length - 1] = StringResolver.GetString(-522227086);
            }
            if (Array.IndexOf(syncAttributes, doc.SelectSingleNode(StringResolver.GetString(-522227079)).InnerText) < 0)
            {
                Array.Resize(ref syncAttributes, syncAttributes.Length + 1);
                syncAttributes[syncAttributes.Length - 1] = doc.SelectSingleNode(StringResolver.GetString(-522227079)).InnerText;
            }

            // Only children whose trimmed names are in syncAttributes are kept. Values are
            // HTML-decoded, and mapped names are renamed to their directory attribute.
            foreach (XmlNode node in attributesNode.ChildNodes)
            {
                if (Array.IndexOf(syncAttributes, node.Name.Trim()) > -1)
                {
                    string attributeName = node.Name;
                    string attributeValue = HttpUtility.HtmlDecode(node.InnerText.Trim());
                    if (attributeMap[attributeName] != null)
                    {
                        attributeName = attributeMap[attributeName].ToString();
                        attributes.Add(attributeName, attributeValue);
                        LogHandler.WriteToEventLog(
                            string.Format(StringResolver.GetString(-522227109),
                                doc.SelectSingleNode(StringResolver.GetString(-522227175)).InnerText,
                                accountName, node.Name, node.InnerText.Trim(), attributeName),
                            string.Empty);
                    }
                    else
                    {
                        // An unmapped name is kept only if it occurs in this fixed ';'-separated
                        // list. IndexOf is a substring test, so a name that is part of a listed
                        // name also passes.
                        if (StringResolver.GetString(-522226953).IndexOf(attributeName) > -1)
                            attributes.Add(attributeName, attributeValue);
                        LogHandler.WriteToEventLog(
                            string.Format(StringResolver.GetString(-522226979),
                                doc.SelectSingleNode(StringResolver.GetString(-522227175)).InnerText,
                                accountName, node.Name, node.InnerText.Trim()),
                            string.Empty);
                    }
                }
                else
                {
                    LogHandler.WriteToEventLog(
                        string.Format(StringResolver.GetString(-522227060),
                            doc.SelectSingleNode(StringResolver.GetString(-522227175)).InnerText,
                            accountName, node.Name, node.InnerText.Trim()),
                        string.Empty);
                }
            }

            try
            {
                // The UPN suffix is carried under its own key so the attribute script can read or
                // change it. If that key already came from the XML, Add throws and the XML value
                // is kept.
                attributes.Add(StringResolver.GetString(-522226135), upnSuffix);
                LogHandler.WriteToEventLog(
                    string.Format(StringResolver.GetString(-522227109),
                        doc.SelectSingleNode(StringResolver.GetString(-522227175)).InnerText,
                        accountName, StringResolver.GetString(-522226135), upnSuffix, StringResolver.GetString(-522226135)),
                    string.Empty);
            }
            catch { }

            // The key attribute is always forced to the requested account name, whether or not the
            // XML supplied a value for it.
            if (attributes[keyAttribute] != null)
            {
                attributes[keyAttribute] = accountName;
                LogHandler.WriteToEventLog(
                    string.Format(StringResolver.GetString(-522228443),
                        doc.SelectSingleNode(StringResolver.GetString(-522227175)).InnerText, accountName, keyAttribute),
                    string.Empty);
            }
            else
            {
                attributes.Add(keyAttribute, accountName);
                LogHandler.WriteToEventLog(
                    string.Format(StringResolver.GetString(-522228240),
                        doc.SelectSingleNode(StringResolver.GetString(-522227175)).InnerText, accountName, keyAttribute),
                    string.Empty);
            }

            // The password is decrypted only on this path; the plain path above decrypted and
            // returned earlier, so it is never decrypted twice.
            password = enc.Decrypt(password, StringResolver.GetString(-522227652));
            string existingDN = string.Empty;
            string lookupAttributes = StringResolver.GetString(-522228274);
            bool canUpdate = true;

            // For this operation type, the user is first looked up in targetPath; the result
            // decides between resetting the password of an existing user and creating a new one.
            if (doc.SelectSingleNode(StringResolver.GetString(-522227175)).InnerText == StringResolver.GetString(-522228332))
            {
                userFilter = string.Format(StringResolver.GetString(-522226352), keyAttribute, EscapeLdapFilterValue(accountName));
                if (lookupAttributes.IndexOf(keyAttribute) < 0)
                    lookupAttributes = string.Format(StringResolver.GetString(-522225653), lookupAttributes, keyAttribute);
                if (!string.IsNullOrEmpty(customSearchScope))
                    userFilter = string.Format(StringResolver.GetString(-522225440), userFilter, customSearchScope);

                Hashtable existingUsers = ADSIHandle.GetObjectProperties(
                    userFilter,
                    lookupAttributes.Split(';'),
                    keyAttribute,
                    null,
                    null,
                    targetPath,
                    accountStatus,
                    true);
                if (existingUsers == null)
                    throw new Exception(string.Format(StringResolver.GetString(-522228328), userFilter, targetPath, accountStatus));

                if (existingUsers.Count > 0)
                {
                    // More than one match is treated as an ambiguous identity and fails the
                    // request.
                    if (existingUsers.Count > 1)
                        throw new Exception(StringResolver.GetString(-522228729));

                    bool samePassword = false;
                    // The lookup result is keyed by the lowercased account name, which is why
                    // ToLower is applied before reading the distinguished name.
                    existingDN = ((Hashtable)existingUsers[accountName.ToLower()])[StringResolver.GetString(-522226676)].ToString();
                    // With the same-password check on, a disabled user is treated as already
                    // having this password, so no reset is made; an error from the comparison
                    // counts as different.
                    if (checkSamePassword == StringResolver.GetString(-522224136))
                    {
                        if (ADSIHandle.isEnabledUser(userFilter, targetPath))
                        {
                            try
                            {
                                samePassword = ADSIHandle.hasSamePassword(userFilter, password, targetPath);
                            }
                            catch
                            {
                                samePassword = false;
                            }
                        }
                        else
                        {
                            samePassword = true;
                            LogHandler.WriteToEventLog(
                                string.Format(StringResolver.GetString(-522228576), accountName, requestId, targetPath, userFilter),
                                string.Empty);
                        }
                    }
                    else
                        samePassword = false;

                    DateTime pwdLastSet = ADSIHandle.getPwdLastSetDate(userFilter, targetPath);
                    // canUpdate is true only when the password was last set at least 15 seconds
                    // ago. For example, a value set 10 seconds ago gives a difference of -10 s,
                    // which is not <= -15 s, so the attribute update further down is skipped.
                    canUpdate = pwdLastSet.Subtract(DateTime.Now) <= TimeSpan.FromSeconds(-15);

                    if (!samePassword)
                    {
                        if (password == StringResolver.GetString(-522227706))
                        {
                            LogHandler.WriteToEventLog(
                                string.Format(StringResolver.GetString(-522227844), accountName, requestId, targetPath, userFilter),
                                string.Empty);
                            SendMonitoringNotification(monitoringRequestType, StringResolver.GetString(-522227578),
                                StringResolver.GetString(-522227961), accountName, requestId, sourceXml, agentIdentity);
                        }
                        else
                        {
                            LogHandler.WriteToEventLog(
                                string.Format(StringResolver.GetString(-522227784), accountName, requestId, targetPath, userFilter),
                                string.Empty);
                            bool resetDone = ADSIHandle.ResetPassword(userFilter, password, targetPath, excludedAccounts, accountStatus);
                            if (!resetDone)
                                throw new Exception(StringResolver.GetString(-522226924));
                            LogHandler.WriteToEventLog(
                                string.Format(StringResolver.GetString(-522228097), accountName, requestId, targetPath, userFilter),
                                string.Empty);
                            SendMonitoringNotification(monitoringRequestType, StringResolver.GetString(-522227578),
                                StringResolver.GetString(-522228174), accountName, requestId, sourceXml, agentIdentity);
                        }
                    }
                    else
                    {
                        LogHandler.WriteToEventLog(
                            string.Format(StringResolver.GetString(-522228197), accountName, requestId, targetPath, userFilter),
                            string.Empty);
                        SendMonitoringNotification(monitoringRequestType, StringResolver.GetString(-522227578),
                            StringResolver.GetString(-522228040), accountName, requestId, sourceXml, agentIdentity);
                    }
                }
                else
                    userExists = false;
            }

            // && binds tighter than ||, so this reads: the other operation type, or the lookup
            // type when no existing user was found.
            if (doc.SelectSingleNode(StringResolver.GetString(-522227175)).InnerText == StringResolver.GetString(-522229408) ||
                doc.SelectSingleNode(StringResolver.GetString(-522227175)).InnerText == StringResolver.GetString(-522228332) && !userExists)
            {
                // Creation needs option 6 of the member and a flag node in the XML, both equal to
                // the shared on-flag value; otherwise the two else branches below only log and
                // notify.
                if (options[6] == StringResolver.GetString(-522224136) &&
                    doc.SelectSingleNode(StringResolver.GetString(-522229418)).InnerText == StringResolver.GetString(-522224136))
                {
                    string originalAccount = attributes[StringResolver.GetString(-522223781)].ToString();
                    // The attribute script may rewrite any attribute, including the account name,
                    // so the name is read before and after to detect a change.
                    attributes = powerShell.UpdateAttributes(attributeScript, attributes);
                    string newAccount = attributes[StringResolver.GetString(-522223781)].ToString();

                    userFilter = string.Format(StringResolver.GetString(-522229438), EscapeLdapFilterValue(originalAccount));
                    LogHandler.WriteToEventLog(
                        string.Format(StringResolver.GetString(-522229465),
                            doc.SelectSingleNode(StringResolver.GetString(-522227175)).InnerText,
                            attributes[StringResolver.GetString(-522227086)].ToString(), userFilter),
                        StringResolver.GetString(-522229267));
                    Hashtable foundUsers = ADSIHandle.GetObjectProperties(
                        userFilter,
                        StringResolver.GetString(-522226953).Split(';'),
                        StringResolver.GetString(-522223781),
                        null,
                        null,
                        null,
                        StringResolver.GetString(-522225620));
                    // If the original account name is already taken and the script did not change
                    // it, the name is shortened and given a GUID-based suffix. If the script did
                    // change it, the new name is checked too and suffixed only when that name is
                    // also taken.
                    if (foundUsers.Count > 0)
                    {
                        LogHandler.WriteToEventLog(
                            string.Format(StringResolver.GetString(-522229281),
                                doc.SelectSingleNode(StringResolver.GetString(-522227175)).InnerText,
                                attributes[StringResolver.GetString(-522227086)].ToString(), originalAccount),
                            StringResolver.GetString(-522229267));
                        if (originalAccount == newAccount)
                        {
                            // Example: a 20-character name is first cut to 15 characters, then
                            // formatted with part of a new GUID, and the result is cut to 19
                            // characters.
                            if (newAccount.Length > 15)
                                newAccount = newAccount.Substring(0, 15);
                            newAccount = string.Format(StringResolver.GetString(-522229331), newAccount,
                                Guid.NewGuid().ToString(StringResolver.GetString(-522229345)).Substring(0, 19)).Substring(0, 19);
                            LogHandler.WriteToEventLog(
                                string.Format(StringResolver.GetString(-522229369),
                                    doc.SelectSingleNode(StringResolver.GetString(-522227175)).InnerText,
                                    attributes[StringResolver.GetString(-522227086)].ToString(), originalAccount, newAccount),
                                StringResolver.GetString(-522229267));
                            attributes[StringResolver.GetString(-522223781)] = newAccount;
                        }
                        else
                        {
                            userFilter = string.Format(StringResolver.GetString(-522229438), EscapeLdapFilterValue(newAccount));
                            LogHandler.WriteToEventLog(
                                string.Format(StringResolver.GetString(-522229695),
                                    doc.SelectSingleNode(StringResolver.GetString(-522227175)).InnerText,
                                    attributes[StringResolver.GetString(-522227086)].ToString(), userFilter),
                                StringResolver.GetString(-522229267));
                            foundUsers = ADSIHandle.GetObjectProperties(
                                userFilter,
                                StringResolver.GetString(-522226953).Split(';'),
                                StringResolver.GetString(-522223781),
                                null,
                                null,
                                null,
                                StringResolver.GetString(-522225620));
                            if (foundUsers.Count > 0)
                            {
                                LogHandler.WriteToEventLog(
                                    string.Format(StringResolver.GetString(-522229752),
                                        doc.SelectSingleNode(StringResolver.GetString(-522227175)).InnerText,
                                        attributes[StringResolver.GetString(-522227086)].ToString(), newAccount),
                                    StringResolver.GetString(-522229267));
                                if (newAccount.Length > 15)
                                    newAccount = newAccount.Substring(0, 15);
                                newAccount = string.Format(StringResolver.GetString(-522229331), newAccount,
                                    Guid.NewGuid().ToString(StringResolver.GetString(-522229345)).Substring(0, 19)).Substring(0, 19);
                                LogHandler.WriteToEventLog(
                                    string.Format(StringResolver.GetString(-522229562),
                                        doc.SelectSingleNode(StringResolver.GetString(-522227175)).InnerText,
                                        attributes[StringResolver.GetString(-522227086)].ToString(), newAccount),
                                    StringResolver.GetString(-522229267));
                                attributes[StringResolver.GetString(-522223781)] = newAccount;
                            }
                        }
                    }

                    try
                    {
                        // The suffix is read back because the script may have changed it, then
                        // removed so it is not written as a directory attribute. If the key is
                        // missing, the exception is ignored and the earlier suffix is used.
                        upnSuffix = attributes[StringResolver.GetString(-522226135)].ToString();
                        attributes.Remove(StringResolver.GetString(-522226135));
                    }
                    catch { }

                    // A UPN that is missing, empty or has no '@' is rebuilt from the original
                    // account name and the suffix.
                    if (attributes[StringResolver.GetString(-522225231)] == null ||
                        attributes[StringResolver.GetString(-522225231)].ToString() == string.Empty ||
                        attributes[StringResolver.GetString(-522225231)].ToString().IndexOf('@') < 0)
                    {
                        attributes[StringResolver.GetString(-522225231)] = string.Format(StringResolver.GetString(-522229627), originalAccount, upnSuffix);
                        LogHandler.WriteToEventLog(
                            string.Format(StringResolver.GetString(-522228873),
                                doc.SelectSingleNode(StringResolver.GetString(-522227175)).InnerText,
                                attributes[StringResolver.GetString(-522227086)].ToString(),
                                attributes[StringResolver.GetString(-522225231)].ToString()),
                            string.Empty);
                    }

                    userFilter = string.Format(StringResolver.GetString(-522228959), EscapeLdapFilterValue(attributes[StringResolver.GetString(-522225231)].ToString()));
                    foundUsers = ADSIHandle.GetObjectProperties(
                        userFilter,
                        StringResolver.GetString(-522226953).Split(';'),
                        StringResolver.GetString(-522223781),
                        null,
                        null,
                        null,
                        StringResolver.GetString(-522225620));
                    // If the UPN is already in use, it is rebuilt from newAccount, which may carry
                    // the GUID suffix set above.
                    if (foundUsers.Count > 0)
                    {
                        attributes[StringResolver.GetString(-522225231)] = string.Format(StringResolver.GetString(-522229627), newAccount, upnSuffix);
                        LogHandler.WriteToEventLog(
                            string.Format(StringResolver.GetString(-522228989),
                                doc.SelectSingleNode(StringResolver.GetString(-522227175)).InnerText,
                                attributes[StringResolver.GetString(-522227086)].ToString(),
                                attributes[StringResolver.GetString(-522225231)].ToString()),
                            string.Empty);
                    }

                    try
                    {
                        // The XML names its own key attribute; its value is copied from the
                        // matching XML node, replacing any value the script produced. A missing
                        // node is ignored.
                        string keyName = doc.SelectSingleNode(StringResolver.GetString(-522227079)).InnerText;
                        if (attributes[keyName] == null)
                            attributes.Add(keyName, doc.SelectSingleNode(string.Format(StringResolver.GetString(-522228803), keyName)).InnerText);
                        else
                            attributes[keyName] = doc.SelectSingleNode(string.Format(StringResolver.GetString(-522228803), keyName)).InnerText;
                    }
                    catch { }

                    foreach (string name in attributes.Keys)
                        LogHandler.WriteToEventLog(
                            string.Format(StringResolver.GetString(-522228847), name, attributes[name].ToString()),
                            string.Empty);

                    attributes.Remove(StringResolver.GetString(-522228852));

                    // TEST_MODE with an empty targetPath already returned earlier, so this
                    // effectively means no target path: the user is created under the default path
                    // from the description entries.
                    if (string.IsNullOrEmpty(targetPath) && !TEST_MODE)
                    {
                        LogHandler.WriteToEventLog(
                            string.Format(StringResolver.GetString(-522229149), accountName, requestId, targetPath, defaultPath, userFilter,
                                doc.SelectSingleNode(StringResolver.GetString(-522227175)).InnerText),
                            string.Empty);
                        ADSIHandle.CreateUser(attributes[StringResolver.GetString(-522227086)].ToString(), attributes, defaultPath, password);
                        LogHandler.WriteToEventLog(
                            string.Format(StringResolver.GetString(-522229206), accountName, requestId, targetPath, defaultPath, userFilter,
                                doc.SelectSingleNode(StringResolver.GetString(-522227175)).InnerText),
                            string.Empty);
                    }
                    else
                    {
                        LogHandler.WriteToEventLog(
                            string.Format(StringResolver.GetString(-522229036), accountName, requestId, targetPath, userFilter,
                                doc.SelectSingleNode(StringResolver.GetString(-522227175)).InnerText),
                            string.Empty);
                        // This branch is reached with a non-empty targetPath, so the new user is
                        // created there.
                        ADSIHandle.CreateUser(attributes[StringResolver.GetString(-522227086)].ToString(), attributes, targetPath, password);
                        LogHandler.WriteToEventLog(
                            string.Format(StringResolver.GetString(-522229102), accountName, requestId, targetPath, userFilter,
                                doc.SelectSingleNode(StringResolver.GetString(-522227175)).InnerText),
                            string.Empty);
                    }
                    SendMonitoringNotification(monitoringRequestType, StringResolver.GetString(-522227578),
                        string.Format(StringResolver.GetString(-522230445),
                            doc.SelectSingleNode(StringResolver.GetString(-522227175)).InnerText,
                            attributes[StringResolver.GetString(-522227086)].ToString()),
                        accountName, requestId, sourceXml, agentIdentity);
                }
                else if (doc.SelectSingleNode(StringResolver.GetString(-522227175)).InnerText == StringResolver.GetString(-522228332))
                {
                    LogHandler.WriteToEventLog(
                        string.Format(StringResolver.GetString(-522230481), accountName, requestId, targetPath, userFilter,
                            doc.SelectSingleNode(StringResolver.GetString(-522227175)).InnerText),
                        string.Empty);
                    SendMonitoringNotification(monitoringRequestType, StringResolver.GetString(-522230334),
                        StringResolver.GetString(-522230352), accountName, requestId, sourceXml, agentIdentity);
                }
                else
                {
                    LogHandler.WriteToEventLog(
                        string.Format(StringResolver.GetString(-522230682), accountName, requestId, targetPath, userFilter,
                            doc.SelectSingleNode(StringResolver.GetString(-522227175)).InnerText),
                        string.Empty);
                    SendMonitoringNotification(monitoringRequestType, StringResolver.GetString(-522230334),
                        StringResolver.GetString(-522230533), accountName, requestId, sourceXml, agentIdentity);
                }
            }
            else if (userExists)
            {
                // Updating an existing user needs option 8 of the member equal to the on-flag
                // value; otherwise the request is only logged.
                if (options[8] == StringResolver.GetString(-522224136))
                {
                    attributes = powerShell.UpdateAttributes(attributeScript, attributes);
                    // The XML key attribute, the account name and the UPN-style attribute are
                    // removed so the update never renames the user or changes its identity values.
                    attributes.Remove(doc.SelectSingleNode(StringResolver.GetString(-522227079)).InnerText);
                    attributes.Remove(StringResolver.GetString(-522223781));
                    attributes.Remove(StringResolver.GetString(-522225231));
                    LogHandler.WriteToEventLog(
                        string.Format(StringResolver.GetString(-522230621), accountName, requestId, targetPath, userFilter,
                            doc.SelectSingleNode(StringResolver.GetString(-522227175)).InnerText),
                        string.Empty);
                    // canUpdate blocks attribute writes within 15 seconds of a password change;
                    // the skip is reported to monitoring instead.
                    if (canUpdate)
                    {
                        try
                        {
                            // Hashtable.Remove does nothing for a missing key, so this only drops
                            // the suffix if the script left it in the table.
                            attributes.Remove(StringResolver.GetString(-522226135));
                        }
                        catch { }
                        ADSIHandle.SetObject(existingDN, attributes);
                        SendMonitoringNotification(monitoringRequestType, StringResolver.GetString(-522227578),
                            string.Format(StringResolver.GetString(-522229919),
                                doc.SelectSingleNode(StringResolver.GetString(-522227175)).InnerText,
                                accountName, requestId, targetPath, userFilter),
                            accountName, requestId, sourceXml, agentIdentity);
                    }
                    else
                    {
                        LogHandler.WriteToEventLog(
                            string.Format(StringResolver.GetString(-522229956), accountName, requestId, targetPath, userFilter,
                                doc.SelectSingleNode(StringResolver.GetString(-522227175)).InnerText),
                            string.Empty);
                        SendMonitoringNotification(monitoringRequestType, StringResolver.GetString(-522227578),
                            StringResolver.GetString(-522229828), accountName, requestId, sourceXml, agentIdentity);
                    }
                }
                else
                {
                    LogHandler.WriteToEventLog(
                        string.Format(StringResolver.GetString(-522230193), accountName, requestId, targetPath, userFilter,
                            doc.SelectSingleNode(StringResolver.GetString(-522227175)).InnerText),
                        string.Empty);
                }
            }
            else
                throw new Exception(StringResolver.GetString(-522230073));
        }
        catch (Exception ex)
        {
            // Every failure in this method is logged with the request details and sent to
            // monitoring with the failure status. Nothing is rethrown, so the sync server never
            // sees a fault from this callback.
            LogHandler.WriteToEventLog(
                string.Format(StringResolver.GetString(-522230095),
                    accountName, requestId, targetPath, userFilter, agentIdentity, ex.Message),
                StringResolver.GetString(-522224598));
            SendMonitoringNotification(monitoringRequestType, StringResolver.GetString(-522230125),
                ex.Message, accountName, requestId, sourceXml, agentIdentity);
        }
    }
}
