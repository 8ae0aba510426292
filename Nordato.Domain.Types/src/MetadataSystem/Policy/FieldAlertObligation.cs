/*
 * Abstract data-contract base that groups the field obligations raised as alerts; it adds no
 * members of its own.
 */
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.MetadataSystem.Policy
{
	[DataContract(Name = "FieldAlertObligation", Namespace = "http://vendor.example/ent/ws/1/d/metadata")]
	public abstract class FieldAlertObligation : FieldObligation
	{
	}
}
