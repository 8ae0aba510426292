/*
 * Describes the required Severity parameter for a policy violation. It is shown as radio buttons,
 * limited to the values of AlertSeverityNoPreventPredefinedValueSet, and preselects "Warn". Every
 * getter returns a constant or a newly built value list, so instances hold no state.
 */
namespace Nordato.Domain.Common.Template.Parameters
{
	using System;
	using System.Collections.Generic;
	using Nordato.Domain.Common.Template.PredefinedValueSets;
	using Nordato.Domain.Types;
	using Nordato.Domain.Types.Api;

	public class AlertSeverityNoPreventParameterSpecification : ParameterSpecification
	{
		public override Guid Id
		{
			get { return Guid.Parse("6ae8e449-668e-44f9-b9e1-75b16935b34c"); }
		}

		public override string Name
		{
			// AlertSeverityOnlyWarnParameterSpecification uses this same Name. Only Id and
			// DisplayName tell the two apart.
			get { return "Severity"; }
		}

		public override string DisplayName
		{
			get { return "Severity"; }
		}

		public override string DefaultValue
		{
			get { return "Warn"; }
		}

		public override string Description
		{
			get { return "Severity of violation. Log only or warn the user"; }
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
			get { return new AlertSeverityNoPreventPredefinedValueSet().PredefinedValues; }
		}
	}
}
