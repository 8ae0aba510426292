/*
 * Describes a required radio-button parameter that decides whether the detailed description starts
 * expanded. Its values are restricted to those of AlertDescriptionPredefinedValueSet. Name and
 * DisplayName are the same text, spaces included, so the parameter's name carries spaces.
 */
namespace Nordato.Domain.Common.Template.Parameters
{
	using System;
	using System.Collections.Generic;
	using Nordato.Domain.Common.Template.Shared.PredefinedValueSets;
	using Nordato.Domain.Types;
	using Nordato.Domain.Types.Api;

	public class AlertExpandDescriptionParameterSpecification : ParameterSpecification
	{
		public override Guid Id
		{
			get { return Guid.Parse("{6A17B3D7-D8A5-47C5-BC97-0467887D6F08}"); }
		}


		public override string Name
		{
			get { return "Expand Detailed Description"; }
		}


		public override string DisplayName
		{
			get { return "Expand Detailed Description"; }
		}


		public override string DefaultValue
		{
			// "No" is the same text as NoPredefinedValueSpecification's value. Because ValueMode
			// restricts input to the set, a changed default has to be one of the set's values to
			// be selectable.
			get { return "No"; }
		}


		public override string Description
		{
			get { return "Expand detailed description by default"; }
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
			// A new value-set instance is built on every read of this property.
			get { return new AlertDescriptionPredefinedValueSet().PredefinedValues; }
		}
	}
}
