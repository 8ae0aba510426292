/*
 * Alert action with its own fixed id that passes justification and policy severity to the base,
 * which appends them after its three default parameters.
 */
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Parameters;

namespace Nordato.Domain.Common.Template.EventActions
{
	public class AlertEventActionSpecification : BaseAlertEventActionSpecification
	{
		private const string ActionId = "a6ecac5a-9af1-4614-9c8b-3bfd631d96cd";

		public AlertEventActionSpecification() : base(ActionId, AlertParameters) { }

		/// <summary>
		/// Read once per constructor call, so each instance owns a separate extras list.
		/// </summary>
		private static List<ParameterSpecification> AlertParameters => new List<ParameterSpecification>
		{
			new EnableJustificationParameterSpecification(),
			new PolicySeverityParameterSpecification()
		};
	}
}
