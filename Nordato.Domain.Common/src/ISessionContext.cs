/*
 * Per-request state: license, request receive time, user, language code, configuration context and
 * version. Only DefaultConfigurationVersion is read-only.
 */
using Nordato.Domain.Types.Licensing;
using System;
using Nordato.Domain.Types;

namespace Nordato.Domain.Common
{
    public interface ISessionContext
    {
        License License { get; set; }
        DateTime RequestReceivedAt { get; set; }
        string User { get; set; }
        string LanguageCode { get; set; }
        ConfigurationVersion ConfigurationVersion { get; set; }

        ConfigurationVersion DefaultConfigurationVersion { get; }
        ConfigurationContext ConfigurationContext { get; set; }
    }
}
