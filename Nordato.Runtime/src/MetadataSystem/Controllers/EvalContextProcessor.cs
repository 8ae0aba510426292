using System;
using System.Activities;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Nordato.Domain.Types.Extensions;
using Nordato.Domain.Types.MetadataSystem;
using Nordato.Domain.Types.MetadataSystem.Behaviors;
using Nordato.Domain.Types.MetadataSystem.Schemas;

namespace Nordato.Runtime.MetadataSystem.Controllers
{
	/// <summary>
	/// Runs every schema node, with or without behavior activities, through the enable, cleanup,
	/// default and validate steps.
	/// </summary>
	public class EvalContextProcessor : IPropertyEvaluationEngine
	{
		private readonly SchemaView schemaView;
		private readonly List<Tuple<MetaPath, Activity, Activity>> pathsWithBehavior = new List<Tuple<MetaPath, Activity, Activity>>();

		public EvalContextProcessor(SchemaView view)
		{
			this.schemaView = view;
			this.Initialize();
		}

		public void Evaluate(IEvalContext evalContext)
		{
			foreach (var item in this.pathsWithBehavior)
			{
				var onChange = item.Item2;
				var onOtherChange = item.Item3;

				var prop = evalContext.GetProperty(item.Item1, true);

				// is this the first time we've enabled after being disable?
				var isInitialEnable = !prop.IsEnabled;
				if (onOtherChange != null)
				{
					ActivityInvoker.For(onOtherChange).SetExtension(evalContext).Process();
				}

				if (prop.IsEnabled)
				{
					var isDirty = false;
					var currentValues = new List<object>(prop.CurrentValues);
					// A property re-enabled with no values gets back the values it had when last
					// enabled, marked as from the user.
					if (isInitialEnable && prop.CurrentValues.Count == 0 && prop.LastEnabledValues != null && prop.LastEnabledValues.Count > 0)
					{
						//setting current values to last enabled values so the validations can pass
						prop.LastEnabledValues.ForEach(currentValues.Add);
						prop.ValuesAreFromUser = true;
						isDirty = true;
					}
					//remove value from current values including null or empty values if they are already disabled
					foreach (var value in currentValues.ToArray())
					{
						var knownValue = prop.GetKnownValue(value);
						// Unknown values are kept only if the property allows them; known values
						// only while enabled.
						if (knownValue == null && !prop.AllowsValue(value) || knownValue != null && !prop.IsValueEnabled(knownValue))
						{
							//remove the disabed value from current values.
							isDirty = true;
							currentValues.Remove(value);
						}
					}

					//don't change current values if the property is conflicted and the conflict is not resolved
					if ((!prop.IsConflicted || prop.IsConflictResolved)
						// if apply defaults, and the current values are empty, and the known value defaults are defined
						&& evalContext.ApplyDefaults && currentValues.Count == 0 && !prop.IsRequired && prop.KnownValues.Count > 0)
					{
						// if it is single selection or it just got enabled. we included item 2 because eval context
						// for load time doesn't have historical aggregate. we can't detect the prop was just enabled.
						if (prop.MaximumSelections <= 1 || evalContext.IsLoadWithDefaults || (isInitialEnable && prop.IsEnabled))
						{
							// Enabled defaults are capped at MaximumSelections, e.g. three enabled
							// defaults with a maximum of 1 add only the first.
							var values = prop.KnownValues.Where(n => prop.IsValueEnabled(n) && prop.DefaultValueIds.Contains(n.Id)).Take(prop.MaximumSelections).ToArray();
							if (values.Length > 0)
							{
								values.ForEach(n => currentValues.Add(n.Value));
								prop.ValuesAreFromUser = false;
								isDirty = true;
							}
							else if (prop.MaximumSelections <= 1)
							{
								var knownValue = prop.KnownValues.FirstOrDefault(prop.IsValueEnabled);
								if (knownValue != null)
								{
									currentValues.Add(knownValue.Value);
									prop.ValuesAreFromUser = false;
									isDirty = true;
								}
							}
						}
					}

					// CurrentValues is assigned only when something changed, so unchanged
					// properties keep their collection.
					if (isDirty)
					{
						prop.CurrentValues = new ReadOnlyCollection<object>(currentValues);
					}

					// If the property is conflicted and the user selects values, the property is considered resolved.
					if (prop.IsConflicted && prop.ValuesAreFromUser && prop.CurrentValues.Count > 0)
					{
						prop.IsConflictResolved = true;
					}
				}

				// Invoke onChange after onOtherChange and after we've made changes to the actual property values.
				if (onChange != null)
				{
					ActivityInvoker.For(onChange).SetExtension(evalContext).Process();
				}

				// Set before Validate so HasErrors and HasWarnings return real answers from here
				// on.
				evalContext.HasProcessed = true;
				evalContext.Validate(item.Item1, evalContext.CollectedObligations);
			}
		}

		private void Initialize()
		{
			// Nodes are visited in recursive schema order, which fixes the order behaviors run in.
			foreach (var item in this.schemaView.SchemaViewNodes.Recurse(n => n.Nodes))
			{
				var behaviorSetting = item.SchemaItem.BehaviorSettings;
				if (behaviorSetting != null && (behaviorSetting.OnChange != null || behaviorSetting.OnOtherChange != null))
				{
					var newitem = new Tuple<MetaPath, Activity, Activity>(item.SchemaItem.FullPath, behaviorSetting.OnChange, behaviorSetting.OnOtherChange);
					this.pathsWithBehavior.Add(newitem);
				}
				else
				{
					this.pathsWithBehavior.Add(new Tuple<MetaPath, Activity, Activity>(item.SchemaItem.FullPath, null, null));
				}
			}
		}
	}
}
