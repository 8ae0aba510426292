/*
 * Describes the required ErrorMessage parameter, which is the text shown to the user when external
 * document processing fails. It is a value-only Sentence field that carries a non-empty default
 * message.
 */
using System;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class TCOExternalProcessingErrorMessageParameterSpecification : ParameterSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("F5B96903-D894-48AA-836A-C55E38FFB689"); }
        }

        public override string Name
        {
            get { return "ErrorMessage"; }
        }

        public override string DisplayName
        {
            get { return "Error message to display"; }
        }

        public override string DefaultValue
        {
            // IsRequired is true and a non-empty default is supplied with it, so the spec itself
            // already provides usable text.
            get { return "The external document processing has returned an error."; }
        }

        public override string Description
        {
            // The description says the external processor's error details are appended. No
            // appending happens in this class.
            get { return "Error message to display to user. External Processor's error details will be appended."; }
        }

        public override bool IsRequired
        {
            get { return true; }
        }

        public override UiDisplayMode DisplayMode
        {
            // Sentence mode, unlike the title spec's FreeText, fits this longer message.
            get { return UiDisplayMode.Sentence; }
        }

        public override ParameterValueRestriction ValueMode
        {
            get { return ParameterValueRestriction.ValueOnly; }
        }
    }
}
