/*
 * No-prevent alert variant that shares the alert action's name and description but has a different
 * id, and follows the base's three default parameters only with a no-prevent severity parameter.
 */
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Parameters;

namespace Nordato.Domain.Common.Template.EventActions
{
	public class AlertNoPreventEventActionSpecification : BaseAlertEventActionSpecification
	{
		private const string ActionId = "BFB24820-6EF8-4458-BEE3-90489DFD6E57";

		public AlertNoPreventEventActionSpecification() : base(ActionId, AlertNoPreventParameters) { }

		private static List<ParameterSpecification> AlertNoPreventParameters => new List<ParameterSpecification>
		{
			new AlertSeverityNoPreventParameterSpecification()
		};
	}
}
