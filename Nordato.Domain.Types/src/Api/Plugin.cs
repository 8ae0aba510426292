/*
 * Plugin record keyed by PluginId, with platform limits, capabilities, runtime settings and
 * extension mappings. Its setting names exist in two linked forms, a raw comma-separated string
 * and a parsed SettingsSchema, which two private fields keep in step. Setting either form resets
 * or rebuilds the other, and the schema is parsed lazily on the first read. Equality and hashing
 * use only PluginId.
 */
namespace Nordato.Domain.Types.Api
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data", IsReference = true)]
    public class Plugin : DtoBase
    {
        /// <summary>
        /// Backing fields for the two views of the setting names. The schema field caches the parse
        /// of the string, or is the source when a schema is assigned directly.
        /// </summary>
        private string settingsDefString;
        private SettingsSchema settingsSchema;

        [PrimaryKeyProperty]
        [DataMember]
        public Guid PluginId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int CPU { get; set; }

        [DataMember]
        public int OSMinimum { get; set; }

        [DataMember]
        public int OSMaximum { get; set; }

        [DataMember]
        public bool ServerOnly { get; set; }

        [DataMember]
        public int PluginType { get; set; }

        /// <summary>
        /// Typed view over the stored PluginType number that has no DataMember, so only the integer
        /// is serialized. Any number other than 0 reads back as Unknown, and setting Unknown stores
        /// -1.
        /// </summary>
        public PluginTypeMapping.PluginType Type
       {
          get { return PluginTypeMapping.GetEnum(PluginType); }
          set { this.PluginType = PluginTypeMapping.GetNumber(value); }
       }

        // These are the raw, comma separated setting names defined for the plugin.
        [DataMember]
        public string SettingNames
        {
            get
            {
                return settingsDefString;
            }

            set
            {
                settingsDefString = value;
                // Clearing the cache forces the next SettingNamesSchema read to reparse the new
                // string.
                settingsSchema = null;
            }
        }

        // While the above raw string definition is the defacto standard for settings associated with plugins
        // we're inventing a parser to turn it into something more structured for better downstream intuition
        // and transparency, and easier migration should we ever decide to "do something" with settings on
        // plugins.
        [DataMember(EmitDefaultValue = false)]
        public SettingsSchema SettingNamesSchema
        {
            get
            {
                SettingsSchema defs;
                // Parses only while nothing is cached. A null or blank string gives an empty
                // schema. A bad string such as "a,1b" fails, so null is returned and the string is
                // reparsed on every read.
                if (settingsSchema == null && SettingsSchema.TryParse(SettingNames, out defs))
                {
                    settingsSchema = defs;
                }

                return settingsSchema;
            }

            set
            {
                settingsSchema = value;
                // Joins the names with commas, so names A and B give "A,B". A schema with null
                // Settings gives an empty string, and a null schema gives null.
                settingsDefString = settingsSchema == null ? null : string.Join(
                    ",", settingsSchema.SettingsSafe.Select(n => n.Name));
            }
        }

        [DataMember]
        public List<PluginRuntimeSetting> PluginRuntimeSettings { get; set; }

        [DataMember]
        public List<PluginExtensionMapping> PluginExtensionMappings { get; set; }

        [DataMember]
        public string DefaultNamespace { get; set; }

        [DataMember]
        public bool IsNativeAdapter { get; set; }

        [DataMember]
        public bool CanRead { get; set; }

        [DataMember]
        public bool CanWrite { get; set; }

        public override bool Equals(Object obj)
        {
            Plugin dto = obj as Plugin;
            if (dto != null)
            {
                return this.PluginId == dto.PluginId;
            }

            return false;
        }

        public override int GetHashCode()
        {
            return this.PluginId.GetHashCode();
        }
   }
}
