/*
 * Describes a required free-text template-name parameter shown in a text box; every property
 * returns a constant, so all instances report the same metadata.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class ApplyRmsPolicyTemplateNameParameterSpecification : ParameterSpecification
    {
        public override Guid Id
        {
            // Parsed from a fixed literal on every read, so each instance reports an equal Id even
            // though nothing is stored.
            get { return Guid.Parse("54AF3E24-FDA5-48BF-A4EF-6818AD00A0F9"); }
        }

        public override string Name
        {
            get { return "Template Name"; }
        }

        public override string DisplayName
        {
            get { return "Template Name"; }
        }

        public override string DefaultValue
        {
            // Required, yet the default is an empty string, so a usable value has to be entered
            // rather than taken from the default.
            get { return string.Empty; }
        }

        public override string Description
        {
            get { return "A valid RMS Template name"; }
        }

        public override bool IsRequired
        {
            get { return true; }
        }

        public override Types.UiDisplayMode DisplayMode
        {
            get { return Types.UiDisplayMode.TextBox; }
        }

        public override Types.Api.ParameterValueRestriction ValueMode
        {
            get { return Types.Api.ParameterValueRestriction.FreeText; }
        }
    }
}
