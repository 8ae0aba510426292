/*
 * BCC auditing action with a fixed id, a single parameter holding the blind carbon copy recipient
 * list, and the BCC auditing product feature.
 */
using System;
using System.Collections.Generic;

using Nordato.Domain.Common.Template.Parameters;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.EventActions
{
	public class BccAuditingEventActionSpecification : EventActionSpecification
	{
		public override Guid Id => Guid.Parse("96683d7c-eb6b-4e1d-8904-f7a8f86ac82c");
		public override string Name => "BCC Auditing";
		public override string DisplayName => "BCC Auditing";
		public override string Description => "List of email addresses to be automatically Blind Carbon Copied";

		public override IList<ParameterSpecification> Parameters => new List<ParameterSpecification>
		{
			new BccRecipientsParameterSpecification()
		};

		/// <summary>
		/// Like Parameters, this list is built anew on each read, so callers may modify the result
		/// freely.
		/// </summary>
		public override IEnumerable<ProductFeature> ProductFeatures => new List<ProductFeature>
		{
			ProductFeature.BccAuditing
		};
	}
}
