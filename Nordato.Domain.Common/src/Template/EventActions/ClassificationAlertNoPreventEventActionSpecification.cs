/*
 * No-prevent classification alert: only a no-prevent severity parameter is passed, giving five
 * parameters in all; the id differs from the preventing variant while name and description are
 * shared.
 */
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Parameters;

namespace Nordato.Domain.Common.Template.EventActions
{
	public class ClassificationAlertNoPreventEventActionSpecification : BaseClassificationAlertEventActionSpecification
	{
		private const string ActionId = "B81E3C69-433C-4C13-ABB8-0DAD43B95059";

		public ClassificationAlertNoPreventEventActionSpecification() : base(ActionId, ClassificationAlertNoPreventParameters) { }

		private static List<ParameterSpecification> ClassificationAlertNoPreventParameters => new List<ParameterSpecification>
		{
			new AlertSeverityNoPreventParameterSpecification()
		};
	}
}
