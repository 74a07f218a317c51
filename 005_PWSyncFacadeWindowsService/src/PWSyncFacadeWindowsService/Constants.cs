/*
 * Gathers the fixed text and names the facade service uses: log messages with string.Format
 * placeholders, registry key paths and value names with their defaults, XPath and directory
 * attribute names for user lookups, monitoring status words, and a lookup that returns strings by
 * number. Everything is const or static readonly, so nothing here changes at run time and all
 * callers share the same values. Messages containing {0} must be passed through string.Format with
 * one argument; the rest are used as they stand.
 */
namespace PWSyncFacadeWindowsService
{
    /// <summary>
    /// Messages and names that PWSyncFacade writes to the log and reads from the registry.
    /// </summary>
    internal static class TextHandler
    {
        /// <summary>
        /// Three entries, so valid indexes run from 0 to 2; MyKeys.MessageTypeError is 0 and
        /// selects "error", and any index outside that range throws IndexOutOfRangeException.
        /// </summary>
        internal static readonly string[] RgTextMessageType = new string[] { "error", "warning", "information" };

        // Licence key parts: RsTextEnDePassword joins two parts into the key that opens a stored licence.
        internal const string RsTextEnDePassword = "{0}{1}";
        /// <summary>
        /// With no separator in the format, parts "X" and "Y" give "XY", so swapping the two
        /// arguments yields a different key.
        /// </summary>
        internal const string RsTextPassIn = "PWSyncFacade";
        internal const string RsText_eSu = "PWSyncGoogle";
        internal const string RsTextAsWell = "BACKUPCLIENT";
        internal const string RsTextUserUpperCase = "USER";

        // Keys of the encrypted arguments of PassPasswordToServer.
        internal const string RsTextIDKey = "PWSyncID";
        internal const string RsTextSourceKeyAttributeKey = "PWSyncSourceKeyAttribute";
        internal const string RsTextDomainKey = "PWSyncDomain";

        /// <summary>
        /// Subkey directly below MyKeys.RegKeyPath; the doubled backslashes are C# escapes for
        /// single registry path separators.
        /// </summary>
        internal const string RgTextGetBksadRdbms = "SOFTWARE\\FenleRo\\PowerSync3\\RDBMS";

        /// <summary>
        /// Takes three arguments in the order ID, source key attribute, domain; passing fewer makes
        /// string.Format throw FormatException.
        /// </summary>
        internal const string RsTextPassToServer = "Pass password to server: ID {0}, source key attribute {1}, domain {2}.";
        internal const string RsTextPasswordFromCli = "Password of {0} passed to the server.";
        internal const string RsTextProblemPassToServer = "Problem passing the password to the server: {0}";
        internal const string RsTextProblemAppConfig = "No licence is installed for this service.";
        internal const string RsTextProblemLoadLicense = "Problem loading the licence: {0}";
        internal const string RsTextProblemParseLicense = "Problem parsing the licence: {0}";
        internal const string RsTextProblemChecklicense = "Problem checking the licence: {0}";
        internal const string RsTextProblemChecklicenseGoogle = "Problem checking the Google licence: {0}";
        internal const string RsTextKeyFailedpPreCheck = "The licence key failed the pre-check.";
        internal const string RsTextKeyFailedpPreCheckGoogle = "The Google licence key failed the pre-check.";
        internal const string RsTextInvalidLicense = "The licence is invalid.";
        internal const string RsTextInvalidLicenseGoogle = "The Google licence is invalid.";
        internal const string RsTextExpiry = "The licence expired on {0}.";
        internal const string RsTextExpiryGoogle = "The Google licence expired on {0}.";
        internal const string RsTextLicenseChecked = "The licence is checked.";
        internal const string RsTextLicenseOfflineChecked = "The offline licence is checked.";
        internal const string RsTextGoogleLicenseChecked = "The Google licence is checked.";
        internal const string RsTextGoogleLicenseOfflineChecked = "The Google offline licence is checked.";
        internal const string RsTextLanBackup = "Running as a LAN backup client.";
        internal const string RsTextLanBackupGoogle = "Google: running as a LAN backup client.";
        internal const string RsTextDemoMode = "Running in demo mode.";
        internal const string RsTextDemoModeGoogle = "Google: running in demo mode.";
        internal const string RsTextLicenseIssue = "There is a licence issue.";
        internal const string RsTextLicenseIssueGoogle = "Google: there is a licence issue.";
        internal const string RgTextRdbmsLanBackup = "RDBMS: running as a LAN backup client.";
        internal const string RgTextRdbmsDemoMode = "RDBMS: running in demo mode.";
        internal const string RgTextRdbmsLicenseIssue = "RDBMS: there is a licence issue.";
        internal const string RgTextRdbmsLicenseChecked = "The RDBMS licence is checked.";
        internal const string RgTextRdbmsLicenseOfflineChecked = "The RDBMS offline licence is checked.";
        internal const string RgTextRdbmsProblemChecklicense = "Problem checking the RDBMS licence.";
        internal const string RgTextRdbmsKeyFailedpPreCheck = "The RDBMS licence key failed the pre-check.";
        /// <summary>
        /// The text of this and the next constant concerns the RDBMS licence, whatever the names
        /// say; go by the text when choosing one.
        /// </summary>
        internal const string RgTextExpiryGoogle = "The RDBMS licence expired on {0}.";
        internal const string RgTextInvalidLicenseGoogle = "The RDBMS licence is invalid.";
    }

