/*
 * Describes the event action that draws the current classification as a visual marking into a Word
 * document, with a fixed Guid, equal Name and DisplayName, a description, a long parameter list
 * and the ApplyDocumentMarkings feature. The parameter list mixes marking-specific specifications
 * with types also used by the HTML header/footer action, so those shared types serve both actions,
 * each through its own new instances.
 */
using System;
using System.Collections.Generic;

using Nordato.Domain.Common.Template.Tco.Parameters;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.Tco.EventActions
{
    public class ApplyDocumentMarkingsEventActionSpecification : EventActionSpecification
    {
        public override Guid Id
        {
            // Fixed literal parsed on every read, so all instances report the same Id.
            get { return Guid.Parse("23F6CE0C-7B41-46CF-B7E7-A925A3A16A9E"); }
        }

        public override string Name
        {
            get { return "Apply Document Markings"; }
        }

        public override string DisplayName
        {
            get { return "Apply Document Markings"; }
        }

        public override string Description
        {
            get { return "The currently selected classification will be visually presented into the Word document."; }
        }

        public override IList<ParameterSpecification> Parameters
        {
            get
            {
                // Returns a new 26-entry list on every read, in this order: target and content
                // (apply-to, header/footer blob, marking id), placement (Word location, HTML
                // sections, position), inner and then outside margins for left, right, top and
                // bottom, and text area size with its height and width. Vertical text alignment
                // follows, then outline, fill, transparency, rotation and in-front-of-text
                // styling.
                return new List<ParameterSpecification>
                {
                    new DocumentMarkingsApplyToParameterSpecification(),
                    new HeaderFooterBlobParameterSpecification(),
                    new DocumentMarkingsMarkingIdParamaterSpecification(),
                    new HeaderFooterLocationWordParameterSpecification(),
                    new HeaderFooterHtmlSectionsParameterSpecification(),
                    new DocumentMarkingsPositionParameterSpecification(),
                    new DocumentMarkingsContentLeftMarginParameterSpecification(),
                    new DocumentMarkingsContentRightMarginParameterSpecification(),
                    new DocumentMarkingsContentTopMarginParameterSpecification(),
                    new DocumentMarkingsContentBottomMarginParameterSpecification(),
                    new DocumentMarkingsContentLeftOutsideMarginParameterSpecification(),
                    new DocumentMarkingsContentRightOutsideMarginParameterSpecification(),
                    new DocumentMarkingsContentTopOutsideMarginParameterSpecification(),
                    new DocumentMarkingsContentBottomOutsideMarginParameterSpecification(),
                    new DocumentMarkingsTextAreaSizeParameterSpecification(),
                    new DocumentMarkingsTextAreaSizeHeightParameterSpecification(),
                    new DocumentMarkingsTextAreaSizeWidthParameterSpecification(),
                    new DocumentMarkingsTextVerticalAlignmentParameterSpecification(),
                    new OutlineParameterSpecification(),
                    new OutlineWidthParameterSpecification(),
                    new OutlineColorParameterSpecification(),
                    new FillParameterSpecification(),
                    new FillColorParameterSpecification(),
                    new BackgroundColorTransparencyParameterSpecification(),
                    new RotationParameterSpecification(),
                    new InFrontofTextParameterSpecification(),
                };
            }
        }

        /// <summary>
        /// A single-item list built on each read; nothing is cached.
        /// </summary>
        public override IEnumerable<ProductFeature> ProductFeatures
        {
            get { return new List<ProductFeature> { ProductFeature.ApplyDocumentMarkings }; }
        }
    }
}
