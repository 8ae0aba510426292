/*
 * Holds the Guid of the configuration container for a session.
 */
using System;

namespace Nordato.Domain.Common
{
    public class ConfigurationContext
    {
        public virtual Guid ConfigContainerId { get; set; }
    }
}
