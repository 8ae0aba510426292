/*
 * A plain data holder for a serializable metadata object, a list of field ids and a target count,
 * with no logic of its own.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Types.MetadataSystem;
using Nordato.Domain.Types.MetadataSystem.Serialization.Data;

namespace Nordato.Runtime.MetadataSystem.Data
{
	public class MultipleMetadataTargetContext
	{
		public SerializableMetadata CommonMetadata { get; set; }

		public IList<Guid> ConflictingFieldIds { get; set; }

		public int TargetCount { get; set; }
	}
}
