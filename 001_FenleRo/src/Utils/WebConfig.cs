/*
 * Looks up web application settings by key and throws when the key is blank or absent. The
 * two-argument overload first tries a Franchise-suffixed form of the key and falls back to the
 * plain key.
 */
using System;

namespace Utils
{
    public class WebConfig
    {
        public static string GetConfigItem(string settingsKey)
        {
            // Unlike FenleRo.Utils.Utils.GetConfigItem, this throws for a missing key instead of
            // returning empty.
            if (settingsKey == null || settingsKey.Length < 1)
            {
                throw new Exception(settingsKey + " Parameter not found.");
            }

            string value = System.Web.Configuration.WebConfigurationManager.AppSettings.Get(settingsKey);

            if (value == null)
            {
                throw new Exception(settingsKey + " key value not found in settings file web.config or app.config");
            }

            return value;
        }

        public static string GetConfigItem(string settingsKey, string Franchise)
        {
            if (settingsKey == null || settingsKey.Length < 1)
            {
                throw new Exception(settingsKey + " Parameter not found.");
            }
            string value;
            // For settingsKey "Url" and Franchise "East", the first lookup is "Url_East". If that
            // is absent, plain "Url" is used, and the method throws only when both are missing. A
            // null Franchise gives "Url_".
            string configKey = string.Format("{0}_{1}", settingsKey, Franchise);
            value = System.Web.Configuration.WebConfigurationManager.AppSettings.Get(configKey);
         
            if (value == null)
            {
                value = System.Web.Configuration.WebConfigurationManager.AppSettings.Get(settingsKey);
                if (value == null)
                {
                    throw new Exception(settingsKey + " key value not found in settings file web.config or app.config");
                }
            }

            return value;

        }
    }
}
