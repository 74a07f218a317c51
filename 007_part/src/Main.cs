/*
 * Main hands control to the service runtime with a MonitorService instance, so all work starts
 * from that service's OnStart. AppLogger reads named settings from the application configuration
 * file and log paths from a registry subkey through RegHandle. It writes timestamped lines to
 * files through FileHandler and to the Windows event log. It also runs a directory search whose
 * results are grouped by network name. Its logging methods swallow every exception, so a failed
 * write never reaches the caller. ByteCipher rewrites a byte array in place from a three-byte
 * seed.
 */
using System;
using System.ServiceProcess;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.Configuration;
using System.Configuration.Install;
using System.Diagnostics;
using System.DirectoryServices;
using System.Timers;
using System.IO;
using FenleRo.Utils;
using PWSyncMonitoringWindowsService;

sealed class Program
{
    public static void Main()
    {
        // Run blocks until the service stops, and it works only when the process is started by the
        // service control manager.
        ServiceBase.Run(new MonitorService());
    }
}

public sealed class AppLogger
{
    /// <summary>
    /// The registry subkey is read once, when the type initializes, and is shared by LogMessage and
    /// WriteRegistryToFile.
    /// </summary>
    static string subkeyValue = Resource.SubkeyValue;

    /// <summary>
    /// Returns the app setting named param from the configuration file, so callers never get null.
    /// A null or empty name throws, and so does a missing key, while a key with an empty value
    /// returns the empty string.
    /// </summary>
    public static string GetAppSetting(String param)
    {
        if (param == null || param.Length < 1)
        {
            throw new Exception(param + Resource.IS_NULL_OR_EMPTY);
        }

        String val = System.Configuration.ConfigurationManager.AppSettings.Get(param);

        if(val == null)
        {
            throw new Exception(param + Resource.IS_NULL_OR_NOT_FOUND);
        }

        return val;
    }

    /// <summary>
    /// Appends one line holding the current time and searchFor to the file whose path is the
    /// DESCRIPTION app setting, creating the file if it is absent. The returned table is always new
    /// and empty.
    /// </summary>
    public System.Collections.Hashtable AppendTimestampedLog(string searchFor)
    {
        System.Collections.Hashtable maq = new System.Collections.Hashtable();
        string logName = GetAppSetting(Resource.DESCRIPTION);
        StreamWriter SW = null;
        try
        {
            if (!File.Exists(logName))
            {
                FileStream fs = File.Create(logName);
                fs.Close();
            }

            SW = File.AppendText(logName);
            SW.WriteLine(string.Format(Resource.SEARCHING_DVM, DateTime.Now.ToString(), searchFor));
        }
        finally
        {
            // Closing in finally releases the file handle even when the write throws, and the
            // exception still propagates.
            if (SW != null) SW.Close();
        }
        
        return maq;
    }

