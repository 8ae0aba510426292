/*
 * Abstract classification alert action: subclasses supply an id and extra parameters, Parameters
 * puts four attachment-related defaults ahead of the extras, and ProductFeatures ties the action
 * to the classification alert feature.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Nordato.Domain.Common.Template.Parameters;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.EventActions
{
	public abstract class BaseClassificationAlertEventActionSpecification : EventActionSpecification
	{
		private readonly string _id;

		private readonly List<ParameterSpecification> _extraParameters;

		protected BaseClassificationAlertEventActionSpecification(string id, List<ParameterSpecification> extraParameters)
		{
			_id = id;
			_extraParameters = extraParameters;
		}

		public override Guid Id => Guid.Parse(_id);
		public override string Name => "ClassificationAlert";
		public override string DisplayName => "Classification Alert";
		public override string Description => "Provides a warning and optionally allows blocking of emails with attachments that violate policy";

		/// <summary>
		/// Concat keeps order, so ClassificationAlertEventActionSpecification yields seven entries:
		/// policy name, attachment message, attachment index, expand description, justification,
		/// remediation, severity; a null extras list throws here.
		/// </summary>
		public override IList<ParameterSpecification> Parameters => new List<ParameterSpecification>
		{
			new PolicyNameParameterSpecification(),
			new AttachmentPolicyMessageParameterSpecification(),
			new AttachmentPolicyIndexParameterSpecification(),
			new AlertExpandDescriptionParameterSpecification()
		}.Concat(_extraParameters).ToList();

		public override IEnumerable<ProductFeature> ProductFeatures => new List<ProductFeature>
		{
			ProductFeature.ClassificationAlert
		};
	}
}
