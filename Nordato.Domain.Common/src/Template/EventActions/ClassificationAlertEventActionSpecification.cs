/*
 * Classification alert with prevention: passes justification, attachment remediation and policy
 * severity to the base, which appends them after its four defaults for seven parameters in all.
 */
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Parameters;

namespace Nordato.Domain.Common.Template.EventActions
{
	public class ClassificationAlertEventActionSpecification : BaseClassificationAlertEventActionSpecification
	{
		/// <summary>
		/// Lower-case GUID text, parsed by the base on each Id read.
		/// </summary>
		private const string ActionId = "f138fbf4-abb4-4f01-bffc-620831e55551";

		public ClassificationAlertEventActionSpecification() : base(ActionId, ClassificationAlertParameters) { }

		private static List<ParameterSpecification> ClassificationAlertParameters => new List<ParameterSpecification>
		{
			new EnableJustificationParameterSpecification(),
			new AttachmentRemediationParameterSpecification(),
			new PolicySeverityParameterSpecification()
		};
	}
}
