/*
 * No-prevent recipient alert: only a no-prevent severity parameter follows the base's four
 * defaults, five in total; its id differs from the preventing variant while name and description
 * match.
 */
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Parameters;

namespace Nordato.Domain.Common.Template.EventActions
{
	public class RecipientAlertNoPreventEventActionSpecification : BaseRecipientAlertEventActionSpecification
	{
		private const string ActionId = "8BFCBA39-1EDB-43C8-A367-AEB8DC89DF5E";

		public RecipientAlertNoPreventEventActionSpecification() : base(ActionId, RecipientAlertNoPreventParameters) { }

		private static List<ParameterSpecification> RecipientAlertNoPreventParameters => new List<ParameterSpecification>
		{
			new AlertSeverityNoPreventParameterSpecification()
		};
	}
}
