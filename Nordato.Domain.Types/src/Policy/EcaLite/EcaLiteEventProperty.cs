/*
 * Data-contract event property with a name and a list of predefined values. Null members are
 * omitted when serialized, and ToString returns only the name.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Policy.EcaLite
{
	[DataContract(Namespace = "http://nordato.com/ent/ws/1/d/policy")]
	public class EcaLiteEventProperty
	{
        [DataMember(EmitDefaultValue = false)]
        public string PropertyName { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public IList<EcaLitePredefinedValue> Values { get; set; }

		public override string ToString()
		{
			return PropertyName;
		}
	}
}
