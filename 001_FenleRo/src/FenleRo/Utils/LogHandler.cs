using System;

namespace FenleRo.Utils
{
    public class LogHandler
    {
        /// <summary>
        /// Writes through Utils.SaveToLog: entryType "error", "warning" or anything else for
        /// information. Never throws.
        /// </summary>
        public static void WriteToEventLog(string message, string entryType)
        {
            Utils.SaveToLog(message, entryType);
        }
    }
}
