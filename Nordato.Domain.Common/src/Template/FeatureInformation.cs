using System;
using System.Collections.Generic;
using System.Linq;
using Nordato.Domain.Common.Extensions;
using Nordato.Domain.Types.Api.ProductFeatures;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template
{
	/// <summary>
	/// Container class for the configuration feature attributes of a feature.
	/// </summary>
	public class FeatureInformation
	{
		public FeatureInformation(Type featureType)
		{
			if (featureType == null)
			{
				throw new ArgumentNullException("featureType");
			}
			// This guard rejects only non-class types that also derive from FeatureSummary, so
			// most types pass unchecked.
			if (!featureType.IsClass && featureType.IsSubclassOf(typeof (FeatureSummary)))
			{
				throw new ArgumentException("Specified type is not a subclass of FeatureDefinition");
			}
			
			this.FeatureDefinitionType = featureType;
			
			this.SupportedProducts = featureType.GetAttributes<SupportedProductAttribute>();

			this.FeatureAttribute = featureType.GetAttribute<ConfigurationFeatureAttribute>();
			
			this.LicensedFeatureAttribute = featureType.GetAttribute<LicensedFeatureAttribute>();
			
			var config = new List<FeatureSettingsInfo>();
			// Only public properties carrying both setting attributes become settings; a property
			// with only one of them is ignored.
			foreach (var property in featureType.GetProperties())
			{
				var settingAttribute = property.GetAttribute<ConfigurationFeatureSettingAttribute>();
				var settingDefaultsAttribute = property.GetAttribute<ConfigurationFeatureSettingDefaultsAttribute>();

               if (settingAttribute != null && settingDefaultsAttribute != null)
				{
					var featureSettingsInfo = new FeatureSettingsInfo(this, settingAttribute, settingDefaultsAttribute);
					config.Add(featureSettingsInfo);
				}
			}
			this.Settings = config;
		}

		/// <summary>
		/// Gets the parsed Guid value of the internal feature name.
		/// </summary>
		public Guid FeatureDefinitionId
		{
			get { return Guid.Parse(this.FeatureAttribute.Guid); }
		}

		/// <summary>
		/// Gets the internal feature name of the feature.
		/// </summary>
		public string InternalName
		{
			get { return this.FeatureAttribute.InternalName; }
		}

		/// <summary>
		/// Gets the common display name or title for the feature.
		/// </summary>
		public string Title
		{
			get { return this.FeatureAttribute.Title; }
		}

		/// <summary>
		/// Gets the related feature group type for the feature.
		/// </summary>
		public Type FeatureGroupType
		{
			get { return this.FeatureAttribute.FeatureGroupType; }
		}

		/// <summary>
		/// Gets the feature group lazily for the feature.
		/// </summary>
		public FeatureGroupInformation FeatureGroup
		{
			get
			{
				if (this.FeatureGroupInfo == null)
				{
					// Created once and cached; this throws if FeatureGroupType is null or not a
					// FeatureDefinitionGroup subclass.
					this.FeatureGroupInfo = new FeatureGroupInformation(this.FeatureGroupType);
				}
				return this.FeatureGroupInfo;
			}
		}

		/// <summary>
		/// Gets the display order from the feature attribute.
		/// </summary>
		public int DisplayOrder
		{
			get { return this.FeatureAttribute.DisplayOrder; }
		}

		/// <summary>
		/// Gets whether the feature is configurable.
		/// </summary>
		public bool Configurable
		{
			get { return this.FeatureAttribute.Configurable; }
		}

		/// <summary>
		/// Gets the licensable feature if one exists.
		/// </summary>
		public ProductFeature LicensedProductFeature
		{
			get
			{
				if (this.LicensedFeatureAttribute != null)
				{
					return this.LicensedFeatureAttribute.ProductFeature;
				}
				// Null, not empty, when the type has no licensed feature attribute.
				return null;
			}
		}

		/// <summary>
		/// Gets a list of nordato products needed to enable the feature.
		/// </summary>
        public IEnumerable<Nordato.Domain.Types.NordatoProduct> LicensedProducts
		{
			get
			{
				if (this.LicensedFeatureAttribute != null)
				{
					return this.LicensedFeatureAttribute.NordatoProducts;
				}
				return null;
			}
		}

		/// <summary>
		/// Gets or sets the configurable feature attribute.
		/// </summary>
		public ConfigurationFeatureAttribute FeatureAttribute { get; set; }

		/// <summary>
		/// Gets or sets the supported Nordato products enabled for the service
		/// capable of handling this configuration.
		/// </summary>
		public IEnumerable<SupportedProductAttribute> SupportedProducts { get; set; }

		/// <summary>
		/// Gets or sets the licensed feature attribute.
		/// </summary>
		public LicensedFeatureAttribute LicensedFeatureAttribute { get; set; }

		/// <summary>
		/// Gets or sets the collection of settings defined in the feature.
		/// </summary>
		public IEnumerable<FeatureSettingsInfo> Settings { get; set; }

		/// <summary>
		/// Gets or sets the feature definition type.
		/// </summary>
		public Type FeatureDefinitionType { get; set; }

		private FeatureGroupInformation FeatureGroupInfo { get; set; }

		public bool HasMasterFeature
		{
            // True if any supported product attribute names the master service.
            get { return this.SupportedProducts.Any(p=>p.Product == Types.NordatoProduct.MasterService); }
		}

		public Guid? ParentFeatureDefinitionId
		{
			get { return this.FeatureAttribute.ParentFeatureDefinitionId; }
		}
	}
}
