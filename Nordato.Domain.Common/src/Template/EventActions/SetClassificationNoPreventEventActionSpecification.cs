/*
 * No-prevent set-classification action: the base's six defaults, justification included, are
 * followed by a warn-only severity parameter; the id differs from the preventing variant.
 */
using System.Collections.Generic;

namespace Nordato.Domain.Common.Template.EventActions
{
	public class SetClassificationNoPreventEventActionSpecification : BaseSetClassificationEventActionSpecification
	{
		private const string ActionId = "D3D99401-C90E-4AC9-BFEA-E5EAA2C630DD";

		public SetClassificationNoPreventEventActionSpecification() : base(ActionId, SetClassificationNoPreventParameters) { }
		private static List<ParameterSpecification> SetClassificationNoPreventParameters => new List<ParameterSpecification>
		{
			new Template.Parameters.AlertSeverityOnlyWarnParameterSpecification()
		};
	}
}
