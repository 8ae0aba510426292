/*
 * Holds System.Configuration connection-string settings, both readable and settable.
 */
using System.Configuration;

namespace Nordato.Domain.Common
{
    public interface IEntityConnectionInfo
    {
        ConnectionStringSettings ConnectionStringSettings { get; set; }
    }
}
