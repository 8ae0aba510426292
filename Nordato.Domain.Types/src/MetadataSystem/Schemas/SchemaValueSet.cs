/*
 * Named set of schema values belonging to a schema, serialized by reference. It carries source
 * settings for its provider and a list of schema items.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Nordato.Domain.Types.Api;
using Nordato.Domain.Types.MetadataSystem.ValueSetProvider;

namespace Nordato.Domain.Types.MetadataSystem.Schemas
{
	[DataContract(Name = "SchemaValueSet", Namespace = "http://vendor.example/ent/ws/1/d/metadata", IsReference = true)]
	public class SchemaValueSet : DtoBase
	{
		public SchemaValueSet()
		{
		}

		public SchemaValueSet(bool isNew)
			: this()
		{
			if (isNew)
			{
				SchemaValueSetId = Guid.NewGuid();
			}
		}

		[PrimaryKeyProperty]
		[DataMember]
		public Guid SchemaValueSetId { get; set; }

		[DataMember]
		public Guid SchemaId { get; set; }

		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public SchemaValueSetProviderParameter SourceSettings { get; set; }

		[DataMember]
		public Schema Schema { get; set; }

		[DataMember]
		public List<SchemaItem> SchemaItems { get; set; }

		[DataMember]
		public List<SchemaValue> SchemaValues { get; set; }

		/// <summary>
		/// Each read builds a new instance with an empty value list and an empty id, so changes to
		/// one copy never affect another.
		/// </summary>
		public static SchemaValueSet Empty
		{
			get { return new SchemaValueSet { SchemaValues = new List<SchemaValue>() }; }
		}
	}
}
