/*
 * No-prevent content alert: the base's five defaults are followed only by a no-prevent severity
 * parameter, six in all; name, description and features are shared with the preventing variant.
 */
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Parameters;

namespace Nordato.Domain.Common.Template.EventActions
{
	public class ContentAlertNoPreventEventActionSpecification : BaseContentAlertEventActionSpecification
	{
		private const string ActionId = "78993443-7E70-4602-9F18-723ADA5CB506";

		public ContentAlertNoPreventEventActionSpecification() : base(ActionId, ContentAlertNoPreventParameters) { }

		private static List<ParameterSpecification> ContentAlertNoPreventParameters => new List<ParameterSpecification>
		{
			new AlertSeverityNoPreventParameterSpecification()
		};
	}
}