    /// <summary>
    /// Registry paths, value names and defaults of PWSyncFacade.
    /// </summary>
    internal static class MyKeys
    {
        /// <summary>
        /// Character forms of the two separators, for string.Split overloads that take chars.
        /// </summary>
        internal const char ColonChar = ':';
        internal const char SemicolonChar = ';';
        internal const int MessageTypeError = 0;
        internal const string PlainTextBoost = "PWSyncFacade";
        /// <summary>
        /// RegKeyPathGoogle and TextHandler.RgTextGetBksadRdbms are both direct subkeys of this
        /// path, and each holds its own values.
        /// </summary>
        internal const string RegKeyPath = "SOFTWARE\\FenleRo\\PowerSync3";
        internal const string RegKeyPathGoogle = "SOFTWARE\\FenleRo\\PowerSync3\\Google";
        internal const string ValueName = "LicensedUser";
        internal const string Rga = "License";
        internal const string GroupStructure = "GroupStructure";
        internal const string TestMode = "TestMode";
        /// <summary>
        /// Each URL value name is paired with a default endpoint, in the same pattern as
        /// FacadeService.FacadeURL and FacadeURLValue.
        /// </summary>
        internal const string ServerURL = "ServerURL";
        internal const string ServerURLValue = "net.tcp://localhost:8002/PWSyncContact";
        internal const string MonitoringURL = "MonitoringURL";
        internal const string MonitoringURLValue = "net.tcp://localhost:8001";
        internal const string MailAttribute = "mail";
        internal const string MemberAttribute = "member";
        /// <summary>
        /// string.Format(NamedValuePrefix, "mail") gives "mail=", the start of a name=value pair.
        /// </summary>
        internal const string NamedValuePrefix = "{0}=";
    }

    /// <summary>
    /// Names that GetMappedUser reads from the request and from Active Directory.
    /// </summary>
    internal static class dsiCommon
    {
        /// <summary>
        /// The leading // makes each XPath match Target elements anywhere in the document, not only
        /// directly under the root.
        /// </summary>
        internal const string TARGET_TYPE = "//Target/Type";
        internal const string TARGET_FILTER = "//Target/Filter";
        /// <summary>
        /// LOGON and AD_ATTR_SAMACCT hold the same attribute name, as do EMAIL_NAME and
        /// AD_ATTR_UPN, so either member of a pair yields the same lookup.
        /// </summary>
        internal const string LOGON = "sAMAccountName";
        internal const string EMAIL_NAME = "userPrincipalName";
        internal const string AD_ATTR_SAMACCT = "sAMAccountName";
        internal const string AD_ATTR_UPN = "userPrincipalName";
        /// <summary>
        /// userAccountControl is an integer of flag bits in Active Directory, so tests on it check
        /// single bits rather than the whole value.
        /// </summary>
        internal const string AD_ATTR_CONTROL = "userAccountControl";
        internal const string ATTR_UNIVERSALID = "ipServiceName";
        internal const string ATTR_VERSION = "version";
        internal const string ATTR_REVISION = "revision";
        internal const string ATTR_SCHEMA_VERSION = "schemaversion";
        internal const string ATTR_TARGET_TYPE = "targettype";
    }

    /// <summary>
    /// Service name and the attribute list requested for it, the list given as one
    /// semicolon-separated string.
    /// </summary>
    internal static class dsiOpenLDAP
    {
        internal const string SERVICE_NAME = "OpenLDAP";
        /// <summary>
        /// Split on MyKeys.SemicolonChar this yields five names; the first three and the last equal
        /// dsiCommon.ATTR_VERSION, ATTR_REVISION, ATTR_SCHEMA_VERSION and ATTR_TARGET_TYPE.
        /// </summary>
        internal const string ATTRIBUTES = "version;revision;schemaversion;aXTM1300003000intParticipationStatus;targettype";
    }

    /// <summary>
    /// Monitoring statuses, event categories and messages of DoGroupWork.
    /// </summary>
    internal static class _Util
    {
        /// <summary>
        /// DoGroupWork sends the first status after a successful action, the second when a User
        /// target is neither found nor created, and the third from its catch block.
        /// </summary>
        internal const string PWSyncMonitoringNotify_Syncing = "SATISFIED";
        internal const string PWSyncMonitoringNotify_Skipped = "SKIPPED";
        internal const string PWSyncMonitoringNotify_Error = "UNSATISFIED";
        internal const string PWSyncMonitoringMessage_Created = "Created";
        internal const string PWSyncMonitoringMessage_Updated = "Updated";
        internal const string Eventlog_Category_Group = "Group";
        internal const string Eventlog_Category_User = "User";
        internal const string Eventlog_Category_Error = "error";
        /// <summary>
        /// DoGroupWork throws this whenever a directory search returns more than one object for a
        /// key that must match only one.
        /// </summary>
        internal const string CommonErrorMessage_DupGroup = "Found more than 1 objects, something failed?";
    }

    /// <summary>
    /// Hidden strings of PWSyncFacade.TargetGroupsAndClientSettings.cs, read through the shared StringResolver.
    /// </summary>
    static class a
    {
        /// <summary>
        /// Forwards the number to StringResolver.GetString and returns its result, with no caching
        /// here.
        /// </summary>
        internal static string ae(int id) { return StringResolver.GetString(id); }
    }
}
