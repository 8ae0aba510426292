/*
 * Data-contract record for an action in a policy rule. It holds a name, a type and an id, the
 * owning rule's id and name, and string parameters. Any member left null is omitted when
 * serialized.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Policy.EcaLite
{
	[DataContract(Namespace = "http://nordato.com/ent/ws/1/d/policy")]
	public class EcaLiteAction
	{
        [DataMember(EmitDefaultValue = false)]
		public string Name { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public string Type { get; set; }

        [DataMember(EmitDefaultValue = false)]
		public string Id { get; set; }

        [DataMember(EmitDefaultValue = false)]
		public string ParentRuleId { get; set; }

        [DataMember(EmitDefaultValue = false)]
		public string RuleName { get; set; }

        [DataMember(EmitDefaultValue = false)]
		public IList<string> Params { get; set; }
	}
}
