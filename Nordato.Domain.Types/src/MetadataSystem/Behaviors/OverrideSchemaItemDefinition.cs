/*
 * Workflow action that changes the enabled, visible, required, read-only and unknown-values
 * settings of one field looked up through the IEvalContext extension. Each setting can come from a
 * nullable bool argument or from an OverrideBool property. CacheMetadata folds each enum into its
 * argument, and Execute applies only the settings whose value is not null, leaving the others
 * untouched.
 */
using System.Activities;
using System.ComponentModel;
using Nordato.Domain.Types.Extensions;

namespace Nordato.Domain.Types.MetadataSystem.Behaviors
{
	public class OverrideSchemaItemDefinition : CodeActivity
	{
		[Description("")]
		[Category("Target")]
		[Browsable(true)]
		[RequiredArgument]
		public InArgument<string> TargetFieldPath { get; set; }

		[Description("")]
		[Category("Target")]
		[Browsable(true)]
		public InArgument<bool?> SetIsVisible { get; set; }

		[Description("")]
		[Category("Target")]
		[Browsable(true)]
		public OverrideBool IsVisible { get; set; }

		[Description("")]
		[Category("Target")]
		[Browsable(true)]
		public InArgument<bool?> SetIsEnabled { get; set; }

		[Description("")]
		[Category("Target")]
		[Browsable(true)]
		public OverrideBool IsEnabled { get; set; }

		[Description("")]
		[Category("Target")]
		[Browsable(true)]
		public InArgument<bool?> SetIsRequired { get; set; }

		[Description("")]
		[Category("Target")]
		[Browsable(true)]
		public OverrideBool IsRequired { get; set; }

		[Description("")]
		[Category("Target")]
		[Browsable(true)]
		public InArgument<bool?> SetIsReadOnly { get; set; }

		[Description("")]
		[Category("Target")]
		[Browsable(true)]
		public OverrideBool IsReadOnly { get; set; }

		[Description("")]
		[Category("Target")]
		[Browsable(true)]
		public InArgument<bool?> AllowUnknownValues { get; set; }

		[Description("")]
		[Category("Target")]
		[Browsable(true)]
		public OverrideBool AllowUnknownVals { get; set; }

		protected override void CacheMetadata(CodeActivityMetadata metadata)
		{
			//overrides wont override null values in case visual editor is used, as a convenience method translate enum setting to true/false
			SetIsEnabled = GetBoolArgument(SetIsEnabled, IsEnabled);
			SetIsVisible = GetBoolArgument(SetIsVisible, IsVisible);
			SetIsReadOnly = GetBoolArgument(SetIsReadOnly, IsReadOnly);
			SetIsRequired = GetBoolArgument(SetIsRequired, IsRequired);
			AllowUnknownValues = GetBoolArgument(AllowUnknownValues, AllowUnknownVals);

			// The Set arguments are filled in before base.CacheMetadata, which registers the
			// argument properties as they stand when it runs.
			base.CacheMetadata(metadata);
			metadata.RequireExtension<IEvalContext>();
		}

		protected override void Execute(CodeActivityContext context)
		{
			var evalContext = context.GetExtension<IEvalContext>();
			string targetFieldPath = context.GetValue(TargetFieldPath);
			bool? setIsEnabled = context.GetValue(SetIsEnabled);
			bool? setIsVisible = context.GetValue(SetIsVisible);
			bool? setIsRequired = context.GetValue(SetIsRequired);
			bool? setIsReadOnly = context.GetValue(SetIsReadOnly);
			bool? allowUnknownValues = context.GetValue(AllowUnknownValues);

			var targetField = evalContext.GetProperty(targetFieldPath, true);

			if (targetField != null)
			{
				if (setIsEnabled.HasValue)
				{
					targetField.IsEnabled = setIsEnabled.Value;

					// Disabling the field also disables each of its known values. Enabling it does
					// not re-enable them.
					if (!setIsEnabled.Value)
					{
						targetField.KnownValues.ForEach(targetField.DisableValue);
					}
				}

				if (setIsVisible.HasValue)
				{
					targetField.IsVisible = setIsVisible.Value;
				}

				if (setIsRequired.HasValue)
				{
					targetField.IsRequired = setIsRequired.Value;
				}

				if (setIsReadOnly.HasValue)
				{
					targetField.IsReadOnly = setIsReadOnly.Value;
				}

				if (allowUnknownValues.HasValue)
				{
					targetField.AllowUnknownValues = allowUnknownValues.Value;
				}
			}
		}

		/// <summary>
		/// An argument that is already set always wins, even one that evaluates to null. Otherwise
		/// True or False becomes a constant argument, and any other setting gives null; for
		/// example, (null, OverrideBool.True) returns an argument that evaluates to true.
		/// BehaviorReader reads these constants before the enum.
		/// </summary>
		internal static InArgument<bool?> GetBoolArgument(InArgument<bool?> original, OverrideBool newSetting)
		{
			if (original != null)
			{
				return original;
			}

			if (newSetting == OverrideBool.False)
			{
				return false;
			}

			if (newSetting == OverrideBool.True)
			{
				return true;
			}

			return null;
		}
	}
}
