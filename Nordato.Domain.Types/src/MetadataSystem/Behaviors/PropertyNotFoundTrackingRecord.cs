/*
 * Tracking record, emitted at Error level, reporting that a metadata path could not be resolved.
 * Its message names the path, and Path keeps the path's FullPath as a serialized data member.
 */
using System.Activities.Tracking;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.MetadataSystem.Behaviors
{
	[DataContract(Namespace = "http://metadata.example/ent/ws/1/d/metadata")]
	public class PropertyNotFoundTrackingRecord : CustomTrackingRecord
	{
		public PropertyNotFoundTrackingRecord(MetaPath path)
			: base(string.Format("Could not find property [{0}]", path), TraceLevel.Error)
		{
			Path = path.FullPath;
		}

		[DataMember]
		public string Path { get; private set; }
	}
}
