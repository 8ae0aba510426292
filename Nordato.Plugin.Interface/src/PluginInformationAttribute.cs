/*
 * Base attribute that describes a plugin for MEF metadata and for reflection lookup. The
 * constructor sets identity and CPU, and defaults the OS range to Any, server-only to off and the
 * data class to none. Type, the OS properties, SettingNames and DataClass have public setters, so
 * named attribute arguments can change them.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;

namespace Nordato.Plugin.Interface
{
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
    public class PluginInformationAttribute : Attribute, IPluginInformation
    {
        public PluginInformationAttribute(string name, Type type, string guid, CPU cpu)
        {
            Name = name;
            Type = type;
            Guid = guid;
            CPU = cpu;
            OSMinimumVersion = OSVersion.Any;
            OSMaximumVersion = OSVersion.Any;
            OSServerOnly = false;
            DataClass = null;
        }
        public string Name { get; private set; }

        public Type Type { get; set; }

        public string Guid { get; private set; }

        public CPU CPU { get; private set; }

        public OSVersion OSMinimumVersion { get; set; }

        public OSVersion OSMaximumVersion { get; set; }

        public bool OSServerOnly { get; set; }

        /// <summary>
        /// Not set by the constructor, so it stays null unless given.
        /// </summary>
        public string SettingNames { get; set; }

        public Type DataClass { get; set; }

        public static IPluginInformation GetPluginInformation(Type type)
        {
            // Passing an attribute type also matches derived attributes such as the metadata or
            // packaging ones. The first match is returned, or null if the type has none.
            return type.GetCustomAttributes(typeof(PluginInformationAttribute), false).FirstOrDefault() as PluginInformationAttribute;
        }
    }
}
