/*
 * Declares an optional parameter for the vertical alignment of text in the text area. It accepts
 * one value from a predefined list, is shown as a check box, and defaults to the text "Top".
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Tco.PredefinedValueSets;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class DocumentMarkingsTextVerticalAlignmentParameterSpecification : ParameterSpecification
    {
        #region Overrides of ParameterSpecification

        public override Guid Id
        {
            get { return Guid.Parse("ACAC7F2D-3E26-4ADE-A2A4-4CDA64C5508F"); }
        }

        public override string Name
        {
            get { return "Text Vertical Alignment"; }
        }

        public override string DisplayName
        {
            get { return "Text Vertical Alignment"; }
        }

        public override string DefaultValue
        {
            get { return "Top"; }
        }

        public override string Description
        {
            get { return "Specifies vertical alignment of text in text area."; }
        }

        public override bool IsRequired
        {
            get { return false; }
        }

        public override UiDisplayMode DisplayMode
        {
            // The display mode is a check box while the restriction is a single pick from a list,
            // so the UI mode and the value rule are set by separate members.
            get { return UiDisplayMode.ByCheckBox; }
        }

        public override ParameterValueRestriction ValueMode
        {
            get { return ParameterValueRestriction.SingleValueFromPredefinedList; }
        }

        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            // The allowed alignments come from
            // DocumentMarkingsTextVerticalAlignmentPredefinedValueSet, built on each read.
            // Changing the choices means editing that class, not this one.
            get { return new DocumentMarkingsTextVerticalAlignmentPredefinedValueSet().PredefinedValues; }
        }

        #endregion
    }
}
