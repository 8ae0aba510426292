/*
 * Describes the event action that sets a file's classification to a chosen value. It takes one
 * parameter, the classification value, and is tied to the AutoClassify product feature. Its Name
 * and DisplayName are the same string.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Tco.Parameters;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.Tcd.EventActions
{
    public class SetClassificationEventActionSpecification : EventActionSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("65566D58-3258-4E48-9F3B-2503854B335D"); }
        }

        public override string Name
        {
            get { return "Set Classification"; }
        }

        public override string DisplayName
        {
            get { return "Set Classification"; }
        }
        public override string Description
        {
            get { return "Sets the classification of a file to the specified value"; }
        }

        public override IEnumerable<ProductFeature> ProductFeatures
        {
            get
            {
                return new List<ProductFeature>()
                {
                    ProductFeature.AutoClassify
                };
            }
        }

        public override IList<ParameterSpecification> Parameters
        {
            get
            {
                // Each read returns a new one-item list with a new parameter object, so edits to a
                // returned list are not kept.
                return new List<ParameterSpecification>()
                {
                    new SetClassificationValueParameterSpecification()
                };
            }
        }
    }
}
