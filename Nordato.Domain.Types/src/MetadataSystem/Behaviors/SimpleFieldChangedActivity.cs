/*
 * Workflow activity that watches one field during evaluation and raises FieldValuesChangedAlert
 * obligations when the field's values change. Execute resolves the property through the
 * IEvalContext extension and clears that field's earlier alerts. It then ranks the original and
 * current values against the property's known values to classify the change. Any change adds an
 * alert with direction 0 from the OnChange settings, and a downgrade or upgrade adds a second
 * alert with direction -1 or +1 from the matching settings. CacheMetadata gives every optional
 * argument a default before Execute reads them.
 */
using System;
using System.Activities;
using System.Activities.Tracking;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using Nordato.Domain.Types.MetadataSystem.Policy;
using Nordato.Domain.Types.MetadataSystem.Schemas;

namespace Nordato.Domain.Types.MetadataSystem.Behaviors
{
	public class SimpleFieldChangedActivity : CodeActivity
	{
		[Description("Identifies the field that will be affected")]
		[Category("Target")]
		[Browsable(true)]
		[RequiredArgument]
		public InArgument<string> AffectedFieldMetaPath { get; set; }

		[Browsable(true)]
		public InArgument<AllowLevel> OnChange { get; set; }

		[Browsable(true)]
		public InArgument<string> OnChangeMessage { get; set; }

		[Browsable(true)]
		public InArgument<AllowLevel> OnDowngrade { get; set; }

		[Browsable(true)]
		public InArgument<string> OnDowngradeMessage { get; set; }

		[Browsable(true)]
		public InArgument<AllowLevel> OnUpgrade { get; set; }

		[Browsable(true)]
		public InArgument<string> OnUpgradeMessage { get; set; }

		[Browsable(true)]
		public InArgument<bool> OnChangeEnableJustification { get; set; }

		[Browsable(true)]
		public InArgument<bool> OnUpgradeEnableJustification { get; set; }

		[Browsable(true)]
		public InArgument<bool> OnDowngradeEnableJustification { get; set; }

		/// <summary>
		/// Sets how strongly a change is reported. LogOnly creates no obligation, and the other
		/// members map to obligation severities in GetObligtionSeverityFromAllowLevel.
		/// </summary>
		[DataContract(Namespace = "http://metadata.example/ent/ws/1/d/metadata")]
		public enum AllowLevel
		{
			[EnumMember]
			Allow,
			[EnumMember]
			LogOnly,
			[EnumMember]
			Warn,
			[EnumMember]
			Prevent,

			// Other names callers use; not data contract members, so never serialized.
			Warning = Warn,
			/// <summary>
			/// NotAllow and DoNotAllow share Prevent's value, and Warning shares Warn's, so
			/// comparisons against Prevent or Warn also match these names.
			/// </summary>
			NotAllow = Prevent,
			DoNotAllow = Prevent
		}

		protected override void CacheMetadata(CodeActivityMetadata metadata)
		{
			// Unset arguments become literals through InArgument's implicit conversion: Allow for
			// levels, an empty string for messages and false for justification flags. Execute can
			// then read each one without a null check.
			if (this.OnChange == null)
			{
				this.OnChange = AllowLevel.Allow;
			}

			if (this.OnChangeMessage == null)
			{
				this.OnChangeMessage = string.Empty;
			}

			if (this.OnUpgrade == null)
			{
				this.OnUpgrade = AllowLevel.Allow;
			}

			if (this.OnUpgradeMessage == null)
			{
				this.OnUpgradeMessage = string.Empty;
			}

			if (this.OnDowngrade == null)
			{
				this.OnDowngrade = AllowLevel.Allow;
			}

			if (this.OnDowngradeMessage == null)
			{
				this.OnDowngradeMessage = string.Empty;
			}

			if (this.OnChangeEnableJustification == null)
			{
				this.OnChangeEnableJustification = false;
			}

			if (this.OnUpgradeEnableJustification == null)
			{
				this.OnUpgradeEnableJustification = false;
			}

			if (this.OnDowngradeEnableJustification == null)
			{
				this.OnDowngradeEnableJustification = false;
			}

			// Defaults are assigned before base.CacheMetadata so that the arguments it registers
			// are the filled-in ones.
			base.CacheMetadata(metadata);
			metadata.RequireExtension<IEvalContext>();
		}

