/*
 * Workflow action that turns the option chosen in a date choice field into a concrete date stored
 * in the field's runtime data. It matches the field's first current value against the mappings and
 * sets Date.Value and Date.UserCanChange. Fixed offsets count from today, while UserInput lets the
 * user change the date.
 */
using System;
using System.Activities;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Nordato.Common;

namespace Nordato.Domain.Types.MetadataSystem.Behaviors
{
	public class ProcessDateChoice : CodeActivity
	{
		public ProcessDateChoice()
		{
			DateChoices = new DateChoiceMappings();
		}

		[RequiredArgument]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(DateChoiceMappingsConverter))]
		public DateChoiceMappings DateChoices { get; set; }

		//Specify what field value to monitior for updates to date choices
		[RequiredArgument]
		public InArgument<string> TargetFieldPath { get; set; }

		public InArgument<string> EvaluatedFieldPath { get; set; }

		protected override void CacheMetadata(CodeActivityMetadata metadata)
		{
			metadata.RequireExtension<IEvalContext>();

			base.CacheMetadata(metadata);
		}

		protected override void Execute(CodeActivityContext context)
		{
			var evalContext = context.GetExtension<IEvalContext>();
			var fieldPath = context.GetValue(TargetFieldPath);

			// EvaluatedFieldPath replaces TargetFieldPath only when it is bound to an expression.
			if (EvaluatedFieldPath != null
				&& EvaluatedFieldPath.Expression != null)
			{
				fieldPath = context.GetValue(EvaluatedFieldPath);
			}

			var targetField = evalContext.GetProperty(fieldPath, false);
			if (targetField == null)
			{
				return;
			}
			// Do not process date choices until conflict resolution completes.
			if (targetField.IsConflictUnresolved)
			{
				return;
			}
			var currentValues = targetField.CurrentValues;
			if (currentValues.Count > 0)
			{
				var value = currentValues.FirstOrDefault();
				// Concatenation turns a null value into an empty string and anything else into its
				// ToString text.
				var matchValue = string.Empty + value;
				var baseDate = DateTimeSystem.CurrentDateTime.Date;
				var preserveDate = false;
				// A value such as In a week,<date> splits into the match In a week and a date
				// part. If that date parses, it becomes the base date and is kept instead of being
				// recalculated.
				if (matchValue.Contains(","))
				{
					var values = matchValue.Split(new[] { ',' });
					matchValue = values[0];
					DateTime date;
					if (values.Length > 1 && DateTime.TryParse(values[1], out date))
					{
						baseDate = date;
						preserveDate = true;
					}
				}

				// never preserve a date if the eval context says we're re-running all date offsets in this rule engine run
				if (evalContext.RecalculateDateOffsets)
				{
					preserveDate = false;
				}

				foreach (var dateChoice in DateChoices.Mappings)
				{
					// Ordinal, case-sensitive comparison; only the first matching mapping acts,
					// and nothing happens if none matches.
					if (string.Equals(dateChoice.WhenMatch, matchValue))
					{
						if (dateChoice.OffsetType == OffsetType.UserInput)
						{
							if (!preserveDate)
							{
								targetField.CurrentValues = new ReadOnlyCollection<object>(new List<object> { dateChoice.WhenMatch });
							}

							// When recalculation is forced, the value is reset, but a parsed date
							// is still stored as Date.Value.
							targetField.SetRuntimeData("Date.Value", baseDate);
							targetField.SetRuntimeData("Date.UserCanChange", true);
							return;
						}

						if (!preserveDate)
						{
							// For example, mapping (In a week, Days, 7) gives today plus seven
							// days; any offset type other than Days or Years keeps today's date.
							baseDate = DateTimeSystem.CurrentDateTime.Date;
							switch (dateChoice.OffsetType)
							{
								case OffsetType.Days:
									baseDate = baseDate.AddDays(dateChoice.OffsetAmount);
									break;
								case OffsetType.Years:
									baseDate = baseDate.AddYears(dateChoice.OffsetAmount);
									break;
							}

							targetField.CurrentValues = new ReadOnlyCollection<object>(new List<object> { dateChoice.WhenMatch });
						}
						targetField.SetRuntimeData("Date.Value", baseDate);
						targetField.SetRuntimeData("Date.UserCanChange", false);
						return;
					}
				}
			}
		}
	}
}
