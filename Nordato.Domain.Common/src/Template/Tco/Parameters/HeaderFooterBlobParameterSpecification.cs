/*
 * Declares an optional text parameter holding the content string inserted into header and footer
 * sections. It is edited in an edit box and is empty by default. Its Name carries the
 * "Header/Footer" prefix, while DisplayName shows only "Content".
 */
using System;

using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;
using Nordato.ResourceLoader;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class HeaderFooterBlobParameterSpecification : ParameterSpecification
    {
        #region Overrides of ParameterSpecification

        public override Guid Id
        {
            get { return Guid.Parse("F7404110-F314-4078-A1E1-4C8A8A12B9A2"); }
        }

        public override string Name
        {
            get { return "Header/Footer Content"; }
        }

        public override string DisplayName
        {
            get { return "Content"; }
        }

        public override string DefaultValue
        {
            // With String.Empty as the default, a parameter left untouched supplies no content
            // text.
            get { return String.Empty; }
        }

        public override string Description
        {
            get { return "The content string that will be inserted into the header/footer sections"; }
        }

        public override bool IsRequired
        {
            get { return false; }
        }

        public override UiDisplayMode DisplayMode
        {
            get { return UiDisplayMode.Edit; }
        }

        public override ParameterValueRestriction ValueMode
        {
            get { return ParameterValueRestriction.Text; }
        }

        #endregion
    }
}
