/*
 * Data-contract record for a named value computed by Function from Params, with a Default. Name
 * and Function are required, and Params and Default are omitted from output when null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Policy.EcaLite
{
	[DataContract(Namespace = "http://nordato.com/ent/ws/1/d/policy")]
	public class EcaLiteDynamic
	{
        [DataMember(IsRequired = true)]
		public string Name { get; set; }

        [DataMember(IsRequired = true)]
		public string Function { get; set; }

        [DataMember(EmitDefaultValue = false)]
		public IList<string> Params { get; set; }

        [DataMember(EmitDefaultValue = false)]
		public string Default { get; set; }
	}
}
