using System;
using Nordato.Domain.Common.Extensions;
using Nordato.Domain.Types.Api.ProductFeatures;

namespace Nordato.Domain.Common.Template
{
	/// <summary>
	/// Container class for the configuration feature group definition attributes of a feature.
	/// </summary>
	public class FeatureGroupInformation
	{
		public FeatureGroupInformation(Type featureGroupType)
		{
			if (featureGroupType == null)
			{
				throw new ArgumentNullException("featureGroupType");
			}
			// Only strict subclasses are accepted; FeatureDefinitionGroup itself is rejected.
			if (!featureGroupType.IsSubclassOf(typeof(FeatureDefinitionGroup)))
			{
				throw new ArgumentException("Specified type is not a subclass of FeatureDefinitionGroup");
			}

			this.FeatureDefinitionGroupType = featureGroupType;

			// This may be null when the attribute is absent; the name and id properties below
			// would then throw.
			this.FeatureGroupAttribute = featureGroupType.GetAttribute<ConfigurationFeatureGroupAttribute>();
		}

		/// <summary>
		/// Gets the parsed Guid of the definition group.
		/// </summary>
		public Guid FeatureDefinitionGroupId
		{
			// This throws a FormatException on each read if the attribute's Guid is not a valid
			// GUID string.
			get { return Guid.Parse(this.FeatureGroupAttribute.Guid); }
		}

		/// <summary>
		/// Gets the internal name of the definition group.
		/// </summary>
		public string InternalName
		{
			get { return this.FeatureGroupAttribute.InternalName; }
		}

		/// <summary>
		/// Gets the display name for the definition group.
		/// </summary>
		public string DisplayName
		{
			get { return this.FeatureGroupAttribute.DisplayName; }
		}

		/// <summary>
		/// Gets the display order the definition group.
		/// </summary>
		public int DisplayOrder
		{
			get { return this.FeatureGroupAttribute.DisplayOrder; }
		}

		/// <summary>
		/// Gets or sets the feature group attribute.
		/// </summary>
		public ConfigurationFeatureGroupAttribute FeatureGroupAttribute { get; set; }
       
		/// <summary>
		/// Gets or sets the feature definition group type.
		/// </summary>
		public Type FeatureDefinitionGroupType { get; set; }
   }
}
