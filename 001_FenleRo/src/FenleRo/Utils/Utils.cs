/*
 * Reads application settings and writes log entries, and catches every exception so that neither
 * method throws to its caller. GetConfigItem looks a key up in the app settings and returns an
 * empty string when the key is empty or absent. SaveToLog reads the log folder and the log type
 * through RegHandle. For the file log type it appends a timestamped line to a dated file and also
 * writes an event-log entry; for any other type it writes only error entries to the event log.
 */
using System;
using System.Diagnostics;
using System.DirectoryServices;

using FenleRo.Utils;


namespace FenleRo.Utils
{
	/// <summary>
	/// Utilities to do some simplify .NET development
	/// </summary>
	public sealed partial class Utils
	{
		public static string GetConfigItem(string settingsKey)
		{
			var value = string.Empty;
			try
			{
				if (!string.IsNullOrEmpty(settingsKey) && settingsKey.Length > 0)
				{
					string configItem = System.Configuration.ConfigurationManager.AppSettings.Get(settingsKey);
					if (configItem == null)
					{
						// Both throws are caught just below, so a missing key or an empty
						// settingsKey leaves value as string.Empty instead of failing.
						throw new Exception(settingsKey + " key value not found in settings file web.config or app.config");
					}
					value = configItem;
				}
				else
				{
					throw new Exception(settingsKey + " Parameter not found.");
				}
			}
			catch
			{ }

			return value;

		}
		public static void SaveToLog(string Context, string EntryType)
		{
			try
			{
				RegHandle regHandle = new RegHandle();
				regHandle.SubKey = logKey;

				regHandle.ShowError = true;
				string logPath = string.Format(LogPathFormat, regHandle.Read(wEventlogValue));

				string logType = regHandle.Read(LogSourceValue).Trim();

				string src = "evlogError";
				string fileName = "evlog.txt";

				if (logType == sbFile)
				{
					DateTime now = DateTime.Now;
					// The timestamp is added only in this branch, so entries written by the other
					// branch carry the bare text.
					Context = string.Format("{0} {1}", now.ToString(TimeFormat), Context);
					FileHandler.checkDirectory(logPath, true);
					FileHandler.SaveToFile(logPath, string.Format(FileNameFormat, src, DateTime.Now.ToString(DateFormat)), Context, false);

					//Create the event source if it does not exist

					if (!EventLog.SourceExists(src))
						EventLog.CreateEventSource(src, fileName);

					// Event IDs 300, 200 and 100 mark error, warning and information entries, and
					// any unrecognised EntryType is logged as information.
					switch (EntryType.ToLower())
					{
						case eError:
							EventLog.WriteEntry(src, Context, EventLogEntryType.Error, 300);
							break;
						case eWarning:
							EventLog.WriteEntry(src, Context, EventLogEntryType.Warning, 200);
							break;
						default:
							EventLog.WriteEntry(src, Context, EventLogEntryType.Information, 100);
							break;
					}
				}
				else
				{
					// In this branch, warnings and information entries are dropped. A null
					// EntryType throws here and is swallowed, so nothing is logged.
					if (EntryType.ToLower() == eError)
					{
						if (!EventLog.SourceExists(src))
							EventLog.CreateEventSource(src, fileName);
						EventLog.WriteEntry(src, Context, EventLogEntryType.Error, 300);
					}
				}
			}
			catch
			{ }
		}

	}
}
