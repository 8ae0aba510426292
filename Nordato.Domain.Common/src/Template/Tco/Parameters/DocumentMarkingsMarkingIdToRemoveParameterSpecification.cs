/*
 * Describes the required MarkingID parameter, which names the document marking to remove. It is a
 * free-text, value-only entry with an empty default and no predefined choices.
 */
using System;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class DocumentMarkingsMarkingIdToRemoveParameterSpecification : ParameterSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("f8429145-6417-409e-bf1c-2362786b25c4"); }
        }

        public override string Name
        {
            get { return "MarkingID"; }
        }

        public override string DisplayName
        {
            get { return "Marking ID"; }
        }

        public override string DefaultValue
        {
            // The default is String.Empty while IsRequired is true, so this spec supplies no value
            // of its own for a required field.
            get { return String.Empty; }
        }

        public override string Description
        {
            get { return "Marking ID of the Document Marking to be removed"; }
        }

        public override bool IsRequired { get { return true; } }

        public override UiDisplayMode DisplayMode { get { return UiDisplayMode.FreeText; } }

        public override ParameterValueRestriction ValueMode
        {
            // ValueOnly, with no PredefinedValues override, so this class offers no list to pick
            // from.
            get { return ParameterValueRestriction.ValueOnly; }
        }
    }
}