    /// <summary>
    /// Searches the whole domain, from its default naming context, for entries matching DVM_ONLY.
    /// It loads the semicolon-separated property names in searchFor and returns a table keyed by
    /// each entry's NETWORK_NAME value.
    /// </summary>
    public System.Collections.Hashtable QueryDirectoryProperties(string searchFor, bool retornaTotdos)
    {
        // searchFor must include NETWORK_NAME, COMMON_NAME and WHEN_CHANGED, because each record
        // is indexed by those names below and a name absent from the list leaves rec with no such
        // key.
        string[] arrRequired = searchFor.Split(new Char[] { ';' });
        
        System.Collections.Hashtable maq = new System.Collections.Hashtable();

        // RootDSE is bound only to read the default naming context, which becomes part of the
        // search root path.
        DirectoryEntry rootDSE = new DirectoryEntry(Resource.LDAP_ROOTDSE);

        DirectoryEntry searchRoot = new DirectoryEntry(string.Format(
                                                                        Resource.LDAP_FORMAT, 
                                                                        Resource.LDAP, 
                                                                        rootDSE.Properties[Resource.DefaultNamingContext].Value)
                                                      );
        try
        {
            DirectorySearcher ds = new DirectorySearcher(searchRoot);

            ds.Filter = Resource.DVM_ONLY;

            foreach (string Property in arrRequired)
            {
                ds.PropertiesToLoad.Add(Property);
            }

            // The using statements dispose the searcher and the result collection after the loop,
            // even when an iteration throws.
            using (ds)
            using (SearchResultCollection results = ds.FindAll())
            foreach (SearchResult r in results)
            {
                System.Collections.Hashtable rec = new System.Collections.Hashtable();
                foreach (string Property in arrRequired)
                {
                    // Multi-valued properties are joined with ';', so values A and B give "A;B",
                    // while a property with no values is stored as the empty string.
                    string valuestr = string.Empty;
                    ResultPropertyValueCollection col = r.Properties[Property];
                    foreach (Object o in col)
                    {
                        if (!string.IsNullOrEmpty(valuestr))
                        {
                            valuestr = string.Format("{0};", valuestr);
                        }
                        valuestr = string.Format("{0}{1}", valuestr, o.ToString());
                    }
                    rec.Add(Property, valuestr);
                }

                // The first result with a given network name creates the entry and logs its
                // discovery. Later results with the same name replace the stored value with an
                // APPENDED_VERSION line built from the previous value and the new result's name
                // and change time.
                string maxVer = (string)maq[rec[Resource.NETWORK_NAME].ToString()];
                if (string.IsNullOrEmpty(maxVer))
                {
                    String key = rec[Resource.NETWORK_NAME].ToString();
                    // For a COMMON_NAME of PC1 and a WHEN_CHANGED value W, the line is
                    // "MachineId:PC1;Version:W".
                    string ValLine = string.Format("MachineId:{0};Version:{1}", rec[Resource.COMMON_NAME].ToString(), rec[Resource.WHEN_CHANGED].ToString());
                    // Each discovery is also appended to the file named by the DESCRIPTION app
                    // setting.
                    AppendTimestampedLog(string.Format(Resource.DISCOVERED_DVM, key, ValLine));
                    maq.Add(key, ValLine);
                }
                else
                {
                    String key = rec[Resource.NETWORK_NAME].ToString();
                    string ValLine = string.Format(Resource.APPENDED_VERSION, maxVer, rec[Resource.COMMON_NAME].ToString(), rec[Resource.WHEN_CHANGED].ToString());
                    maq[key] = ValLine;
                }
            }
        }
        catch (Exception err)
        {
            // Rethrows as a plain Exception that carries only the message, so callers see neither
            // the original type nor an inner exception.
            throw new Exception(err.Message);
        }
        finally
        {
            // Both directory entries are closed whether or not the search succeeds.
            searchRoot.Close();
            rootDSE.Close();
        }

        return maq;
    }

    /// <summary>
    /// Writes theString with a timestamp prefix to theLogFile, then to the event log under source,
    /// creating that source in logType if needed. The event type is matched case-insensitively,
    /// giving id 300 for error, 200 for warning and 100 for anything else. All exceptions are
    /// swallowed, so a failing step silently skips the steps after it.
    /// </summary>
    public static void LogEvent(string source, string logType, string eventType, string theLogFile, string theString)
    { 
        try
        {
            theString = string.Format(Resource.SIMPLE_DATETIME_LOG, DateTime.Now.ToString(Resource.TIMESTAMP_FORMAT), theString);
            // The group label combines source with the current day, formatted dd-MM-yyyy.
            FileHandler.SaveToFile(theLogFile, string.Format(Resource.LARGE_DATETIME_GROUP, source, DateTime.Now.ToString("dd-MM-yyyy")), theString, false);

            // Creating an event source needs administrative rights; without them the exception is
            // swallowed and no event is written.
            if (!EventLog.SourceExists(source))
                EventLog.CreateEventSource(source,logType);

            switch (eventType.ToLower())
            {
                case "error":
                    EventLog.WriteEntry(source,theString, System.Diagnostics.EventLogEntryType.Error, 300);
                    break;
                case "warning":
                    EventLog.WriteEntry(source, theString, System.Diagnostics.EventLogEntryType.Warning, 200);
                    break;
                default:
                    EventLog.WriteEntry(source, theString, System.Diagnostics.EventLogEntryType.Information, 100);
                    break;
            }
        }
        catch{}
    }

