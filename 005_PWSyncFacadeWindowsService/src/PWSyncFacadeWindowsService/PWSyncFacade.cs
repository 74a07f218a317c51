/*
 * Runs as a per-session WCF service that forwards password changes to a remote sync server over
 * net.tcp, and it is gated by three independent license families: the main one, a Google one and
 * an RDBMS one. Their state lives in static fields shared by every session. StartServer fills
 * those fields once per process, because the constructor calls it only while the static
 * serverAddress is still empty. Each license check reads the same named value from its own
 * registry key, decrypts it with a key built from a text constant plus a reversed string, splits
 * the result on colons and requires exactly four fields.
 */
using System;
using System.ServiceModel;
using System.Collections;
using System.ServiceModel.Channels;
using System.Security.Cryptography;
using FenleRo.Utils;
using System.Threading;
using PWSyncEntity;
using System.DirectoryServices;
using PWSyncServerWindowsService.PWSyncContactProxies;

namespace PWSyncFacadeWindowsService
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession)]
    public partial class PWSyncFacade : IPWSyncContactCallback,IPWSyncMonitoringContactCallback,IPWSyncFacade
    {
        /// <summary>
        /// Holds the client created by the latest PassPasswordToServer call. This instance is
        /// passed as that client's callback context, so calls coming back from the server reach the
        /// session that sent the password.
        /// </summary>
        private PWSyncContactClient contactClient;
        private Hashtable primaryTable;
        private Hashtable secondaryTable;
        /// <summary>
        /// Created once in StartServer and shared by all sessions. It decrypts the registry license
        /// values and also the encrypted identifiers passed to PassPasswordToServer, so it must
        /// exist before either of those runs.
        /// </summary>
        static EncryptHandle encryptHandle = null;
        /// <summary>
        /// Registry handle for the main license family, bound to MyKeys.RegKeyPath. Server URL,
        /// monitoring URL, group path and test mode are also read through it.
        /// </summary>
        static RegHandle regHandle = null;
        /// <summary>
        /// True when the main license value decrypts with the backup-client key and its second
        /// field matches. Such a machine is never marked licensed.
        /// </summary>
        static bool isBackupClient = false;
        /// <summary>
        /// Assigned by StartServer and UpdateLicense from new_User_License_Check. The check also
        /// forces it to false itself on every failure path.
        /// </summary>
        static bool isLicensed = false;
        /// <summary>
        /// True only for an 'M' license, whose expiry date is enforced; false for an 'O' license,
        /// whose expiry date is stored but not checked.
        /// </summary>
        static bool isTimedLicense = false;
        /// <summary>
        /// Keeps this large default until a valid license overwrites it with the integer in the
        /// fourth field of the decrypted value.
        /// </summary>
        static int licenseCount = 99999999;
        static int licenseStep = 1;
        /// <summary>
        /// Stays at this early date until a valid license stores the date from its third field.
        /// </summary>
        static DateTime licenseExpiry = DateTime.Parse("1900/01/01");
        private string workText1 = string.Empty;
        private string workText2 = string.Empty;
        private string workText3 = string.Empty;
        private string workText4 = string.Empty;
        private string workText5 = string.Empty;
        private string workText6 = string.Empty;
        private string[] colonParts = string.Empty.Split(MyKeys.ColonChar);
        private string[] semicolonParts1 = string.Empty.Split(MyKeys.SemicolonChar);
        private string[] semicolonParts2 = string.Empty.Split(MyKeys.SemicolonChar);
        private string[] semicolonParts3 = string.Empty.Split(MyKeys.SemicolonChar);
        private string[] semicolonParts4 = string.Empty.Split(MyKeys.SemicolonChar);
        private string[] semicolonParts5 = string.Empty.Split(MyKeys.SemicolonChar);
        private string workText7 = string.Empty;
        private string workText8 = string.Empty;
        private string workText9 = string.Empty;
        private string workText10 = string.Empty;
        private string workText11 = string.Empty;

        //Google Part
        static RegHandle googleRegHandle = null;
        /// <summary>
        /// The Google family mirrors the main one field for field, but reads through
        /// googleRegHandle and uses its own decryption key prefix.
        /// </summary>
        static bool isGoogleBackupClient = false;
        static bool isGoogleLicensed = false;
        static bool isGoogleTimedLicense = false;
        static int googleLicenseCount = 99999999;
        static int googleLicenseStep = 1;
        static DateTime googleLicenseExpiry = DateTime.Parse("1900/01/01");
        private string googleText = string.Empty;

        //RDBMS Part
        static RegHandle rdbmsRegHandle = null;
        /// <summary>
        /// The RDBMS family mirrors the main one, reading through rdbmsRegHandle, whose subkey
        /// comes from TextHandler rather than MyKeys.
        /// </summary>
        static bool isRdbmsBackupClient = false;
        static bool isRdbmsLicensed = false;
        static bool isRdbmsTimedLicense = false;
        static int rdbmsLicenseCount = 99999999;
        static int rdbmsLicenseStep = 1;
        static DateTime rdbmsLicenseExpiry = DateTime.Parse("1900/01/01");

        /// <summary>
        /// Directory path of a group. When it is not empty, UpdateLicense collects the mail value
        /// of each member of that group. When it is empty, collection is skipped.
        /// </summary>
        private static string groupPath = string.Empty;
        /// <summary>
        /// Besides being the sync server endpoint, this doubles as the once-per-process flag. The
        /// constructor calls StartServer only while it is empty, and StartServer always sets it to
        /// a non-empty value once it gets past the first registry reads.
        /// </summary>
        private static string serverAddress = string.Empty;
        /// <summary>
        /// Read from the registry with the same fallback-to-default rule as serverAddress.
        /// </summary>
        private static string monitorAddress = string.Empty;
        /// <summary>
        /// True only when the registry value, once trimmed, is exactly "1".
        /// </summary>
        private static bool testMode = false;
        /// <summary>
        /// Upper-cased second field of the decrypted user value, set by UpdateLicense. It keeps its
        /// previous value when that value is missing or does not match.
        /// </summary>
        private static string licensedUser = string.Empty;
        /// <summary>
        /// Built from the group members' mail values, joined with "|". It is replaced as a whole,
        /// under syncLock, only after every member has been read.
        /// </summary>
        private static string groupMembers = string.Empty;
        /// <summary>
        /// Serialises writes to groupMembers from concurrent sessions.
        /// </summary>
        private static object syncLock = new object();
        private static string testsitename = string.Empty;
        private const string datetimeformat = "yyyy/MM/dd HH:mm:ss";
        private const string STR_OPEN_LDAP_PATH = "strOpenLDAPPath";
        private const string STR_OPEN_LDAP_AUTH_ID = "strOpenLDAPAuthID";
        private const string STR_OPEN_LDAP_PASSWORD = "strOpenLDAPPassword";

        // Settings of the target, loaded by checkADUserProperty from the caller's entry.
        private string userFilter, targetName, targetOU, targetNameAttr, destDomainAccountAttr, pwdLastSet, extraIdFilter, monitorType, actionTemplate, updateAction, emailAddresses, emailSender;
        private string[] protectedAccounts, operationModes, singleAuthKeyValue, userMappedDetailAtts, passwordMonitor, userMlateralDetailAtts, sourceSystems;
        private Hashtable hsAdAttr, mapIndex;
        private string defaultOU, adServerName, upnSuffix, s_ldapPath;
        /// <summary>
        /// LDAP filter that matches user objects.
        /// </summary>
        private const string strBaseFilter = "(objectClass=user)";
        /// <summary>
        /// Semicolon-separated list of the directory properties to load.
        /// </summary>
        private const string strADProperties = "userprincipalname;sAMAccountName";
        private bool forceTargetOU;
        

        /// <summary>
        /// WCF creates one instance per session. Only the first instance in the process, or any
        /// instance created after a StartServer run that failed before setting serverAddress,
        /// performs setup. Exceptions from setup propagate, so session creation fails.
        /// </summary>
        public PWSyncFacade()
            : base()
        {
            try
            {
                if (string.IsNullOrEmpty(serverAddress) == true)
                {
                    this.StartServer();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary> Finalizer.</summary>
        ~PWSyncFacade()
        {
        }
        /// <summary>
        /// Refreshes the main license state, then loads the licensed user name, then loads the
        /// group members' mail values. Each stage sits in its own try block, so a failure in one
        /// stage does not stop the later ones. Only a failure outside those blocks reaches the
        /// outer catch and is logged. The two log lines around the license check are written
        /// whatever the check returns.
        /// </summary>
        public void UpdateLicense()
        {
            string regStr = string.Empty;
            string str = string.Empty;
            
            try
            {
                // A backup client only logs that fact. No license check runs, but the user name
                // and group stages still run.
                if (PWSyncFacade.isBackupClient)
                {
                    LogHandler.WriteToEventLog(TextHandler.RsTextLanBackup, string.Empty);
                }
                else
                {
                    LogHandler.WriteToEventLog(TextHandler.RsTextDemoMode, string.Empty);
                    PWSyncFacade.isLicensed = new_User_License_Check();
                    LogHandler.WriteToEventLog(TextHandler.RsTextLicenseIssue, string.Empty);
                }
                try
                {
                    // The user value is decrypted with a key built from RsTextPassIn and the
                    // reversed RsTextUserUpperCase text, so unlike the license check it does not
                    // depend on the machine name.
                    regStr = PWSyncFacade.regHandle.Read(MyKeys.ValueName);
                    str = FenleRo.Utils.StringHandler.ReverseString(TextHandler.RsTextUserUpperCase);
                    if (string.IsNullOrEmpty(regStr) == false)
                    {
                        try
                        {
                                regStr = encryptHandle.Decrypt(regStr,
                                                                    string.Format(TextHandler.RsTextEnDePassword,
                                                                    TextHandler.RsTextPassIn,
                                                                    str));

                                // The first 36 characters of the decrypted text are dropped. If
                                // the text is shorter, Substring throws, the empty catch swallows
                                // it and regStr keeps the full decrypted text. If decryption
                                // itself throws, the raw registry text is split instead.
                                regStr = regStr.Substring(36);
                        }
                        catch
                        {
                        }
                        string[] splited = regStr.Split(MyKeys.ColonChar);
                        // Example: if the text left after trimming is "<RsTextUserUpperCase>:abc",
                        // the first field matches case-insensitively, so licensedUser becomes
                        // "ABC". A value with no colon leaves licensedUser unchanged.
                        if (splited[0].ToUpper() == TextHandler.RsTextUserUpperCase)
                        {
                            if (regStr.Split(MyKeys.ColonChar).Length > 1)
                            {
                                licensedUser = regStr.Split(MyKeys.ColonChar)[1].ToUpper();
                            }
                        }
                    }
                }
                catch
                {
                }
                //抓TO
                try
                {
                    if (!string.IsNullOrEmpty(PWSyncFacade.groupPath))
                    {
                        DirectoryEntry groupEntry = ADSIHandle.GetOneObject(PWSyncFacade.groupPath);
                        string toCollection = string.Empty;
                        // Each member entry holds the path of a directory object. Each one is
                        // opened to read its first mail value, and a "|" is appended before every
                        // value except the first. A member without a mail value throws on the [0]
                        // index, which abandons the whole stage and leaves groupMembers as it was.
                        foreach (object member in groupEntry.Properties[MyKeys.MemberAttribute])
                        {
                            DirectoryEntry memberEntry = ADSIHandle.GetOneObject(member.ToString());
                            if (string.IsNullOrEmpty(toCollection) == false)
                            {
                                toCollection = string.Format("{0}|", toCollection);
                            }
                            toCollection = string.Format(TextHandler.RsTextEnDePassword,
                                                                        toCollection,
                                                                        memberEntry.Properties[MyKeys.MailAttribute][0].ToString());
                            if (memberEntry != null)
                            {
                                memberEntry.Close();
                                memberEntry.Dispose();
                            }
                        }
                        if (groupEntry != null)
                        {
                            groupEntry.Close();
                            groupEntry.Dispose();
                        }
                        try
                        {
                            // Only the final assignment is locked, so the slow directory reads
                            // above run without holding syncLock.
                            Monitor.Enter(PWSyncFacade.syncLock);
                            PWSyncFacade.groupMembers = toCollection;
                        }
                        finally
                        {
                            Monitor.Exit(PWSyncFacade.syncLock);
                        }
                    }
                }
                catch
                {
                    //抓TO時發生問題不需再用MsgBox顯示警告說沒有TO
                }
            }
            catch (Exception ex)
            {
                LogHandler.WriteToEventLog(string.Format(TextHandler.RsTextProblemParseLicense, ex.Message),
                                                        TextHandler.RgTextMessageType[MyKeys.MessageTypeError]);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Google counterpart of UpdateLicense, without the user and group stages. A backup client
        /// logs and returns. Otherwise the check result is stored, and the braced block that
        /// follows always logs and returns, whatever the result was.
        /// </summary>
        public void UpdateLicenseGoogle()
        {
            try
            {
                if (PWSyncFacade.isGoogleBackupClient)
                {
                    LogHandler.WriteToEventLog(TextHandler.RsTextLanBackupGoogle, string.Empty);
                    return;
                }
                LogHandler.WriteToEventLog(TextHandler.RsTextDemoModeGoogle, string.Empty);
                PWSyncFacade.isGoogleLicensed = g_new_User_License_Check();
                {
                    LogHandler.WriteToEventLog(TextHandler.RsTextLicenseIssueGoogle, string.Empty);
                    return;
                }
            }
            catch (Exception ex)
            {
                LogHandler.WriteToEventLog(string.Format(TextHandler.RsTextProblemParseLicense, ex.Message),
                                                        TextHandler.RgTextMessageType[MyKeys.MessageTypeError]);
            }
            finally
            {
            }
        }

        /// <summary>
        /// RDBMS counterpart of UpdateLicenseGoogle. It has the same early return for backup
        /// clients and the same unconditional log after the check.
        /// </summary>
        public void UpdateLicenseRDBMS()
        {
            try
            {
                if (PWSyncFacade.isRdbmsBackupClient)
                {
                    LogHandler.WriteToEventLog(TextHandler.RgTextRdbmsLanBackup, string.Empty);
                    return;
                }
                LogHandler.WriteToEventLog(TextHandler.RgTextRdbmsDemoMode, string.Empty);
                PWSyncFacade.isRdbmsLicensed = r_new_User_License_Check();
                {
                    LogHandler.WriteToEventLog(TextHandler.RgTextRdbmsLicenseIssue, string.Empty);
                    return;
                }
            }
            catch (Exception ex)
            {
                LogHandler.WriteToEventLog(string.Format(TextHandler.RsTextProblemParseLicense, ex.Message),
                                                        TextHandler.RgTextMessageType[MyKeys.MessageTypeError]);
            }
        }

        /// <summary>
        /// Builds the shared crypto and registry handles first, because every check below reads
        /// through them. It then loads the endpoints and runs the three license families one after
        /// another. Each family has its own try/catch, so a missing license in one family is logged
        /// and the others are still evaluated. Only a failure outside those blocks is rethrown to
        /// the constructor.
        /// </summary>
        public void StartServer()
        {
            try
            {
                EncryptHandle eg = new EncryptHandle(MyKeys.PlainTextBoost);
                encryptHandle = eg;
                RegHandle rg = new RegHandle();
                regHandle = rg;
                regHandle.SubKey = MyKeys.RegKeyPath;
                regHandle.ShowError = true;
                
                //Google Part
                RegHandle rghg = new RegHandle();
                googleRegHandle = rghg;
                googleRegHandle.SubKey = MyKeys.RegKeyPathGoogle;
                googleRegHandle.ShowError = true;

                //RDBMS Part
                RegHandle rgh = new RegHandle();
                rdbmsRegHandle = rgh;
                rdbmsRegHandle.SubKey = TextHandler.RgTextGetBksadRdbms;
                rdbmsRegHandle.ShowError = true;


                // These two reads are not individually guarded. If either throws, the outer catch
                // logs and rethrows before serverAddress is set, so the next session's constructor
                // retries the whole setup.
                groupPath = regHandle.Read(MyKeys.GroupStructure);
                testMode = regHandle.Read(MyKeys.TestMode).Trim() == "1";
                try
                {
                    // A failed read is ignored. Both a failure and an empty value fall back to the
                    // built-in default URL below.
                    serverAddress = regHandle.Read(MyKeys.ServerURL);
                }
                catch
                { 
                }

                if (string.IsNullOrEmpty(serverAddress))
                {
                    serverAddress = MyKeys.ServerURLValue;
                }

                try
                {
                    monitorAddress = regHandle.Read(MyKeys.MonitoringURL);
                }
                catch
                {
                }

                if (string.IsNullOrEmpty(monitorAddress))
                {
                    monitorAddress = MyKeys.MonitoringURLValue;
                }

                try
                {
                    // A backup client is forced to unlicensed. Otherwise the license is checked
                    // here, and UpdateLicense then checks it a second time before loading the user
                    // name and group members. When the machine is neither a backup client nor
                    // licensed, the throw skips UpdateLicense, so licensedUser and groupMembers
                    // are not loaded.
                    isBackupClient = backup_client_Check();//Backup Client Install or NOT?
                    if (isBackupClient)
                    {
                        isLicensed = false;
                    }
                    else
                    {
                        isLicensed = new_User_License_Check();
                    }
                    if (isBackupClient == false && isLicensed == false)
                    {
                        throw new Exception(TextHandler.RsTextProblemAppConfig);
                    }
                    this.UpdateLicense();
                }
                catch (Exception ex)
                {
                    LogHandler.WriteToEventLog(string.Format(TextHandler.RsTextProblemLoadLicense, ex.Message),
                                                        TextHandler.RgTextMessageType[MyKeys.MessageTypeError]);
                }

                //Google Part
                try
                {
                    // Same sequence for the Google family. A failure here is logged by the catch
                    // below and does not affect the main family's state.
                    isGoogleBackupClient = g_backup_client_Check();//Backup Client Install or NOT?
                    if (isGoogleBackupClient)
                    {
                        isGoogleLicensed = false;
                    }
                    else
                    {
                        isGoogleLicensed = g_new_User_License_Check();
                    }
                    if (isGoogleBackupClient == false && isGoogleLicensed == false)
                    {
                        throw new Exception(TextHandler.RsTextProblemAppConfig);
                    }
                    this.UpdateLicenseGoogle();
                }
                catch (Exception ex)
                {
                    LogHandler.WriteToEventLog(string.Format(TextHandler.RsTextProblemLoadLicense, ex.Message),
                                                        TextHandler.RgTextMessageType[MyKeys.MessageTypeError]);
                }

                //RDBMS Part
                try
                {
                    // Same sequence for the RDBMS family, evaluated even when both earlier
                    // families failed.
                    isRdbmsBackupClient = r_backup_client_Check();
                    if (isRdbmsBackupClient)
                    {
                        isRdbmsLicensed = false;
                    }
                    else
                    {
                        isRdbmsLicensed = r_new_User_License_Check();
                    }
                    if (isRdbmsBackupClient == false && isRdbmsLicensed == false)
                    {
                        throw new Exception(TextHandler.RsTextProblemAppConfig);
                    }
                    this.UpdateLicenseRDBMS();
                }
                catch (Exception ex)
                {
                    LogHandler.WriteToEventLog(string.Format(TextHandler.RsTextProblemLoadLicense, ex.Message),
                                                        TextHandler.RgTextMessageType[MyKeys.MessageTypeError]);
                }
            }
            catch (Exception ex)
            {
                // Rethrowing lets the constructor fail, so the session does not open with
                // half-initialised static handles.
                LogHandler.WriteToEventLog(ex.Message, TextHandler.RgTextMessageType[MyKeys.MessageTypeError]);
                throw ex;
            }
        }

        //Backup Client Install or NOT?
        private bool backup_client_Check()
        {
            string regStr = string.Empty;
            bool running = false;

            try
            {
                regStr = regHandle.Read(MyKeys.Rga);
                if (string.IsNullOrEmpty(regStr) == false)
                {
                    // Splitting the empty string yields a one-element array holding "". If
                    // decryption throws, splited keeps length 1, the length-4 test fails and the
                    // method returns false.
                    string[] splited = string.Empty.Split(MyKeys.ColonChar);
                    string str = FenleRo.Utils.StringHandler.ReverseString(TextHandler.RsTextAsWell);
                    try
                    {
                        regStr = encryptHandle.Decrypt(regStr,
                                                            string.Format(TextHandler.RsTextEnDePassword,
                                                            TextHandler.RsTextPassIn,
                                                            str));

                        splited = regStr.Split(MyKeys.ColonChar);
                    }
                    catch
                    {
                    }
                    
                    if (splited.Length == 4)
                    {
                        regStr =splited[1];

                        if (regStr == TextHandler.RsTextAsWell)
                        {
                            LogHandler.WriteToEventLog(TextHandler.RsTextLanBackup, string.Empty);
                            running = true;
                        }
                    }
                }
            }

            catch
            {
            }
            return running;
        }

        //Google Part
        private bool g_backup_client_Check()
        {
            string stri = string.Empty;
            bool running = false;

            try
            {
                stri = googleRegHandle.Read(MyKeys.Rga);
                if (string.IsNullOrEmpty(stri) == false)
                {
                    string[] spli = string.Empty.Split(MyKeys.ColonChar);
                    string str = FenleRo.Utils.StringHandler.ReverseString(TextHandler.RsTextAsWell);
                    try
                    {
                        
                        stri = encryptHandle.Decrypt(stri,
                                                            string.Format(TextHandler.RsTextEnDePassword,
                                                            TextHandler.RsText_eSu,
                                                            str));

                        spli = stri.Split(MyKeys.ColonChar);
                    }
                    catch
                    {
                    }

                    if (spli.Length == 4)
                    {
                        stri = spli[1];

                        if (stri == TextHandler.RsTextAsWell)
                        {
                            LogHandler.WriteToEventLog(TextHandler.RsTextLanBackupGoogle, string.Empty);
                            running = true;
                        }
                    }
                }
            }

            catch
            {
            }
            return running;
        }

        //RDBMS Part
        private bool r_backup_client_Check()
        {
            string stri = string.Empty;
            bool running = false;

            try
            {
                stri = rdbmsRegHandle.Read(MyKeys.Rga);
                if (string.IsNullOrEmpty(stri) == false)
                {
                    string[] spli = string.Empty.Split(MyKeys.ColonChar);
                    string str = FenleRo.Utils.StringHandler.ReverseString(TextHandler.RsTextAsWell);
                    try
                    {

                        stri = encryptHandle.Decrypt(stri,
                                                            string.Format(TextHandler.RsTextEnDePassword,
                                                            TextHandler.RsTextPassIn,
                                                            str));

                        spli = stri.Split(MyKeys.ColonChar);
                    }
                    catch
                    {
                    }

                    if (spli.Length == 4)
                    {
                        stri = spli[1];

                        if (stri == TextHandler.RsTextAsWell)
                        {
                            LogHandler.WriteToEventLog(TextHandler.RgTextRdbmsLanBackup, string.Empty);
                            running = true;
                        }
                    }
                }
            }

            catch
            {
            }
            return running;
        }

        /// <summary>
        /// Decrypts the license value with a key that includes this machine's upper-cased name,
        /// reversed, and expects four colon fields: type marker, machine name, expiry date and
        /// count. The machine name must match case-insensitively. Type 'M' also requires the date
        /// to lie in the future; type 'O' skips the date test. Every failure, including a parse
        /// error on the date or count, is caught, logged and returns false. An empty registry value
        /// returns false without logging.
        /// </summary>
        private bool new_User_License_Check()
        {
            string regStr = string.Empty;
            bool result = false;

            try
            {
                regStr = regHandle.Read(MyKeys.Rga);
                if (string.IsNullOrEmpty(regStr) == false)
                {
                    string[] splited = string.Empty.Split(MyKeys.ColonChar);
                    string machineName = FenleRo.Utils.StringHandler.ReverseString(Environment.MachineName.ToUpper());
                    try
                    {
                        regStr = encryptHandle.Decrypt(regStr,
                                                            string.Format(TextHandler.RsTextEnDePassword,
                                                            TextHandler.RsTextPassIn,
                                                            machineName));

                        splited = regStr.Split(MyKeys.ColonChar);
                    }
                    catch
                    {
                    }
                    // Example: a value that decrypts to "M1:HOST1:<future date>:50" on a machine
                    // named host1 passes every test. It sets licenseCount to 50, stores the expiry
                    // date, sets isTimedLicense to true and returns true. The same value read on
                    // another machine throws the machine-mismatch error.
                    if (splited.Length == 4)
                    {
                        regStr = splited[1];
                        if (regStr.ToUpper() == Environment.MachineName.ToUpper())//Environment.MachineName
                        {
                            // Only the first character of the marker decides the type, so "M",
                            // "M1" or "MX" all select the timed branch.
                            if (splited[0].IndexOf('M') == 0)
                            {
                                // The comparison uses local time. A license whose date has already
                                // passed logs an error that includes that date.
                                if (DateTime.Parse(splited[2]) > System.DateTime.Now)
                                {
                                    licenseCount = Int32.Parse(splited[3]);
                                    licenseExpiry = System.DateTime.Parse(splited[2]);
                                    isTimedLicense = true;
                                    result = true;
                                    LogHandler.WriteToEventLog(TextHandler.RsTextLicenseChecked,
                                                                            string.Empty);
                                }
                                else
                                {
                                    isLicensed = false;
                                    throw new Exception(string.Format(TextHandler.RsTextExpiry, splited[2]));
                                }
                            }
                            else if (splited[0].IndexOf('O') == 0)
                            {
                                licenseCount = Int32.Parse(splited[3]);
                                licenseExpiry = System.DateTime.Parse(splited[2]);
                                isTimedLicense = false;
                                result = true;
                                LogHandler.WriteToEventLog(TextHandler.RsTextLicenseOfflineChecked,
                                                                            string.Empty);
                            }
                            else
                            {
                                isLicensed = false;
                                throw new Exception(TextHandler.RsTextInvalidLicense);
                            }
                        }
                        else
                        {
                            isLicensed = false;
                            throw new Exception(TextHandler.RsTextProblemChecklicense);
                        }
                    }
                    else
                    {
                        isLicensed = false;
                        throw new Exception(TextHandler.RsTextKeyFailedpPreCheck);
                    }
                }
            }
            catch (Exception ex)
            {
                // Throws from the branches above land here. The result stays false and isLicensed
                // is cleared before logging, so the static flag never stays true after a failed
                // check.
                isLicensed = false;
                LogHandler.WriteToEventLog(string.Format(TextHandler.RsTextProblemChecklicense, ex.Message)
                                                        , TextHandler.RgTextMessageType[MyKeys.MessageTypeError]);
            }
            return result;
        }

        //Google Part
        private bool g_new_User_License_Check()
        {
            string stri = string.Empty;
            bool result = false;

            try
            {
                stri = googleRegHandle.Read(MyKeys.Rga);
                if (string.IsNullOrEmpty(stri) == false)
                {
                    string[] spli = string.Empty.Split(MyKeys.ColonChar);
                    string machineN = FenleRo.Utils.StringHandler.ReverseString(Environment.MachineName.ToUpper());
                    try
                    {
                        stri = encryptHandle.Decrypt(stri,
                                                            string.Format(TextHandler.RsTextEnDePassword,
                                                            TextHandler.RsText_eSu,
                                                            machineN));

                        spli = stri.Split(MyKeys.ColonChar);
                    }
                    catch
                    {
                    }
                    if (spli.Length == 4)
                    {
                        stri = spli[1];
                        if (stri.ToUpper() == Environment.MachineName.ToUpper())//Environment.MachineName
                        {
                            if (spli[0].IndexOf('M') == 0)
                            {
                                if (DateTime.Parse(spli[2]) > System.DateTime.Now)
                                {
                                    googleLicenseCount = Int32.Parse(spli[3]);
                                    googleLicenseExpiry = System.DateTime.Parse(spli[2]);
                                    isGoogleTimedLicense = true;
                                    result = true;
                                    LogHandler.WriteToEventLog(TextHandler.RsTextGoogleLicenseChecked,
                                                                            string.Empty);
                                }
                                else
                                {
                                    isGoogleLicensed = false;
                                    throw new Exception(string.Format(TextHandler.RsTextExpiryGoogle, spli[2]));
                                }
                            }
                            else if (spli[0].IndexOf('O') == 0)
                            {
                                googleLicenseCount = Int32.Parse(spli[3]);
                                googleLicenseExpiry = System.DateTime.Parse(spli[2]);
                                isGoogleTimedLicense = false;
                                result = true;
                                LogHandler.WriteToEventLog(TextHandler.RsTextGoogleLicenseOfflineChecked,
                                                                            string.Empty);
                            }
                            else
                            {
                                isGoogleLicensed = false;
                                throw new Exception(TextHandler.RsTextInvalidLicenseGoogle);
                            }
                        }
                        else
                        {
                            isGoogleLicensed = false;
                            throw new Exception(TextHandler.RsTextProblemChecklicenseGoogle);
                        }
                    }
                    else
                    {
                        isGoogleLicensed = false;
                        throw new Exception(TextHandler.RsTextKeyFailedpPreCheckGoogle);
                    }
                }
            }
            catch (Exception ex)
            {
                isGoogleLicensed = false;
                LogHandler.WriteToEventLog(string.Format(TextHandler.RsTextProblemChecklicenseGoogle, ex.Message)
                                                        , TextHandler.RgTextMessageType[MyKeys.MessageTypeError]);
            }
            return result;
        }

        //RDBMS Part
        private bool r_new_User_License_Check()
        {
            string stri = string.Empty;
            bool result = false;

            try
            {
                stri = rdbmsRegHandle.Read(MyKeys.Rga);
                if (string.IsNullOrEmpty(stri) == false)
                {
                    string[] spli = string.Empty.Split(MyKeys.ColonChar);
                    string machineN = FenleRo.Utils.StringHandler.ReverseString(Environment.MachineName.ToUpper());
                    try
                    {
                        stri = encryptHandle.Decrypt(stri,
                                                            string.Format(TextHandler.RsTextEnDePassword,
                                                            TextHandler.RsTextPassIn,
                                                            machineN));

                        spli = stri.Split(MyKeys.ColonChar);
                    }
                    catch
                    {
                    }
                    if (spli.Length == 4)
                    {
                        stri = spli[1];
                        if (stri.ToUpper() == Environment.MachineName.ToUpper())//Environment.MachineName
                        {
                            if (spli[0].IndexOf('M') == 0)
                            {
                                if (DateTime.Parse(spli[2]) > System.DateTime.Now)
                                {
                                    rdbmsLicenseCount = Int32.Parse(spli[3]);
                                    rdbmsLicenseExpiry = System.DateTime.Parse(spli[2]);
                                    isRdbmsTimedLicense = true;
                                    result = true;
                                    LogHandler.WriteToEventLog(TextHandler.RgTextRdbmsLicenseChecked,
                                                                            string.Empty);
                                }
                                else
                                {
                                    isRdbmsLicensed = false;
                                    throw new Exception(string.Format(TextHandler.RgTextExpiryGoogle, spli[2]));
                                }
                            }
                            else if (spli[0].IndexOf('O') == 0)
                            {
                                rdbmsLicenseCount = Int32.Parse(spli[3]);
                                rdbmsLicenseExpiry = System.DateTime.Parse(spli[2]);
                                isRdbmsTimedLicense = false;
                                result = true;
                                LogHandler.WriteToEventLog(TextHandler.RgTextRdbmsLicenseOfflineChecked,
                                                                            string.Empty);
                            }
                            else
                            {
                                isRdbmsLicensed = false;
                                throw new Exception(TextHandler.RgTextInvalidLicenseGoogle);
                            }
                        }
                        else
                        {
                            isRdbmsLicensed = false;
                            throw new Exception(TextHandler.RgTextRdbmsProblemChecklicense);
                        }
                    }
                    else
                    {
                        isRdbmsLicensed = false;
                        throw new Exception(TextHandler.RgTextRdbmsKeyFailedpPreCheck);
                    }
                }
            }
            catch (Exception ex)
            {
                isRdbmsLicensed = false;
                LogHandler.WriteToEventLog(string.Format(TextHandler.RsTextProblemChecklicenseGoogle, ex.Message)
                                                        , TextHandler.RgTextMessageType[MyKeys.MessageTypeError]);
            }
            return result;
        }

        /// <summary>
        /// Formats MyKeys.NamedValuePrefix with name, finds the first element that contains that
        /// text anywhere, and returns the element with every occurrence of the text removed.
        /// Example: if the formatted text is P, the values {"a", "Pvalue"} return "value". No
        /// match, or an exception such as a null element, returns the empty string.
        /// </summary>
        private string getNamedValue(string[] values, string name)
        {
            string result = string.Empty;
            try
            {
                foreach (string value in values)
                {
                    if (value.IndexOf(string.Format(MyKeys.NamedValuePrefix, name)) > -1)
                    {
                        result = value.Replace(string.Format(MyKeys.NamedValuePrefix, name), string.Empty);
                        break;
                    }
                }
            }
            catch
            { 
            }
            return result;
        }

        

        public void StopServer()
        {
        }

        #region IPWSyncFacade Members

        /// <summary>
        /// Opens a new duplex net.tcp client to serverAddress for each call and forwards the four
        /// values exactly as received. The ID, key attribute and domain are decrypted only so they
        /// can be logged; the password is never decrypted or logged here. Any failure is logged and
        /// swallowed, so the caller is never told whether the send succeeded.
        /// </summary>
        public void PassPasswordToServer(string ID, string PW, string strSourceKeyAttribute, string strDomain, string AuthID)
        {
            try
            {
                EndpointAddress remoteAddress = new EndpointAddress(PWSyncFacade.serverAddress);
                NetTcpBinding binding = new NetTcpBinding(SecurityMode.None);
                // The send and close limits are ten minutes, and the quota and size limits are
                // raised to int.MaxValue, so large messages and slow server-side processing do not
                // trip the binding's defaults.
                binding.CloseTimeout = new TimeSpan(0, 10, 0);
                binding.SendTimeout = new TimeSpan(0, 10, 0);
                binding.MaxReceivedMessageSize = int.MaxValue;
                binding.ReaderQuotas.MaxArrayLength = int.MaxValue;
                binding.ReaderQuotas.MaxBytesPerRead = int.MaxValue;
                binding.ReaderQuotas.MaxDepth = int.MaxValue;
                binding.ReaderQuotas.MaxNameTableCharCount = int.MaxValue;
                binding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
                // With the null-conditional assignment, these settings apply only when the binding
                // exposes a reliable session object.
                binding.ReliableSession?.InactivityTimeout = TimeSpan.MaxValue;
                binding.ReceiveTimeout = new TimeSpan(0, 0, 60);
                binding.ReliableSession?.Ordered = true;
                PWSyncContactClient client = new PWSyncContactClient(new InstanceContext(this), binding, remoteAddress);
                this.contactClient = client;
                string decryptedID = string.Empty;
                string SourceKeyAttribute = string.Empty;
                string Domain = string.Empty;
                if (!string.IsNullOrEmpty(ID))
                {
                    // Each field uses its own TextHandler key. A field that is null or empty is
                    // not decrypted and is logged as an empty string.
                    decryptedID = PWSyncFacade.encryptHandle.Decrypt(ID, TextHandler.RsTextIDKey);
                }
                if (!string.IsNullOrEmpty(strSourceKeyAttribute))
                {
                    SourceKeyAttribute = PWSyncFacade.encryptHandle.Decrypt(strSourceKeyAttribute, TextHandler.RsTextSourceKeyAttributeKey);
                }
                if (!string.IsNullOrEmpty(strDomain))
                {
                    Domain = PWSyncFacade.encryptHandle.Decrypt(strDomain, TextHandler.RsTextDomainKey);
                }

                LogHandler.WriteToEventLog(string.Format(TextHandler.RsTextPassToServer, decryptedID, SourceKeyAttribute, Domain), string.Empty);
                // This call uses the original encrypted arguments, not the decrypted copies above.
                client.SendPasswordToServer(ID, PW, strSourceKeyAttribute, strDomain, AuthID);
                LogHandler.WriteToEventLog(string.Format(TextHandler.RsTextPasswordFromCli, decryptedID), string.Empty);
                try
                {
                    // A faulted channel is skipped because Close would throw on it. If Close fails
                    // on a channel that is not faulted, Abort tears the channel down instead.
                    if (client.State != System.ServiceModel.CommunicationState.Faulted)
                    {
                        client.Close();
                    }
                }
                catch (Exception)
                {
                    client.Abort();
                }
            }
            catch (Exception ex)
            {
                LogHandler.WriteToEventLog(string.Format(TextHandler.RsTextProblemPassToServer, ex.Message),
                                                        TextHandler.RgTextMessageType[MyKeys.MessageTypeError]);
            }
            
        }
        #endregion
    }
}
