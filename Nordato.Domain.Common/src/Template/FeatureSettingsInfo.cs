using System;
using System.Collections.Generic;
using Nordato.Domain.Types.Api.ProductFeatures;

namespace Nordato.Domain.Common.Template
{
	/// <summary>
	/// Container class for a single feature setting description in a feature.
	/// </summary>
	public class FeatureSettingsInfo
	{
		/// <summary>
		/// All three arguments are required; the accessors below rely on both attributes being
		/// non-null.
		/// </summary>
		public FeatureSettingsInfo(FeatureInformation parent, 
			ConfigurationFeatureSettingAttribute settings, 
			ConfigurationFeatureSettingDefaultsAttribute defaults)
		{
			if (parent == null)
			{
				throw new ArgumentNullException("parent");
			}

			if (settings == null)
			{
				throw new ArgumentNullException("settings");
			}

			if (defaults == null)
			{
				throw new ArgumentNullException("defaults");
			}
			this.ParentFeature = parent;
			this.FeatureSettingAttribute = settings;
			this.FeatureSettingDefault = defaults;
		}

		/// <summary>
		/// Gets the default value of the setting.
		/// </summary>
		public string DefaultValue
		{
			get { return this.FeatureSettingDefault.DefaultValue; }
		}

		/// <summary>
		/// Gets the description of the setting.
		/// </summary>
		public string Description
		{
			get { return this.FeatureSettingDefault.Description; }
		}

		/// <summary>
		/// Gets the display order of the setting.
		/// </summary>
		public int DisplayOrder
		{
			get { return this.FeatureSettingAttribute.DisplayOrder; }
		}
		
		/// <summary>
		/// Gets a list of edit tags applied to the setting.
		/// </summary>
		public IEnumerable<string> EditTags
		{
			get { return this.FeatureSettingDefault.EditTags; }
		}

		/// <summary>
		/// Gets if the edit tags are mandatory.
		/// </summary>
		public bool EditTagsAreMandatory
		{
			get { return this.FeatureSettingDefault.EditTagsAreMandatory; }
		}

		/// <summary>
		/// Gets whether the edits tags include TMI external fields.
		/// </summary>
		public bool EditTagsIncludeTmiFields
		{
			get { return this.FeatureSettingDefault.EditTagsIncludeTmiFields; }
		}

		/// <summary>
		/// Gets the enum type of the setting if it is
		/// a management type setting.
		/// </summary>
		public Type EnumType
		{
			get { return this.FeatureSettingAttribute.EnumType; }
		}

		/// <summary>
		/// Gets the feature definition Id if the feature
		/// setting is a feature list type setting.
		/// </summary>
		public Guid? FeatureListFeatureDefinitionId
		{
			get { return this.FeatureSettingAttribute.FeatureListFeatureGuid; }
		}

		/// <summary>
		/// Gets or sets the feature setting attribute.
		/// </summary>
		public ConfigurationFeatureSettingAttribute FeatureSettingAttribute { get; set; }

		/// <summary>
		/// Gets or sets the feature setting default attribute.
		/// </summary>
		public ConfigurationFeatureSettingDefaultsAttribute FeatureSettingDefault { get; set; }

		/// <summary>
		/// Gets the internal feature setting Guid.
		/// </summary>
		public Guid FeatureSettingDefinitionId
		{
			// This is parsed on every read and throws if the attribute's Guid is malformed.
			get { return Guid.Parse(this.FeatureSettingAttribute.Guid); }
		}

		/// <summary>
		/// Gets whether there are edit tags in the setting.
		/// </summary>
		public bool HasEditTags
		{
			get { return this.FeatureSettingDefault.HasEditTags; }
		}

		/// <summary>
		/// Gets the feature setting internal name.
		/// </summary>
		public string InternalName
		{
			get { return this.FeatureSettingAttribute.InternalName; }
		}

		/// <summary>
		/// Gets whether the setting is non-editable.
		/// </summary>
		public bool IsReadOnly
		{
			get { return this.FeatureSettingDefault.IsReadOnly; }
		}

		/// <summary>
		/// Gets the parent information container itself.
		/// </summary>
		public FeatureInformation ParentFeature { get; set; }

		/// <summary>
		/// Gets the common value setting type of the setting.
		/// </summary>
		public ConfigurationSettingType SettingType
		{
			get { return this.FeatureSettingAttribute.ConfigurationSettingType; }
		}

		/// <summary>
		/// Gets how the setting is to be displayed to the end user.
		/// </summary>
		public string Title
		{
			get { return this.FeatureSettingDefault.Title; }
		}
	}
}
