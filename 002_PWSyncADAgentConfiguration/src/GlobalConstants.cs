/// <summary>
/// Names and texts the configuration tool uses. The licence passphrase parts have values, but no
/// licence value is built in (appRegLicValue is empty), so the status shows a licence as invalid
/// until one made for this machine is stored.
/// </summary>
static class GlobalConstants
{
    // Registry: the tool's key and its values.
    internal const string appRegistryKey = @"SOFTWARE\FenleRo\PasswordSync\RemoteAgent";
    /// <summary>
    /// These are value names under appRegistryKey; ProfileForm lists whatever values the key holds,
    /// these among them.
    /// </summary>
    internal const string appRegLocation = "Location";
    internal const string appRegSubject = "Subject";
    internal const string appRegThumbprint = "Thumbprint";
    internal const string appRegEncrypted = "Encrypted";
    internal const string appRegAuthServices = "AuthServices";
    internal const string appRegHost = "Host";
    internal const string intOneStr = "1";
    // The authentication types are the combo box's items.
    internal const string appRegAuthenticativeTypeDomain = "Windows Domain";
    internal const string appRegAuthenticativeTypeNT = "Windows NT4";

    // Licence.
    internal const string appRegEncryptKey = "PWSyncRemoteAgent";
    internal const string appRegLicense = "License";
    internal const string appRegLicenseKey = "PWSYNCREMOTEAGENT";
    /// <summary>
    /// Joins two parts with a colon; "A" and "B" give "A:B".
    /// </summary>
    internal const string appLicHdrStr = "{0}:{1}";
    internal const string appLicenseSKU = "PWSYNC-RA";
    internal const string appRegLicValue = "";
    /// <summary>
    /// Slots as the text reads: {0} the end date, {1} the registrant, {2} the user count.
    /// </summary>
    internal const string appLicInfoStr2 = "Licensed until {0} to {1}; {2} user(s).";
    internal const string appLicInfoStr3 = "Licence expired on {0}, registered to {1}; {2} user(s).";
    /// <summary>
    /// This string has two slots, unlike the others, because a lifetime licence has no date.
    /// </summary>
    internal const string appLicInfoStrLifetime = "Lifetime licence registered to {0}; {1} user(s).";
    internal const string appLicInfoStrInvalidLic = "Invalid licence.";
    internal const string appLicInfoStrLicKeyIsNotValid = "The licence key is not valid.";

    // Certificate, browser, HTTPS binding, messages.
    internal const string hintCertSubject = "CN=";
    /// <summary>
    /// FileBrowserForm's constructor uses this as the default object class to list.
    /// </summary>
    internal const string appBrowseFilter = "organizationalUnit";
    internal const string appPasSyncSrv = "{6f2c8b1e-3d4a-4c5b-9e7f-1a2b3c4d5e6f}";
    internal const string appPwPopupSrv = "0.0.0.0";
    internal const string appNetProgramName = "Run these netsh commands as an administrator.";
    internal const string appNetShowCmd = "List the bindings: netsh http show sslcert";
    /// <summary>
    /// The angle-bracket parts are literal text for the user to replace; this string has no Format
    /// slots.
    /// </summary>
    internal const string appNetDeleteCmd = "Remove a binding: netsh http delete sslcert ipport=<address>:<port>";
    internal const string appNetAddCmd = "Bind the certificate to the new port:";
    internal const string appNetFinCmd = "netsh http add sslcert ipport={3}:{1} certhash={2} appid={0}";
    internal const string appNetRemoveOldCmd = "Remove the old port's binding:";
    /// <summary>
    /// Only slot {1}, the old port, is used; the address is fixed.
    /// </summary>
    internal const string appNetRemoveOldFinCmd = "netsh http delete sslcert ipport=0.0.0.0:{1}";
    internal const string appNetMsg = "HTTPS certificate binding";
    internal const string appNetOpDelete = "delete";
    internal const string appNetOpAdd = "add";
    /// <summary>
    /// These are netsh arguments without the program name: {0} is an operation such as appNetOpAdd
    /// or appNetOpDelete, {1} the appid, {2} the port, {3} the certhash and {4} the address.
    /// </summary>
    internal const string appNetArgs = "http {0} sslcert ipport={4}:{2} certhash={3} appid={1}";
    /// <summary>
    /// Uses only slots {0} and {2}, so it can be formatted with the same arguments as appNetArgs;
    /// string.Format ignores the extra ones.
    /// </summary>
    internal const string appNetArgsNoappId = "http {0} sslcert ipport=0.0.0.0:{2}";
    internal const string appNetArgsDefault = "http show sslcert";
    internal const string appNetArgv = "netsh";
    /// <summary>
    /// As a process start verb, runas asks Windows to run the program elevated.
    /// </summary>
    internal const string appNetVerbRun = "runas";
    internal const string msgApplyConfigSuccessfullyDone = "The configuration was applied.";
    internal const string msgApplyConfigFail = "Error in writing registry.";
    internal const string appWebSiteUrl = "https://localhost:8911/PasswordSync/ChangePassword.aspx";

    // Directory: the user count.
    internal const string appPswdSyncRequireMember = "member";
    internal const string appAdsiDomain = "name";
    internal const string appAdsiSAMAccountName = "sAMAccountName";
    internal const string appAdsiContainer = "distinguishedName";
    internal const string appAdsiObjectClass = "groupType";
    internal const string appAdsiMemberOf = "info";
    internal const string appLdapMemberOf = "memberOf";
    internal const string appAdsiObjectGuest = "guest";
    internal const string appAdsiObjectSID = "objectSid";
    /// <summary>
    /// An LDAP filter that matches objects of class user that carry any objectSid.
    /// </summary>
    internal const string appLdapUserFilter = "(&(objectClass=user)(objectSid=*))";
    internal const string appLdapFilterKey = "Filter";
    /// <summary>
    /// Turns an attribute name into a prefix; "cn" gives "cn=".
    /// </summary>
    internal const string appLdapKeyPattern = "{0}=";
    internal const string appLdapKeyPrefix = "{0}=";
    internal const string appLdapFilterKey_12 = "objectSid;sAMAccountName";
    internal const string appLdapIgnoreObjGuest = "objectSid";
    /// <summary>
    /// These match the names of the DirectoryServices search scopes, Subtree and OneLevel.
    /// </summary>
    internal const string appLdapDomainFilerKey = "Subtree";
    internal const string appLdapLocalFilterKey = "OneLevel";
}
