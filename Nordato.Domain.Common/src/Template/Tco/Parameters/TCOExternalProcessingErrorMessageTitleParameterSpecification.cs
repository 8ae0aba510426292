/*
 * Describes the optional Title parameter, the caption of the external-processing warning dialog.
 * It is free text, value-only, and defaults to "External Processing Alert".
 */
using System;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class TCOExternalProcessingErrorMessageTitleParameterSpecification : ParameterSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("1CCA5BDA-26BF-4B35-A7B2-AA303882D02A"); }
        }

        public override string Name
        {
            // The key is just "Title". DisplayName is the one that ties it to the error dialog.
            get { return "Title"; }
        }

        public override string DisplayName
        {
            get { return "Error Dialog Title"; }
        }

        public override string DefaultValue
        {
            get { return "External Processing Alert"; }
        }

        public override string Description
        {
            get { return "Title of warning dialog."; }
        }

        public override bool IsRequired
        {
            get { return false; }
        }

        public override UiDisplayMode DisplayMode
        {
            // FreeText here, while the message body uses Sentence mode, matching a short caption
            // against a longer text.
            get { return UiDisplayMode.FreeText; }
        }

        public override ParameterValueRestriction ValueMode
        {
            get { return ParameterValueRestriction.ValueOnly; }
        }
    }
}
