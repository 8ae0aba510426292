/*
 * Supplies the predefined value "Information" under a fixed Id, and each read of Id parses the
 * same GUID text again.
 */
namespace Nordato.Domain.Common.Template.PredefinedValueSets.PredefinedValues
{
	using System;

	public class FlagSeverityInformationPredefinedValueSpecification : PredefinedValueSpecification
	{
		public override Guid Id
		{
			get { return Guid.Parse("F348463B-A929-4183-8F55-D94A8F6F824B"); }
		}

		public override string PredefinedValue
		{
			get { return "Information"; }
		}
	}
}
