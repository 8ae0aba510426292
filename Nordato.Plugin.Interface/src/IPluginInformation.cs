/*
 * Common plugin description read from attributes: identity, CPU, OS version range, a server-only
 * flag, a settings data class and setting names. PluginInformationAttribute implements it.
 */
using System;

namespace Nordato.Plugin.Interface
{
    public interface IPluginInformation
    {
        string Name { get; }

        Type Type { get; }

        string Guid { get; }

        CPU CPU { get; }

        OSVersion OSMinimumVersion { get; }

        OSVersion OSMaximumVersion { get; }

        bool OSServerOnly { get; }

        Type DataClass { get; }

        string SettingNames { get; }
    }
}
