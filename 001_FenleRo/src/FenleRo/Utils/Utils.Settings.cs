using System;

namespace FenleRo.Utils
{
    public sealed partial class Utils
    {
        // Registry key (under HKEY_LOCAL_MACHINE) and value names that SaveToLog reads.
        internal const string logKey = "SOFTWARE\\FenleRo\\Log";
        internal const string wEventlogValue = "LogPath";
        internal const string LogSourceValue = "LogType";
        // LogType value that writes entries to files as well as to the event log.
        internal const string sbFile = "File";
        // {0}: the LogPath value.
        internal const string LogPathFormat = "{0}";
        // {0}: source, {1}: date in DateFormat.
        internal const string FileNameFormat = "{0}_{1}.log";
        internal const string DateFormat = "yyyy_MM_dd";
        internal const string TimeFormat = "yyyy-MM-dd HH:mm:ss";
        // Entry types, lower case as SaveToLog compares them.
        internal const string eError = "error";
        internal const string eWarning = "warning";
    }
}
