/*
 * Describes the Set Classification action, available under the AutoClassify product feature. Its
 * parameter list holds five entries: a reason, the classification value, suggest and
 * always-show-reason options, and justification. Both the feature list and the parameter list are
 * built anew on each read, so a returned list can be changed without affecting the action.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Parameters;
using Nordato.Domain.Common.Template.Tco.Parameters;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.Tco.EventActions
{
    public class SetClassificationEventActionSpecification : EventActionSpecification
    {
        public override Guid Id { get { return Guid.Parse("9C51267C-197D-4356-9F53-E487C476BE49");} }
        public override string Name { get { return "Set Classification"; } }
        public override string DisplayName { get { return "Set Classification"; } }
        public override string Description { get { return "Sets the classification of a document to the specified value"; } }

        public override IEnumerable<ProductFeature> ProductFeatures
        {
            get { return new List<ProductFeature>{ProductFeature.AutoClassify}; }
        }

        /// <summary>
        /// Each read builds a new list of five new parameter objects, so editing one returned list
        /// does not change what the next read returns.
        /// </summary>
        public override IList<ParameterSpecification> Parameters { get { return new List<ParameterSpecification>
        {
            new SetMessageClassificationReasonParameterSpecification(),
            new SetClassificationValueParameterSpecification(),
            new SetMessageClassificationSuggestParameterSpecification(),
            new SetMessageClassificationAlwaysShowReasonParameterSpecification(),
            new EnableJustificationParameterSpecification()
        }; } }
    }
}
