/*
 * Plugin information attribute for encryption plugins. It passes name, type, guid and cpu to the
 * base attribute and adds a Symetric flag. Being a MEF MetadataAttribute, it exposes these
 * properties as export metadata.
 */
using System;
using System.ComponentModel.Composition;

namespace Nordato.Plugin.Interface
{
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.All, Inherited = true, AllowMultiple = false)]
    public class EncryptionPluginInformationAttribute : PluginInformationAttribute, IEncryptionPluginInformation
    {
        public EncryptionPluginInformationAttribute(string name, Type type, string guid, CPU cpu, bool symetric) 
            : base (name, type, guid, cpu)
        {
            Symetric = symetric;
        }

        /// <summary>
        /// The private setter keeps the flag fixed to the constructor argument.
        /// </summary>
        public bool Symetric { get; private set; }
    }
}