		protected override void Execute(CodeActivityContext context)
		{
			IEvalContext evalContext = context.GetExtension<IEvalContext>();
			string metaPath = context.GetValue(this.AffectedFieldMetaPath);
			var prop = evalContext.GetProperty(metaPath, false);

			if (prop == null)
			{
				// A missing property is reported as a tracking record, and no alert is raised.
				context.Track(new PropertyNotFoundTrackingRecord(metaPath));
				return;
			}

			// While the property has an unresolved conflict, its existing alerts are left in
			// place.
			if (prop.IsConflictUnresolved)
			{
				return;
			}

			//Clean up any old obligations
			evalContext.RemoveObligations(n => (n is FieldValuesChangedAlert) && prop.Path.EqualsString(((FieldValuesChangedAlert)n).TargetField));

			// Old alerts were already removed above, so a disabled field, or one without original
			// values, ends with no alert for this path.
			if (prop.OriginalValues == null || !prop.IsEnabled)
			{
				return;
			}

			object[] currentValues, originalValues;
			// On return currentValues may still be null. That happens only when the result is
			// NoChange, and then neither array is used.
			ValueChangeType valueChangeType = DetermineValueChangeType(metaPath, prop, out currentValues, out originalValues);

			if (valueChangeType != ValueChangeType.NoChange)
			{
				AllowLevel allowLevel = context.GetValue(this.OnChange);
				string message = context.GetValue(this.OnChangeMessage);
				bool requiresJustification = context.GetValue(this.OnChangeEnableJustification);
				AddObligationToContext(evalContext, metaPath, 0, allowLevel, requiresJustification, originalValues, currentValues, message);
			}

			//Determines the type of value changes happening. 
			if (valueChangeType == ValueChangeType.Downgrade)
			{
				AllowLevel allowLevel = context.GetValue(this.OnDowngrade);
				string message = context.GetValue(this.OnDowngradeMessage);
				bool requiresJustification = context.GetValue(this.OnDowngradeEnableJustification);
				AddObligationToContext(evalContext, metaPath, -1, allowLevel, requiresJustification, originalValues, currentValues, message);
			}
			else if (valueChangeType == ValueChangeType.Upgrade)
			{
				AllowLevel allowLevel = context.GetValue(this.OnUpgrade);
				string message = context.GetValue(this.OnUpgradeMessage);
				bool requiresJustification = context.GetValue(this.OnUpgradeEnableJustification);
				AddObligationToContext(evalContext, metaPath, 1, allowLevel, requiresJustification, originalValues, currentValues, message);
			}
		}

		private void AddObligationToContext(IEvalContext evalContext, string fieldPath, int gradeDirection, AllowLevel allowLevel, bool requiresJustification, object[] originalValues, object[] currentValues, string message)
		{
			// LogOnly suppresses the obligation entirely, so the Info fallback of the severity
			// mapping is not reached from here.
			if (allowLevel == AllowLevel.LogOnly)
			{
				return;
			}

			evalContext.AddObligation(new FieldValuesChangedAlert
			{
				TargetField = fieldPath,
				Message = message,
				GradeChangeDirection = gradeDirection,
				RequiresJustification = requiresJustification,
				Severity = GetObligtionSeverityFromAllowLevel(allowLevel),
				CurrentValues = currentValues,
				OriginalValues = originalValues
			});
		}

