using Nordato.Wcf.Dialects;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
    /// <summary>
    /// Data contract namespace named by the product feature classes.
    /// </summary>
    public static class DataNamespaceProvider
    {
        public const string NAMESPACE = Version1.DataContractNamespaces.DataNamespace;
    }

    /// <summary>
    /// Message namespaces named by the product feature classes.
    /// </summary>
    public static class MessageNamespaces
    {
        public static class V1
        {
            public const string Data = Version1.DataContractNamespaces.DataNamespace;
        }
    }

    /// <summary>
    /// Data contract namespaces named by the product feature classes.
    /// </summary>
    public static class DataContracts
    {
        public const string DataNamespace = Version1.DataContractNamespaces.DataNamespace;
    }
}

namespace Nordato.Domain.Types.Serialization
{
    public static class Constants
    {
        public static class DataContracts
        {
            public const string NordatoBaseNamespace = Version1.DataContractNamespaces.DataNamespace;
        }
    }
}
