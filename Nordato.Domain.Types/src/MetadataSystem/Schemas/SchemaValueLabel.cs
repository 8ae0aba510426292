/*
 * Label for one schema value within one label set, holding its settings text and multilingual
 * label under its own id.
 */
using System;
using System.Runtime.Serialization;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Types.MetadataSystem.Schemas
{
	/// <summary>
	/// label property for value label mapping
	/// </summary>
	[DataContract(Name = "SchemaValueLabel", Namespace = "http://vendor.example/ent/ws/1/d/metadata", IsReference = true )]
	public class SchemaValueLabel : DtoBase
	{
		public SchemaValueLabel()
		{
		}

		/// <summary>
		/// Passing true assigns a new id; the parameterless constructor leaves the id as
		/// Guid.Empty.
		/// </summary>
		public SchemaValueLabel(bool isNew) : this()
		{
			if(isNew)
			{
				this.SchemaValueLabelId = Guid.NewGuid();
			}
		}

		[PrimaryKeyProperty]
		[DataMember]
		public Guid SchemaValueLabelId { get; set; }

		[DataMember]
		public string LabelSettings { get; set; }

		[DataMember]
		public Guid LabelSetId { get; set; }

		[DataMember]
		public Guid SchemaValueId { get; set; }

		[DataMember]
		public Multilingual LabelMultilingual { get; set;  }
	}
}
