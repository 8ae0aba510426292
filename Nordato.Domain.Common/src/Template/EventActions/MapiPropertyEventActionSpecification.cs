/*
 * Named message property action with a fixed id whose four parameters cover property name, type,
 * value properties and a user-property setting; no product features are listed.
 */
using System;
using System.Collections.Generic;

using Nordato.Domain.Common.Template.Parameters;

namespace Nordato.Domain.Common.Template.EventActions
{
	public class MapiPropertyEventActionSpecification : EventActionSpecification
	{
		public override Guid Id => Guid.Parse("355519d3-e1f2-48b5-8928-bf827dda2786");
		public override string Name => "MapiProperty";
		public override string DisplayName => "MAPI Property";
		public override string Description => "Adds a Named MAPI Property to the message";

		/// <summary>
		/// Each read builds new parameter instances.
		/// </summary>
		public override IList<ParameterSpecification> Parameters => new List<ParameterSpecification>
		{
			new PropertyNameParameterSpecification(),
			new PropertyTypeParameterSpecification(),
			new PropertyValuePropertiesParameterSpecification(),
			new UserPropertyParameterSpecification()
		};
	}
}
