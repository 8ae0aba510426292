/*
 * Workflow activity that turns allowed values of one evaluated property on or off through the
 * IEvalContext extension. The target field path selects the property. A null target value
 * re-enables every known value, while a non-null one is looked up and toggled by the optional
 * visibility and enabled flags. A path or value that matches nothing is ignored.
 */
using System.Activities;
using System.ComponentModel;

namespace Nordato.Domain.Types.MetadataSystem.Behaviors
{
	public class OverrideSchemaValueDefinition<T> : CodeActivity
	{
		[Description("")]
		[Category("Target")]
		[Browsable(true)]
		[RequiredArgument]
		public InArgument<string> TargetFieldPath { get; set; }

		[Description("")]
		[Category("Target")]
		[Browsable(true)]
		[RequiredArgument]
		public InArgument<T> TargetFieldValue { get; set; }

		[Description("")]
		[Category("Target")]
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public InArgument<bool?> SetIsEnabled { get; set; }

		[Description("")]
		[Category("Target")]
		[Browsable(true)]
		public OverrideBool IsEnabled { get; set; }

		[Description("")]
		[Category("Target")]
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public InArgument<bool?> SetIsVisible { get; set; }

		[Description("")]
		[Category("Target")]
		[Browsable(true)]
		public OverrideBool IsVisible { get; set; }

		protected override void CacheMetadata(CodeActivityMetadata metadata)
		{
			// Each nullable flag argument is rebuilt from itself and the matching OverrideBool
			// property. This happens before base.CacheMetadata, which registers the activity's
			// public arguments, so the rebuilt arguments are the ones registered.
			this.SetIsEnabled = OverrideSchemaItemDefinition.GetBoolArgument(this.SetIsEnabled, this.IsEnabled);
			this.SetIsVisible = OverrideSchemaItemDefinition.GetBoolArgument(this.SetIsVisible, this.IsVisible);

			base.CacheMetadata(metadata);
			// Workflow validation fails unless an IEvalContext extension is available at run time.
			metadata.RequireExtension<IEvalContext>();
		}

		protected override void Execute(CodeActivityContext context)
		{
			IEvalContext evalContext = context.GetExtension<IEvalContext>();
			string targetFieldPath = context.GetValue(this.TargetFieldPath);
			T targetFieldValue = context.GetValue(this.TargetFieldValue);
			bool? setIsEnabled = context.GetValue(this.SetIsEnabled);
			bool? setIsVisible = context.GetValue(this.SetIsVisible);

			IEvalProperty anEvalProperty = evalContext.GetProperty(targetFieldPath, true);

			if (anEvalProperty != null)
			{
				// A null value ignores both flags and enables all of the property's known values.
				if (targetFieldValue == null)
				{
					foreach (var knownValue in anEvalProperty.KnownValues)
					{
						anEvalProperty.EnableValue(knownValue);
					}

				}
				else
				{
					IKnownValue knownValue = anEvalProperty.GetKnownValue(targetFieldValue);

					if (knownValue != null)
					{
						// Both flags map to the same EnableValue and DisableValue calls, so when
						// both are set the enabled flag's call runs last. For example, visible
						// true with enabled false ends with DisableValue.
						if (setIsVisible.HasValue)
						{
							if (setIsVisible.Value) anEvalProperty.EnableValue(knownValue);
							else anEvalProperty.DisableValue(knownValue);
						}

						if (setIsEnabled.HasValue)
						{
							if (setIsEnabled.Value) anEvalProperty.EnableValue(knownValue);
							else anEvalProperty.DisableValue(knownValue);
						}
					}
				}
			}
		}
	}
}
