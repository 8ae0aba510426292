/*
 * Abstract content alert action: subclasses pass an id and extras, Parameters rebuilds five
 * defaults plus those extras on each read, and ProductFeatures lists the four features tied to the
 * action.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Nordato.Domain.Common.Template.Parameters;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.EventActions
{
	public abstract class BaseContentAlertEventActionSpecification : EventActionSpecification
	{
		private readonly string _id;

		private readonly List<ParameterSpecification> _extraParameters;

		protected BaseContentAlertEventActionSpecification(string id, List<ParameterSpecification> extraParameters)
		{
			_id = id;
			_extraParameters = extraParameters;
		}

		/// <summary>
		/// Parsed on each read; subclasses pass upper-case GUID text, which Guid.Parse accepts.
		/// </summary>
		public override Guid Id => Guid.Parse(_id);
		public override string Name => "ContentAlert";
		public override string DisplayName => "Content Alert";
		public override string Description => "Used in conjunction with Content Validation dynamic properties to display the CV remediation dialog";

		/// <summary>
		/// With ContentAlertEventActionSpecification the result has seven entries, the five
		/// defaults then justification and policy severity; the no-prevent variant gives six,
		/// ending with its severity parameter.
		/// </summary>
		public override IList<ParameterSpecification> Parameters => new List<ParameterSpecification>
		{
			new PolicyNameParameterSpecification(),
			new ContentPolicyMessageParameterSpecification(),
			new ContentValidationMatchesParameterSpecification(),
			new ContentValidationMaskedMatchesParameterSpecification(),
			new AlertExpandDescriptionParameterSpecification()
		}.Concat(_extraParameters).ToList();

		public override IEnumerable<ProductFeature> ProductFeatures => new List<ProductFeature>
		{
			ProductFeature.ContentReview,
			ProductFeature.ContentValidation,
			ProductFeature.ContentValidationRedaction,
			ProductFeature.AutoClassify
		};
	}
}
