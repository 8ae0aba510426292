/*
 * Data-contract envelope carrying a version, a result, optional validation errors and the root
 * rule. Only ValidationErrors is left out when null; the other members are always written.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Policy.EcaLite
{
	[DataContract(Namespace = "http://nordato.com/ent/ws/1/d/policy")]
	public class EcaLiteDto
	{
        [DataMember]
        public string Version { get; set; }

        [DataMember]
        public string Result { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public IList<string> ValidationErrors { get; set; }

        [DataMember]
        public EcaLiteRule Root { get; set; }
	}
}
