/*
 * Describes the required parameter that chooses what happens when setting a classification fails.
 * It is labelled "Action on Failed", shown as radio buttons, limited to
 * AlertSeverityOnlyWarnPredefinedValueSet and defaults to "Warn".
 */
namespace Nordato.Domain.Common.Template.Parameters
{
	using System;
	using System.Collections.Generic;
	using Nordato.Domain.Common.Template.PredefinedValueSets;
	using Nordato.Domain.Types;
	using Nordato.Domain.Types.Api;

	public class AlertSeverityOnlyWarnParameterSpecification : ParameterSpecification
	{
		public override Guid Id
		{
			get { return Guid.Parse("F7BF5A8E-5DE6-4660-9BFC-79CEF470ACF3"); }
		}

		public override string Name
		{
			// Name stays "Severity" even though the label differs.
			// AlertSeverityNoPreventParameterSpecification uses the same Name, so the Id is what
			// separates the two.
			get { return "Severity"; }
		}

		public override string DisplayName
		{
			get { return "Action on Failed"; }
		}

		public override string DefaultValue
		{
			get { return "Warn"; }
		}

		public override string Description
		{
			get { return "Warn the user when the set classification action fails"; }
		}

		public override bool IsRequired
		{
			get { return true; }
		}

		public override UiDisplayMode DisplayMode
		{
			get { return UiDisplayMode.RadioButton; }
		}

		public override ParameterValueRestriction ValueMode
		{
			get { return ParameterValueRestriction.RestrictedToExistingValues; }
		}

		public override IList<PredefinedValueSpecification> PredefinedValues
		{
			get { return new AlertSeverityOnlyWarnPredefinedValueSet().PredefinedValues; }
		}
	}
}
