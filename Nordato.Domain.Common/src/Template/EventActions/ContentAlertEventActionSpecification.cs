/*
 * Content alert with prevention: justification and policy severity follow the base's five
 * defaults, giving seven parameters, under its own fixed id.
 */
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Parameters;

namespace Nordato.Domain.Common.Template.EventActions
{
	public class ContentAlertEventActionSpecification : BaseContentAlertEventActionSpecification
	{
		private const string ActionId = "EE0C4A3A-D6DA-4120-B027-A2A6FB31AA91";

		public ContentAlertEventActionSpecification() : base(ActionId, ContentAlertParameters) { }

		/// <summary>
		/// Read once per constructor call.
		/// </summary>
		private static List<ParameterSpecification> ContentAlertParameters => new List<ParameterSpecification>
		{
			new EnableJustificationParameterSpecification(),
			new PolicySeverityParameterSpecification()
		};
	}
}
