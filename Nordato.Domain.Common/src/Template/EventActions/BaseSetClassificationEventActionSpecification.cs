/*
 * Abstract set-classification action: subclasses pass an id and extras, each Parameters read lists
 * six defaults with justification among them followed by the extras, and ProductFeatures names
 * only auto-classify.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Nordato.Domain.Common.Template.Parameters;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.EventActions
{
	public abstract class BaseSetClassificationEventActionSpecification : EventActionSpecification
	{
		private readonly string _id;

		private readonly List<ParameterSpecification> _extraParameters;

		protected BaseSetClassificationEventActionSpecification(string id, List<ParameterSpecification> extraParameters)
		{
			_id = id;
			_extraParameters = extraParameters;
		}

		/// <summary>
		/// Parsing happens on each read, so an invalid subclass id surfaces as FormatException when
		/// Id is first used.
		/// </summary>
		public override Guid Id => Guid.Parse(_id);
		public override string Name => "Set Message Classification";
		public override string DisplayName => "Set Message Classification";
		public override string Description => "Sets the message classification to the specified values";

		/// <summary>
		/// Justification is already among the defaults, so subclasses add only a severity-style
		/// parameter; SetClassificationEventActionSpecification ends up with seven entries.
		/// </summary>
		public override IList<ParameterSpecification> Parameters => new List<ParameterSpecification>
		{
			new SetMessageClassificationReasonParameterSpecification(),
			new SetMessageClassificationToSetParameterSpecification(),
			new SetMessageClassificationSuggestParameterSpecification(),
			new SetMessageClassificationAlwaysShowReasonParameterSpecification(),
			new SetMessageClassificationAlertOnFailedParameterSpecification(),
			new EnableJustificationParameterSpecification()
		}.Concat(_extraParameters).ToList();

		public override IEnumerable<ProductFeature> ProductFeatures => new List<ProductFeature>
		{
			ProductFeature.AutoClassify
		};
	}
}