    /// <summary>
    /// Reads the log file location and the DESCRIPTION flag from the registry subkey. When
    /// DESCRIPTION trims to exactly "EMPTY", the event goes to both the file and the event log at
    /// every level. Otherwise only errors are written, and only to the event log.
    /// </summary>
    public static void LogMessage(string theEvent, string eventType)
    {
        try
        {
            RegHandle regHandle = new RegHandle();
           
            regHandle.SubKey = subkeyValue;

            regHandle.ShowError = true;

            string theLogFile = string.Format(Resource.LOG_FILE_FORMAT, regHandle.Read(Resource.ERROR_DESTINATION));

            string theLogEventEntry = regHandle.Read(Resource.DESCRIPTION).Trim();

            string ServiceDescription = Resource.THERIS_DEFAULT_SRC;

            string logName = Resource.THERIS_LOG_NAME;

            if (theLogEventEntry == "EMPTY")
            {
                theEvent = String.Format(Resource.EVENT_DATETIME_LOG, DateTime.Now.ToString(Resource.TIMESTAMP_FORMAT), theEvent);

                FileHandler.SaveToFile(theLogFile, string.Format(Resource.LARGE_DATETIME_GROUP, ServiceDescription, DateTime.Now.ToString("dd-MM-yyyy")), theEvent, false);

                if (!EventLog.SourceExists(ServiceDescription))
                    EventLog.CreateEventSource(ServiceDescription, logName);

                switch (eventType.ToLower())
                {
                    case "error":
                        EventLog.WriteEntry(ServiceDescription, theEvent, System.Diagnostics.EventLogEntryType.Error, 300);
                        break;
                    case "warning":
                        EventLog.WriteEntry(ServiceDescription, theEvent, System.Diagnostics.EventLogEntryType.Warning, 200);
                        break;
                    default:
                        EventLog.WriteEntry(ServiceDescription, theEvent, System.Diagnostics.EventLogEntryType.Information, 100);
                        break;
                }
            }
            else if(eventType.ToLower() == "error")
            {
                if (!EventLog.SourceExists(ServiceDescription))
                    EventLog.CreateEventSource(ServiceDescription, logName);

                EventLog.WriteEntry(ServiceDescription, theEvent, System.Diagnostics.EventLogEntryType.Error, 300);
            }
        }
        catch{}
    }

    /// <summary>
    /// Writes theEvent as given, with no timestamp, to the trace file whose path is built from the
    /// registry ERROR_DESTINATION value; any failure is swallowed.
    /// </summary>
    public static void WriteRegistryToFile(string theEvent)
    {
        try
        {
            RegHandle regHandle = new RegHandle();

            regHandle.SubKey = subkeyValue;

            regHandle.ShowError = true;

            string theLogFile = string.Format(Resource.TRACE_FILE_FORMAT, regHandle.Read(Resource.ERROR_DESTINATION));

            FileHandler.SaveToFile(theLogFile, Resource.FILE_DESCRIPTION, theEvent, false);
        }
        catch { }

    }
}

static class ByteCipher
{
    /// <summary>
    /// seed needs at least three bytes, and data is modified in place and returned as the same
    /// array.
    /// </summary>
    public static byte[] Transform(byte[] seed, byte[] data)
    {
        byte b = seed[1];
        int num1 = data.Length;
        // By C# precedence the starting chain byte is (length + 11) XOR (seed[1] + 7); for a
        // length of 5 and seed[1] of 0 that is 16 XOR 7 = 23.
        byte num2 = (byte)(num1 + 11 ^ (uint)b + 7U);
        uint num3 = ((uint)seed[0] | (uint)seed[2] << 8) + ((uint)num2 << 3);
        ushort num4 = 0;
        for (int index = 0; index < num1; ++index)
        {
            // The generator advances on each even index and yields 16 bits. The even index uses
            // the low byte, and after the shift the following odd index uses the high byte, so
            // 0xABCD gives 0xCD and then 0xAB.
            if (((uint)index & 1U) == 0U)
            {
                num3 = num3 * 214013U + 2531011U;
                num4 = (ushort)(num3 >> 16);
            }
            byte num5 = (byte)num4;
            num4 >>= 8;
            byte num6 = data[index];
            data[index] = (byte)((uint)num6 ^ (uint)b ^ (uint)num2 + 3U ^ (uint)num5);
            // Chaining uses the input byte rather than the output, so each output byte depends on
            // the byte before it.
            num2 = num6;
        }
        return data;
    }
}
