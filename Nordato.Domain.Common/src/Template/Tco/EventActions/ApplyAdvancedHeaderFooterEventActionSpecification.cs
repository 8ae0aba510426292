/*
 * Describes the advanced header/footer event action: a fixed Guid, a Name that differs from its
 * DisplayName, a description, ten parameter specifications and one product feature. Each property
 * getter builds its result on read, so no state is held between calls.
 */
using System;
using System.Collections.Generic;

using Nordato.Domain.Common.Template.Tco.Parameters;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.Tco.EventActions
{
    public class ApplyAdvancedHeaderFooterEventActionSpecification : EventActionSpecification
    {
        public override Guid Id
        {
            // Guid.Parse runs on each read but always yields the same value from this literal, so
            // every instance reports the same Id.
            get { return Guid.Parse("FAAE529D-4BB2-4DC0-9DAB-5B1976FEADD4"); }
        }

        public override string Name
        {
            get { return "Advanced Header/Footer"; }
        }

        public override string DisplayName
        {
            get { return "Apply Advanced Header/Footer"; }
        }

        public override string Description
        {
            get { return "Defines Advanced Headers and/or Footers "; }
        }

        public override IList<ParameterSpecification> Parameters
        {
            get
            {
                // Covers Word/Excel and PowerPoint locations as separate entries; only the
                // PowerPoint entries carry vertical and horizontal positions.
                return new List<ParameterSpecification>
                {
                    new ApplyToParameterSpecification(),
                    new HeaderFooterBlobParameterSpecification(),
                    new HeaderFooterSectionsParameterSpecification(),
                    new HeaderFooterAliasParameterSpecification(),
                    new HeaderFooterInsertAtStartParameterSpecification(),
                    new HeaderFooterLocationWordExcelParameterSpecification(),
                    new HeaderFooterLocationPowerPointParameterSpecification(),
                    new HeaderFooterVerticalPositionPowerPointParameterSpecification(),
                    new HeaderFooterHorizontalPositionPowerPointParameterSpecification(),
                    new HeaderFooterRemoveExistingMarkingsParameterSpecification(),
                };
            }
        }

        public override IEnumerable<ProductFeature> ProductFeatures
        {
            // Ties this action to the ApplyAdvancedHeaderFooter feature; a new single-item list is
            // returned each time.
            get { return new List<ProductFeature> { ProductFeature.ApplyAdvancedHeaderFooter }; }
        }
    }
}
