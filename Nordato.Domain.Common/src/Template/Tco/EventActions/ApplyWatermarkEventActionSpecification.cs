/*
 * Describes the watermark event action, with a fixed Guid, matching Name and DisplayName, a
 * description, four parameters and the ApplyWatermark feature.
 */
using System;
using System.Collections.Generic;

using Nordato.Domain.Common.Template.Tco.Parameters;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.Tco.EventActions
{
    public class ApplyWatermarkEventActionSpecification : EventActionSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("4EFF0F39-542C-4FBC-AE00-63282CF0C171"); }
        }

        public override string Name
        {
            get { return "Apply Watermark"; }
        }

        public override string DisplayName
        {
            get { return "Apply Watermark"; }
        }

        public override string Description
        {
            get { return "Defines a watermark that will be displayed on document"; }
        }

        public override IList<ParameterSpecification> Parameters
        {
            get
            {
                // Content comes first, using WatermarkContentParameterSpecification, which is
                // optional with an empty default. The Word location type is the same one the
                // header/footer and marking actions use, and a name and a backward-compatibility
                // entry follow it.
                return new List<ParameterSpecification>
                {
                    new WatermarkContentParameterSpecification(),
                    new HeaderFooterLocationWordParameterSpecification(),
                    new WatermarkNameParameterSpecification(),
                    new WatermarkBackwardCompatibleParameterSpecification()
                };
            }
        }

        public override IEnumerable<ProductFeature> ProductFeatures
        {
            // One feature in a new list on each read.
            get { return new List<ProductFeature> { ProductFeature.ApplyWatermark }; }
        }
    }
}
