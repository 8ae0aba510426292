/*
 * Supplies the predefined value "Warning" under a fixed Id, and each read of Id parses the same
 * GUID text again.
 */
namespace Nordato.Domain.Common.Template.PredefinedValueSets.PredefinedValues
{
	using System;

	public class FlagSeverityWarningPredefinedValueSpecification : PredefinedValueSpecification
	{
		public override Guid Id
		{
			get { return Guid.Parse("59086DE4-2FB0-48B4-BD23-703D979FFC28"); }
		}

		public override string PredefinedValue
		{
			get { return "Warning"; }
		}
	}
}
