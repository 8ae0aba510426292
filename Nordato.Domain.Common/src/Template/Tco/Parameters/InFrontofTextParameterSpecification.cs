/*
 * Declares the optional wrapping-style parameter for the content area relative to the rest of the
 * document. It is shown as a check box and limited to one value from
 * WrappingStylePredefinedValueSet. The class name speaks of being in front of text, but the
 * parameter holds whichever wrapping style is picked from that set.
 */
using System;
using System.Collections.Generic;

using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class InFrontofTextParameterSpecification : ParameterSpecification
    {
        #region Overrides of ParameterSpecification

        public override Guid Id
        {
            get { return Guid.Parse("112E204C-9A02-44A3-8872-9C44FE3C5FD0"); }
        }

        public override string Name
        {
            get { return "Wrapping Style"; }
        }

        public override string DisplayName
        {
            get { return "Wrapping Style"; }
        }

        public override string DefaultValue
        {
            // The default is a phrase rather than True or False, because the choices come from a
            // wrapping-style set, not a true/false set.
            get { return "In front of text"; }
        }

        public override string Description
        {
            get { return "Specifies the wrapping style of content area with the rest of the document."; }
        }

        public override bool IsRequired
        {
            get { return false; }
        }

        public override UiDisplayMode DisplayMode
        {
            get { return UiDisplayMode.ByCheckBox; }
        }

        public override ParameterValueRestriction ValueMode
        {
            get { return ParameterValueRestriction.SingleValueFromPredefinedList; }
        }

        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            get { return new WrappingStylePredefinedValueSet().PredefinedValues; }
        }

        #endregion
    }
}
