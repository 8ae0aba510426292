/*
 * Defines a true/false enum leaf telling whether the message carries a classification. It is gated
 * by the TmiMetadata feature, like the Metadata and OriginalMetadata composites.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types.Api;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.Properties.Message
{
    public class MessageHasMetadataEventPropertySpecification : EventPropertySpecification
    {
        public MessageHasMetadataEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }
        public override System.Guid Id
        {
            get { return System.Guid.Parse( "DF380C54-EA29-4D02-B465-DE7338C1B74B" ); }
        }
        public override string LocalName
        {
            get
            {
                return "HasMetadata";
            }
        }
        public override string Description
        {
            get { return "Set to 'True' if the message has been classified, 'False' otherwise"; }
        }
        public override PropertyType PropertyType
        {
            get { return PropertyType.Enum; }
        }
        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            // Values come from a freshly built TrueFalsePredefinedValueSet on every read, the same
            // set used by the other boolean message properties, so changing that set changes the
            // choices of every one of them at once.
            get { return new TrueFalsePredefinedValueSet().PredefinedValues; }
        }
        public override IEnumerable<ProductFeature> ProductFeatures
        {
            get { return new List<ProductFeature>() { ProductFeature.TmiMetadata }; }
        }
    }
}
