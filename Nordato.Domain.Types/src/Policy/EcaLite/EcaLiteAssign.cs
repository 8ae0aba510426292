/*
 * Data-contract pair that assigns Value to Name. Both members are required, so deserialization
 * fails if either is absent.
 */
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Policy.EcaLite
{
	[DataContract(Namespace = "http://nordato.com/ent/ws/1/d/policy")]
	public class EcaLiteAssign
	{
        [DataMember(IsRequired = true)]
		public string Name { get; set; }

        [DataMember(IsRequired = true)]
		public string Value { get; set; }
	}
}