		/// <summary>
		/// Wraps each original and current value with rank 0 and copies the originals out. It
		/// returns NoChange early for an empty path, or when a single-valued field needs no
		/// difference check. Otherwise each value takes the rank of a matching known value, and
		/// FieldHelper.DetectValueChangeType classifies the two ranked lists.
		/// </summary>
		private ValueChangeType DetermineValueChangeType(string path, IEvalProperty prop, out object[] currentValues, out object[] originalValues)
		{
			ValueChangeType result = ValueChangeType.NoChange;
			currentValues = null;
			originalValues = null;

			if (!string.IsNullOrEmpty(path))
			{
				System.Collections.Generic.IList<RankedValue> currentValueRanks = new System.Collections.Generic.List<RankedValue>();
				System.Collections.Generic.IList<RankedValue> originalValueRanks = new System.Collections.Generic.List<RankedValue>();

				foreach (object value in prop.OriginalValues)
				{
					originalValueRanks.Add(new RankedValue { Value = value, Rank = 0 });
				}
				originalValues = originalValueRanks.Select(ov => ov.Value).ToArray();

				foreach (object value in prop.CurrentValues)
				{
					currentValueRanks.Add(new RankedValue { Value = value, Rank = 0 });
				}

				// Return NoChange if related field has single value at both original and current values and
				// if one of the current and original values are blank, then suppress the NoChange result
				// because the alert needs to be created on field value load/change of form
				// i.e. This handles the condition where the related field initially had value from out of range at load time
				// but it has no value after the fields are populated.
				if (originalValueRanks.Count == 1 && currentValueRanks.Count <= 1)
				{
					// A missing current value counts as null, so one original value against a
					// blank field still goes to ShouldCheckForDifferences. For example, original
					// [5] and current [] compares 5 with null.
					object currentValue = currentValueRanks.Count == 0 ? null : currentValueRanks[0].Value;
					if (!prop.ShouldCheckForDifferences(currentValue, originalValueRanks[0].Value))
						return ValueChangeType.NoChange;
				}

				// Current values are copied only after the single-value check, which is why the
				// early NoChange leaves them null.
				currentValues = currentValueRanks.Select(cv => cv.Value).ToArray();

				var knownValues = prop.KnownValues;
				if (knownValues != null)
				{
					// The foreach casts each known value to SchemaValue. Values that match no
					// known value keep rank 0, and when several known values match, the last one's
					// rank wins. For example, known A at rank 1 and B at rank 2 give original [B]
					// rank 2 and current [A] rank 1.
					foreach (SchemaValue knownValue in knownValues)
					{
						if (knownValue != null)
						{
							foreach (RankedValue currentValueRank in currentValueRanks)
							{
								if (FieldHelper.AreSameValues(knownValue.Value, currentValueRank.Value))
								{
									currentValueRank.Rank = knownValue.Rank;
								}
							}

							foreach (RankedValue originalValueRank in originalValueRanks)
							{
								if (FieldHelper.AreSameValues(knownValue.Value, originalValueRank.Value))
								{
									originalValueRank.Rank = knownValue.Rank;
								}
							}
						}
					}
				}

				result = FieldHelper.DetectValueChangeType(originalValueRanks, currentValueRanks);
			}

			return result;
		}

		/// <summary>
		/// Maps Prevent, Warn and Allow to the severities of the same names. Any other level, which
		/// is LogOnly, falls back to Info.
		/// </summary>
		private ObligationSeverity GetObligtionSeverityFromAllowLevel(AllowLevel allowLevel)
		{
			ObligationSeverity result = ObligationSeverity.Info;

			if (allowLevel == AllowLevel.Prevent)
			{
				result = ObligationSeverity.Prevent;
			}
			else if (allowLevel == AllowLevel.Warn)
			{
				result = ObligationSeverity.Warn;
			}
			else if (allowLevel == AllowLevel.Allow)
			{
				result = ObligationSeverity.Allow;
			}

			return result;
		}
	}
}
