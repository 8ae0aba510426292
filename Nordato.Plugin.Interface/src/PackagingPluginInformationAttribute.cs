/*
 * Plugin information attribute for packaging plugins. It adds multi-file and tamper-detection
 * flags, both fixed by the constructor. Like the encryption attribute it allows any target, while
 * the base class allows only classes.
 */
using System;
using System.ComponentModel.Composition;

namespace Nordato.Plugin.Interface
{
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.All, Inherited = true, AllowMultiple = false)]
    public class PackagingPluginInformationAttribute : PluginInformationAttribute, IPackagingPluginInformation
    {
        public PackagingPluginInformationAttribute(string name, Type type, string guid, CPU cpu, bool multiFileSupport, bool tamperDetection)
            : base (name, type, guid, cpu)
        {
            MultiFileSupport = multiFileSupport;
            TamperDetection = tamperDetection;
        }

        public bool MultiFileSupport { get; private set; }
        public bool TamperDetection { get; private set; }
    }
}
