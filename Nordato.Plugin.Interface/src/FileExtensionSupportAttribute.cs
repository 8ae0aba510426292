/*
 * A class attribute that declares one file extension a plugin handles, whether that extension
 * starts enabled, and optional group and subgroup labels. AllowMultiple lets one class list
 * several extensions, and MetadataAttribute exposes the values as MEF export metadata. Inherited =
 * false stops subclasses from picking them up.
 */
using System;
using System.ComponentModel.Composition;

namespace Nordato.Plugin.Interface
{
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    public class FileExtensionSupportAttribute : Attribute
    {
        /// <summary>
        /// Group and subGroup default to empty strings, not null.
        /// </summary>
        public FileExtensionSupportAttribute(string extension, bool defaultEnabled, string group = "", string subGroup = "")
        {
            Extension = extension;
            DefaultEnabled = defaultEnabled;
            Group = group;
            SubGroup = subGroup;
        }

        public string Extension { get; private set; }
        public bool DefaultEnabled { get; private set; }
        public string SubGroup { get; private set; }
        public string Group { get; private set; }
    }
}
