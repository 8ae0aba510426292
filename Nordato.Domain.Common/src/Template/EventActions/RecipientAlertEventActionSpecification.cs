/*
 * Recipient alert with prevention: justification, recipient remediation and policy severity are
 * passed to the base and follow its four defaults, seven parameters in total, under a fixed
 * lower-case GUID.
 */
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Parameters;

namespace Nordato.Domain.Common.Template.EventActions
{
	public class RecipientAlertEventActionSpecification : BaseRecipientAlertEventActionSpecification
	{
		private const string ActionId = "73f8f8c4-f798-4dc6-8303-36d751f592c6";

		public RecipientAlertEventActionSpecification() : base(ActionId, RecipientAlertParameters) { }

		private static List<ParameterSpecification> RecipientAlertParameters => new List<ParameterSpecification>
		{
			new EnableJustificationParameterSpecification(),
			new RecipientRemediationParameterSpecification(),
			new PolicySeverityParameterSpecification()
		};
	}
}
