/*
 * Turns a comma-separated list of setting names into SettingDefinition objects and checks each
 * name against one pattern. TryParse drives the work, and GetSafeSettingName trims and validates
 * each piece, throwing a FormatException on a bad name. IsValidSettingNameList reuses TryParse as
 * a yes or no check.
 */
namespace Nordato.Domain.Types.Api
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.Text.RegularExpressions;
    using Nordato.Domain.Types.Properties;

    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data", IsReference = true)]
    public class SettingsSchema : DtoBase
    {
        public const string NameRegEx = "[A-Za-z][A-Za-z0-9]*";
        /// <summary>
        /// This anchored copy makes the whole trimmed name match, while the bare constant is shared
        /// with the attribute on SettingDefinition.
        /// </summary>
        private static Regex NameValidator = new Regex("^(?:" + NameRegEx + ")$");

        [DataMember(EmitDefaultValue = false)]
        public List<SettingDefinition> Settings { get; set; }

        public List<SettingDefinition> SettingsSafe
        {
            get { return Settings ?? new List<SettingDefinition>(); }
        }

        public static bool TryParse(string definitionsText, out SettingsSchema parsed)
        {
            // The out value is never null; on failure it holds only the names parsed before the
            // bad one, so callers must check the result.
            parsed = new SettingsSchema { Settings = new List<SettingDefinition>() };

            try
            {
                if (!string.IsNullOrWhiteSpace(definitionsText))
                {
                    // Splitting keeps empty pieces, so "A,,B" or a trailing comma produces an
                    // empty name that fails, while " A , B " gives A and B.
                    foreach (var settingName in definitionsText.Split(new char[] { ',' }))
                    {
                        var nameDef = new SettingDefinition
                        {
                            Name = GetSafeSettingName(settingName),
                        };

                        parsed.Settings.Add(nameDef);
                    }
                }
            }
            catch (FormatException)
            {
                return false;
            }

            return true;
        }

        internal static string GetSafeSettingName(string settingName)
        {
            var settingNameClean = settingName.Trim();

            if (!NameValidator.IsMatch(settingNameClean))
            {
                throw new FormatException(
                    string.Format(ErrorMessages.InvalidSettingName_0_, settingName));
            }

            return settingNameClean;
        }

        public static bool IsValidSettingNameList(string settingNames)
        {
            SettingsSchema schema;
            return TryParse(settingNames, out schema);
        }
    }
}
