/*
 * Holds the constant strings the monitoring service shares: registry key and value names, event
 * types, log message formats, event-log source and log names, and LDAP directory-search strings.
 */
namespace PWSyncMonitoringWindowsService
{
    internal static class Resource
    {
        // registry (HKLM) subkey and value names
        internal const string SubkeyValue = @"SOFTWARE\RentaNexSync\Monitoring";
        internal const string Endpoint = "ServerURL";
        /// <summary>
        /// A net.tcp address on the local machine, port 8001.
        /// </summary>
        internal const string EndpointValue = "net.tcp://localhost:8001";
        /// <summary>
        /// Its registry data becomes MonitoringContactService.cachedSetting, the path used for
        /// DEBUG notification records.
        /// </summary>
        internal const string ERROR_LOG_NAME = "DebugLogPath";
        internal const string ERROR_DESTINATION = "ErrorDestination";
        internal const string DESCRIPTION = "Description";

        // event types
        internal const string ERROR = "Error";
        /// <summary>
        /// ERROR and NOTIFICATION are passed as the second argument of AppLogger.LogMessage;
        /// ordinary messages pass string.Empty there instead.
        /// </summary>
        internal const string NOTIFICATION = "Notification";

        // log texts
        internal const string CLIENT_CONNECTION = "Client connected: {0}";
        internal const string GENERIC_CLIENT_ID_GENERATED = "Client subscribed: {0}";
        internal const string CLIENT_DISCONNECTION = "Client disconnected: {0}";
        /// <summary>
        /// Both data formats take six values in the order UserName, Key, Domain, Category, Status,
        /// Message. AuthID is not logged.
        /// </summary>
        internal const string DATA_RECEIVED = "Data received: UserName={0}; Key={1}; Domain={2}; Category={3}; Status={4}; Message={5}";
        internal const string DATA_SENT_TO_SUBSCRIBERS = "Data sent to subscribers: UserName={0}; Key={1}; Domain={2}; Category={3}; Status={4}; Message={5}";

        // log files and event log
        internal const string LOG_FILE_FORMAT = "{0}";
        internal const string LARGE_DATETIME_GROUP = "{0}_{1}.log";
        internal const string SIMPLE_DATETIME_LOG = "{0} {1}\r\n";
        internal const string EVENT_DATETIME_LOG = "{0} {1}\r\n";
        /// <summary>
        /// HH gives a 24-hour clock, and the year-first order sorts as text.
        /// </summary>
        internal const string TIMESTAMP_FORMAT = "yyyy-MM-dd HH:mm:ss";
        internal const string THERIS_DEFAULT_SRC = "PWSyncMonitoringWindowsService";
        internal const string THERIS_LOG_NAME = "PWSyncMonitoring";
        /// <summary>
        /// Used with THERIS_LOG_NAME as the source and log name for DEBUG notification records.
        /// </summary>
        internal const string THERIS_DEBUG_SRC = "PWSyncMonitoringDebug";
        internal const string TRACE_FILE_FORMAT = "{0}";
        internal const string FILE_DESCRIPTION = "PWSyncMonitoringTrace.log";

        // directory search
        internal const string IS_NULL_OR_EMPTY = " is null or empty";
        internal const string IS_NULL_OR_NOT_FOUND = " is null or not found";
        internal const string SEARCHING_DVM = "{0} Searching DVM {1}";
        internal const string LDAP_ROOTDSE = "LDAP://RootDSE";
        /// <summary>
        /// Plain concatenation, e.g. LDAP and a naming context joined with nothing between them.
        /// </summary>
        internal const string LDAP_FORMAT = "{0}{1}";
        internal const string LDAP = "LDAP://";
        internal const string DefaultNamingContext = "defaultNamingContext";
        /// <summary>
        /// LDAP filter that matches computer objects whose cn starts with DVM.
        /// </summary>
        internal const string DVM_ONLY = "(&(objectCategory=computer)(cn=DVM*))";
        internal const string NETWORK_NAME = "dNSHostName";
        internal const string COMMON_NAME = "cn";
        internal const string WHEN_CHANGED = "whenChanged";
        internal const string DISCOVERED_DVM = "Discovered DVM {0}: {1}";
        /// <summary>
        /// Three values joined by semicolons, e.g. "a", "1", "2" gives "a;MachineId:1;Version:2".
        /// </summary>
        internal const string APPENDED_VERSION = "{0};MachineId:{1};Version:{2}";
    }
}
