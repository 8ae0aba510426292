/*
 * Supplies the predefined value "Error" under a fixed Id, and each read of Id parses the same GUID
 * text again.
 */
namespace Nordato.Domain.Common.Template.PredefinedValueSets.PredefinedValues
{
	using System;

	public class FlagSeverityErrorPredefinedValueSpecification : PredefinedValueSpecification
	{
		public override Guid Id
		{
			get { return Guid.Parse("BF8BD731-EFF8-4CA5-B192-291B82AFF628"); }
		}

		public override string PredefinedValue
		{
			get { return "Error"; }
		}
	}
}
