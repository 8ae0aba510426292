/*
 * Ranked predefined value, serialized under the contract name PDV. Because zero is not emitted, a
 * Rank of 0 is dropped from output. ToString gives the value in quotes followed by its rank.
 */
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Policy.EcaLite
{
	[DataContract(Namespace = "http://nordato.com/ent/ws/1/d/policy", Name = "PDV")]
	public class EcaLitePredefinedValue
	{
        [DataMember(EmitDefaultValue = false)]
        public string Value { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int Rank { get; set; }

        public override string ToString()
        {
            return "\"" + Value + "\", rank=" + Rank;
        }
	}
}
