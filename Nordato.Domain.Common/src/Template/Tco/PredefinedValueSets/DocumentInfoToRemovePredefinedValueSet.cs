/*
 * Lists the kinds of document information that can be picked for removal: comments, revisions,
 * versions, personal info, e-mail header, routing slip, send-for-review data, document properties,
 * template, workspace, ink annotations, server properties, management policy and content type,
 * followed by an All entry.
 */
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Common.Template.Tco.PredefinedValueSets.PredefinedValues;

namespace Nordato.Domain.Common.Template.Tco.PredefinedValueSets
{
    public class DocumentInfoToRemovePredefinedValueSet : PredefinedValueSet
    {
        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            get
            {
                // Fifteen values in all, rebuilt on each read. The All entry sits last as a value
                // of its own; nothing in this set links it to the fourteen specific entries before
                // it.
                return new List<PredefinedValueSpecification>
                       {
                           new DocumentInfoToRemoveCommentsPredefinedValueSpecification(),
                           new DocumentInfoToRemoveRevisionsPredefinedValueSpecification(),
                           new DocumentInfoToRemoveVersionsPredefinedValueSpecification(),
                           new DocumentInfoToRemovePersonalInfoPredefinedValueSpecification(),
                           new DocumentInfoToRemoveEmailHeaderPredefinedValueSpecification(),
                           new DocumentInfoToRemoveRoutingSlipPredefinedValueSpecification(),
                           new DocumentInfoToRemoveSendForReviewPredefinedValueSpecification(),
                           new DocumentInfoToRemoveDocumentPropertiesPredefinedValueSpecification(),
                           new DocumentInfoToRemoveTemplatePredefinedValueSpecification(),
                           new DocumentInfoToRemoveDocumentWorkspacePredefinedValueSpecification(),
                           new DocumentInfoToRemoveInkAnnotationsPredefinedValueSpecification(),
                           new DocumentInfoToRemoveServerPropertiesPredefinedValueSpecification(),
                           new DocumentInfoToRemoveManagementPolicyPredefinedValueSpecification(),
                           new DocumentInfoToRemoveContentTypePredefinedValueSpecification(),
                           new DocumentInfoToRemoveAllPredefinedValueSpecification()
                           
                       };
            }
        }
    }
}
