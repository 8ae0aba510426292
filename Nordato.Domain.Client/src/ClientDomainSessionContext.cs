using Nordato.Domain.Common;

namespace Nordato.Domain.Client
{
    /// <summary>
    /// ClientDomainSessionContext
    /// </summary>
    public class ClientDomainSessionContext : SessionContext
    {
    }
}
