/*
 * Set-classification action with prevention: one severity parameter follows the base's six
 * defaults, giving seven parameters under a fixed lower-case id.
 */
using System.Collections.Generic;


namespace Nordato.Domain.Common.Template.EventActions
{
	public class SetClassificationEventActionSpecification : BaseSetClassificationEventActionSpecification
	{
		private const string ActionId = "2a18dd73-3db2-4698-a53e-bf57521645d6";

		/// <summary>
		/// The static property is read once here, so each instance gets its own extras list.
		/// </summary>
		public SetClassificationEventActionSpecification() : base(ActionId, SetClassificationParameters) { }
		private static List<ParameterSpecification> SetClassificationParameters => new List<ParameterSpecification>
		{
			new Template.Parameters.SetMessageClassificationSeverityParameterSpecification()
		};
	}
}
