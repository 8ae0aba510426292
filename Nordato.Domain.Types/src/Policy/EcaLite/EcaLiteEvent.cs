/*
 * Data-contract description of a policy event: its product, version and event name, a default
 * outcome, the properties it exposes with their predefined values, and the attached policies. Null
 * members are left out of serialized output.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Policy.EcaLite
{
	[DataContract(Namespace = "http://nordato.com/ent/ws/1/d/policy")]
	public class EcaLiteEvent
	{
        [DataMember(EmitDefaultValue = false)]
        public string Product { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Version { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Event { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string DefaultOutcome { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public IList<EcaLiteEventProperty> Properties { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public IList<EcaLiteRule> Policies { get; set; }
	}
}
