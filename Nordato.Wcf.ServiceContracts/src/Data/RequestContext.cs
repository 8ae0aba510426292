/*
 * Defines the request scope enum sent on the wire and the license-bearing shapes that requests and
 * responses can share.
 */
using System.Runtime.Serialization;
using Nordato.Domain.Types.Licensing;
namespace Nordato.Wcf.ServiceContracts.Data
{
    /// <summary>
    /// Members serialize by name, so renaming User or Global breaks existing clients.
    /// </summary>
    [DataContract(Namespace = "http://nordato.example/ent/ws/1/d/data")]
    public enum RequestContextType
    {
        [EnumMember]
        User,
        [EnumMember]
        Global
    }

    public interface IRequestContext
    {
        RequestContextType RequestType { get; set; }
        bool ReturnsLicenseSummary { get; set; }
        License License { get; set; }
    }

    public interface ILicenseResponse
    {
        License License { get; set; }
    }
}
