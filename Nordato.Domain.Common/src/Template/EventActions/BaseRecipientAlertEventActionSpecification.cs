/*
 * Abstract recipient alert action: subclasses supply an id and extras, Parameters places four
 * recipient-related defaults before them, and ProductFeatures names only the recipient alert
 * feature.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Nordato.Domain.Common.Template.Parameters;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.EventActions
{
	public abstract class BaseRecipientAlertEventActionSpecification : EventActionSpecification
	{
		private readonly string _id;

		private readonly List<ParameterSpecification> _extraParameters;

		protected BaseRecipientAlertEventActionSpecification(string id, List<ParameterSpecification> extraParameters)
		{
			_id = id;
			_extraParameters = extraParameters;
		}

		public override Guid Id => Guid.Parse(_id);
		public override string Name => "RecipientAlert";
		public override string DisplayName => "Recipient Alert";
		public override string Description => "Provides a warning and optionally allows blocking of emails sent to recipients that violate policy";

		/// <summary>
		/// Order is defaults then extras, so RecipientAlertEventActionSpecification yields seven
		/// entries ending in justification, remediation and severity, while the no-prevent variant
		/// yields five ending in its severity parameter.
		/// </summary>
		public override IList<ParameterSpecification> Parameters => new List<ParameterSpecification>
		{
			new PolicyNameParameterSpecification(),
			new RecipientPolicyMessageParameterSpecification(),
			new RecipientPolicyAddressParameterSpecification(),
			new AlertExpandDescriptionParameterSpecification()
		}.Concat(_extraParameters).ToList();

		public override IEnumerable<ProductFeature> ProductFeatures => new List<ProductFeature>
		{
			ProductFeature.RecipientAlert
		};
	}
}
