/*
 * Describes one optional text parameter, the width of the text area for template content, through
 * the constant overrides of ParameterSpecification. Every getter returns a fixed value, so all
 * instances report the same metadata and hold no state.
 */
using System;
using Nordato.ResourceLoader;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class DocumentMarkingsTextAreaSizeWidthParameterSpecification : ParameterSpecification
    {
        #region Overrides of ParameterSpecification

        public override Guid Id
        {
            // The GUID literal is parsed on each read and gives an equal value every time; editing
            // the literal gives this parameter a different identity.
            get { return Guid.Parse("45948B83-5F1F-42C8-986B-54266B4B743A"); }
        }

        public override string Name
        {
            get { return "Text Area Width"; }
        }

        public override string DisplayName
        {
            get { return "Text Area Width"; }
        }

        public override string DefaultValue
        {
            // The default is the text "100", not a number; the description gives points as its
            // unit.
            get { return "100"; }
        }

        public override string Description
        {
            get { return "Specifies the text area width in points when content area size is fixed."; }
        }

        public override bool IsRequired
        {
            get { return false; }
        }

        public override UiDisplayMode DisplayMode
        {
            get { return UiDisplayMode.ByRow; }
        }

        public override ParameterValueRestriction ValueMode
        {
            get { return ParameterValueRestriction.Text; }
        }

        #endregion
    }
}
