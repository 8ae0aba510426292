/*
 * Configuration payload for the Eca product, holding content validation settings and an EcaLite
 * policy set. Because EmitDefaultValue is false, either member left null is omitted from the
 * serialized data.
 */
using System.Runtime.Serialization;
using Nordato.Domain.Types.Policy.EcaLite;
using System.Collections.Generic;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
    [DataContract(Namespace = DataNamespaceProvider.NAMESPACE)]
    [NordatoProduct(NordatoProduct.Eca)]
    public class EcaConfiguration : ProductConfiguration
    {
        [DataMember(EmitDefaultValue = false)]
        public List<ContentValidationSetting> ContentValidationSettings { get; set; }

        [DataMember(EmitDefaultValue = false )]
        public EcaLiteDto Policies { get;set; }
    }
}
