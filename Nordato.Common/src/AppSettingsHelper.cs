/*
 * Reads typed values from the application's appSettings section and falls back to a default when a
 * key is missing, empty or cannot be parsed. Each getter looks up the raw string and parses it.
 * When it falls back to the default, it logs through one of the two private helpers. Nothing is
 * cached, so every call reads the configuration again.
 */
using log4net;
using System;
using System.Configuration;
using System.Globalization;

namespace Nordato.Common
{
    public static class AppSettingsHelper
    {
        private static readonly ILog Logger = log4net.LogManager.GetLogger(typeof(AppSettingsHelper));

        public static int GetIntSetting(string settingKey, int defaultValue = 0)
        {
            int returnValue = defaultValue;
            string settingValue = ConfigurationManager.AppSettings[settingKey];
            if (string.IsNullOrEmpty(settingValue))
            {
                LogMissingOrEmptyValue(settingKey, defaultValue.ToString(CultureInfo.InvariantCulture));
            }
            else if (!Int32.TryParse(settingValue, out returnValue))
            {
                // TryParse sets returnValue to 0 when it fails, so the default has to be restored
                // here. It parses with the current culture and integer style, so "1,000" or "12.0"
                // fall back to the default.
                returnValue = defaultValue;
                LogBadParse(settingKey, settingValue, returnValue.ToString(CultureInfo.InvariantCulture));
            }
            return returnValue;
        }

        public static double GetDoubleSetting(string settingKey, double defaultValue = 0)
        {
            double returnValue = defaultValue;
            string settingValue = ConfigurationManager.AppSettings[settingKey];
            if (string.IsNullOrEmpty(settingValue))
            {
                LogMissingOrEmptyValue(settingKey, defaultValue.ToString(CultureInfo.InvariantCulture));
            }
            else if (!Double.TryParse(settingValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out returnValue))
            {
                // Parsing ignores the machine culture and accepts exponents and thousands
                // separators: "1,234.5" gives 1234.5 and "1e3" gives 1000. Text such as "n/a"
                // fails, and the default is restored because TryParse left 0.
                returnValue = defaultValue;
                LogBadParse(settingKey, settingValue, returnValue.ToString(CultureInfo.InvariantCulture));
            }
            return returnValue;
        }

        /// <summary>
        /// There is no default parameter, so a missing, empty or unparsable value yields false.
        /// Boolean.TryParse accepts only "true" or "false" in any letter case, so "1" or "yes" is
        /// logged and read as false.
        /// </summary>
        public static bool GetBoolSetting(string settingKey)
        {
            bool returnValue = false;
            string settingValue = ConfigurationManager.AppSettings[settingKey];
            if (string.IsNullOrEmpty(settingValue))
            {
                LogMissingOrEmptyValue(settingKey, false.ToString());
            }
            else if (!Boolean.TryParse(settingValue, out returnValue))
            {
                LogBadParse(settingKey, settingValue, returnValue.ToString());
            }
            return returnValue;
        }

        /// <summary>
        /// A present value is returned exactly as stored, without trimming.
        /// </summary>
        public static string GetStringSetting(string settingKey, string defaultValue = "")
        {
            string returnValue = defaultValue;
            string settingValue = ConfigurationManager.AppSettings[settingKey];
            if (string.IsNullOrEmpty(settingValue))
            {
                LogMissingOrEmptyValue(settingKey, defaultValue);
            }
            else
            {
                returnValue = settingValue;
            }
            return returnValue;
        }

        public static Uri GetUriSetting(string settingKey, Uri defaultValue = null)
        {
            Uri returnValue = defaultValue;
            string settingValue = ConfigurationManager.AppSettings[settingKey];
            if (string.IsNullOrEmpty(settingValue))
            {
                LogMissingOrEmptyValue(settingKey, defaultValue == null ? "null" : defaultValue.ToString());
            }
            else
            {
                // .NET 3.5 seems to have a bug (see http://forums.asp.net/p/1154037/1800302.aspx) that causes Uri constructor to fail if
                // scheme is not lower case...it's probably fixed now, but lower it here just in case it's unexpectedly capitalized.
                int schemeEnd = settingValue.IndexOf(':');
                if (schemeEnd > 0)
                {
                    settingValue = settingValue.Substring(0, schemeEnd).ToLowerInvariant() + settingValue.Substring(schemeEnd);
                }

                // Only absolute URIs are accepted, so a relative value such as "folder/file.txt"
                // falls back to the default.
                if (Uri.IsWellFormedUriString(settingValue, UriKind.Absolute))
                {
                    returnValue = new Uri(settingValue);
                }
                else
                {
                    // The logged value is the string after the scheme was lower-cased, not the raw
                    // setting.
                    LogBadParse(settingKey, settingValue, defaultValue == null ? "null" : defaultValue.ToString());
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Both log helpers write at Info level, so falling back to a default never shows up as a
        /// warning or an error.
        /// </summary>
        private static void LogMissingOrEmptyValue(string settingKey, string defaultValue)
        {
            Logger.InfoFormat("No value specified for Configuration Key {0}. Using default value of \"{1}\".", settingKey, defaultValue);
        }

        private static void LogBadParse(string settingKey, string settingValue, string defaultValue)
        {
            Logger.InfoFormat("There was a problem reading the configuration for {0}. An unexpected value of \"{1}\" was found. Using default value of \"{2}\".", settingKey, settingValue, defaultValue);
        }
    }
}
