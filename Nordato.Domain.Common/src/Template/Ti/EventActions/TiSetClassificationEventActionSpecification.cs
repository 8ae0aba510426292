/*
 * Declares the Set Classification action for files, tied to the AutoClassify feature. It has three
 * parameters: the value to set, a required true/false switch to only suggest that value, and an
 * optional reason.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Ti.Parameters;
using Nordato.Domain.Common.Template.Tco.Parameters;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.Ti.EventActions
{
    public class TiSetClassificationEventActionSpecification : EventActionSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("AA3F3E75-96EF-4741-9969-00FB40676258"); }
        }

        public override String Name
        {
            get { return "Set Classification"; }
        }

        public override String DisplayName
        {
            get { return "Set Classification"; }
        }

        public override String Description
        {
            get { return "Sets the classification of a file to the specified value"; }
        }
        
        /// <summary>
        /// A new one-item list is returned on each read. AutoClassify is the only feature this
        /// action declares.
        /// </summary>
        public override IEnumerable<ProductFeature> ProductFeatures { get { return new List<ProductFeature> { ProductFeature.AutoClassify }; } }

        public override IList<ParameterSpecification> Parameters
        {
            get
            {
                // With SuggestClassification at its default of "False", the value is written to
                // the file. Set to "True", the value is only recorded in the inventory's suggested
                // field, per that parameter's description. The trailing comma is legal in C#
                // collection initializers.
                return new List<ParameterSpecification>
                    {
                        new SetClassificationValueParameterSpecification(),
                        new SuggestClassificationParameterSpecification(),
                        new ReasonParameterSpecification(),
                    };
            }
        }
    }
}
