/*
 * Describes an optional free-text parameter for extra properties sent with an action. It is shown
 * as a text area, has an empty default and has no predefined choices, while other values are
 * allowed. Every getter returns a constant or a newly built list, so an instance holds no state
 * and reads the same every time.
 */
namespace Nordato.Domain.Common.Template.Parameters
{
	using System;
	using System.Collections.Generic;
	using Nordato.Domain.Types;
	using Nordato.Domain.Types.Api;

	public class AdditionalNotificationPropertiesParameterSpecification : ParameterSpecification
	{
		public override Guid Id
		{
			get { return Guid.Parse("c49031dd-1656-471e-9914-4f9980a05494"); }
		}

		public override string Name
		{
			get { return "AdditionalProperties"; }
		}

		public override string DisplayName
		{
			get { return "Additional Properties"; }
		}

		public override string DefaultValue
		{
			get { return string.Empty; }
		}

		public override string Description
		{
			get { return "Specify any additional properties to send with the action."; }
		}

		public override bool IsRequired
		{
			get { return false; }
		}

		public override UiDisplayMode DisplayMode
		{
			get { return UiDisplayMode.TextArea; }
		}

		public override ParameterValueRestriction ValueMode
		{
			get { return ParameterValueRestriction.AllowOtherValues; }
		}

		public override IList<PredefinedValueSpecification> PredefinedValues
		{
			// A new empty list is built on each read, so a caller that adds to it changes nothing
			// for later reads.
			get { return new List<PredefinedValueSpecification>(); }
		}
	}
}
