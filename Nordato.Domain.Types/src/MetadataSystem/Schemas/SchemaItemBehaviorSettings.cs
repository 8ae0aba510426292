/*
 * Holds a schema item's on-change and on-other-change behaviors as serialized strings for
 * transport and also exposes each one as a workflow Activity. Each Activity getter deserializes
 * its string on first read and caches the result. Each setter stores the Activity and serializes
 * it back into the string.
 */
using System.Runtime.Serialization;
using Nordato.Domain.Types.MetadataSystem.Behaviors;

namespace Nordato.Domain.Types.MetadataSystem.Schemas
{
	using System.Activities;

	[DataContract(Name = "SchemaItemBehaviorSettings", Namespace = "http://vendor.example/ent/ws/1/d/metadata", IsReference = true)]
	public class SchemaItemBehaviorSettings
	{
		[DataMember]
		public string OnChangeBehavior { get; set; }

		private Activity onChange;

		/// <summary>
		/// Gets or sets the on change behavior.
		/// </summary>
		[IgnoreDataMember]
		public Activity OnChange
		{
			get
			{
				// Setting the string property directly does not clear this cache, so an Activity
				// already read stays in use. If deserializing gives null, the next read tries
				// again.
				return this.onChange ??
				       (this.onChange = BehaviorTools.Deserialize(this.OnChangeBehavior));
			}
			set
			{
				this.onChange = value;
				this.OnChangeBehavior = BehaviorTools.Serialize(value);
			}
		}

		[DataMember]
		public string OnOtherChangeBehavior { get; set; }

		private Activity onOtherChange;

		/// <summary>
		/// Gets or sets the on other change behavior.
		/// </summary>
		[IgnoreDataMember]
		public Activity OnOtherChange
		{
			get
			{
				return this.onOtherChange ??
				       (this.onOtherChange = BehaviorTools.Deserialize(this.OnOtherChangeBehavior));
			}
			set
			{
				this.onOtherChange = value;
				this.OnOtherChangeBehavior = BehaviorTools.Serialize(value);
			}
		}
	}
}
