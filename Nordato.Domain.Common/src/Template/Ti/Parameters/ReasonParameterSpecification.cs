/*
 * Declares the optional Reason parameter used by the Set Classification action. It takes plain
 * free text with no value restriction, and per its description that text is stored alongside an
 * applied or suggested classification.
 */
using System;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Ti.Parameters
{
    public class ReasonParameterSpecification: ParameterSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("f5d2e45c-5e45-4da3-872c-02d644e9e987"); }
        }

        public override String Name
        {
            get { return "Reason"; }
        }

        public override String DisplayName
        {
            get { return "Reason"; }
        }

        public override String DefaultValue
        {
            // An empty default with IsRequired set to false means the field may be left blank.
            // ValueMode None means any text is accepted rather than a choice from predefined
            // values.
            get { return string.Empty; }
        }

        public override String Description
        {
            get { return "Records in the database the reason the classification was applied or suggested"; }
        }

        public override Boolean IsRequired
        {
            get { return false; }
        }

        public override UiDisplayMode DisplayMode
        {
            get { return UiDisplayMode.PlainText; }
        }

        public override ParameterValueRestriction ValueMode
        {
            get { return ParameterValueRestriction.None; }
        }
    }
}
