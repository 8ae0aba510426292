/*
 * Plugin information attribute for metadata adapters. It adds read and write capability, a
 * native-adapter flag and a default namespace to the base description. Unlike the encryption and
 * packaging attributes, its added properties have public setters, so named attribute arguments can
 * override them.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;

namespace Nordato.Plugin.Interface
{
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
    public class MetadataPluginInformationAttribute : PluginInformationAttribute, IMetadataPluginInformation
    {
        public MetadataPluginInformationAttribute(string name, Type type, string guid, CPU cpu, bool canRead, bool canWrite, bool isNativeAdapter) 
            : base(name, type, guid, cpu)
        {
            CanRead = canRead;
            CanWrite = canWrite;
            IsNativeAdapter = isNativeAdapter;
            // DefaultNameSpace starts empty, not null, unless a named argument sets it.
            DefaultNameSpace = "";
        }

        public bool IsNativeAdapter { get; set; }

        public bool CanRead { get; set; }

        public bool CanWrite { get; set; }

        public string DefaultNameSpace { get; set; }

        public static IMetadataPluginInformation GetMetadataPluginInformation(Type type)
        {
            // Checks only attributes declared on the type itself (inherit false). FirstOrDefault
            // followed by as yields null when the type has none.
            return type.GetCustomAttributes(typeof(MetadataPluginInformationAttribute), false).FirstOrDefault() as MetadataPluginInformationAttribute;
        }
    }
}
