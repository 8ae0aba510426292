/*
 * Describes the HTML header/footer event action, which its description limits to Word. It has a
 * fixed Guid, a short Name and a longer DisplayName, seven parameters and the
 * ApplyHtmlHeaderFooter feature.
 */
using System;
using System.Collections.Generic;

using Nordato.Domain.Common.Template.Tco.Parameters;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.Tco.EventActions
{
    public class ApplyHtmlHeaderFooterEventActionSpecification : EventActionSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("AC840274-175E-4B95-A32D-387F1B4D9FB6"); }
        }

        public override string Name
        {
            get { return "HTML Header/Footer"; }
        }

        public override string DisplayName
        {
            get { return "Apply HTML Header/Footer"; }
        }

        public override string Description
        {
            get { return "Defines HTML Headers and/or Footers. Only applies to Word."; }
        }

        public override IList<ParameterSpecification> Parameters
        {
            get
            {
                // Seven entries, rebuilt on each read. Like the advanced header/footer action it
                // has apply-to, blob and remove-existing-markings, but it uses Word-only location,
                // HTML sections, HTML name and HTML insert-at-start in place of the Word/Excel and
                // PowerPoint placement entries.
                return new List<ParameterSpecification>
                {
                    new ApplyToParameterSpecification(),
                    new HeaderFooterBlobParameterSpecification(),
                    new HeaderFooterLocationWordParameterSpecification(),
                    new HeaderFooterHtmlSectionsParameterSpecification(),
                    new HeaderFooterHtmlNameParameterSpecification(),
                    new HeaderFooterHtmlInsertAtStartParameterSpecification(),
                    new HeaderFooterRemoveExistingMarkingsParameterSpecification(),
                };
            }
        }

        public override IEnumerable<ProductFeature> ProductFeatures
        {
            // A single feature in a new list on each read.
            get { return new List<ProductFeature> { ProductFeature.ApplyHtmlHeaderFooter }; }
        }
    }
}
