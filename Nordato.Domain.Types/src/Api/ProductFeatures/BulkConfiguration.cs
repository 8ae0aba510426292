/*
 * Product configuration for Bulk with no members of its own; anything it serializes comes from
 * ProductConfiguration.
 */
using System.Runtime.Serialization;
using Nordato.Domain.Types;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
	[NordatoProduct(NordatoProduct.Bulk)]
	[DataContract(Namespace = MessageNamespaces.V1.Data)]
	public class BulkConfiguration : ProductConfiguration
	{
	}
}
