/*
 * Declares an optional page-location parameter, shown as a multi-selection list and restricted to
 * values from a predefined set. HeaderFooterLocationWordParameterSpecification returns the same
 * value set and default. Changing that set therefore changes the choices of both parameters.
 */
using System;
using System.Collections.Generic;

using Nordato.Domain.Common.Template.Tco.PredefinedValueSets;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class HeaderFooterLocationWordExcelParameterSpecification : ParameterSpecification
    {
        #region Overrides of ParameterSpecification

        public override Guid Id
        {
            get { return Guid.Parse("EA1875D4-CD7C-4508-9CE6-4B360CBE0242"); }
        }

        public override string Name
        {
            get { return "Word, Excel Location"; }
        }

        public override string DisplayName
        {
            // DisplayName differs from Name, so the UI label and the identifying name are not the
            // same text.
            get { return "Word and Excel Pages"; }
        }

        public override string DefaultValue
        {
            // The default packs three page kinds into one string, each followed by a semicolon,
            // including the last.
            get { return "First;Even;Odd;"; }
        }

        public override string Description
        {
            get { return "Specifies the kind of page(s) to which the content is applied for Word and Excel"; }
        }

        public override bool IsRequired
        {
            get { return false; }
        }

        public override UiDisplayMode DisplayMode
        {
            get { return UiDisplayMode.ByMultiSelectionList; }
        }

        public override ParameterValueRestriction ValueMode
        {
            get { return ParameterValueRestriction.SingleValueFromPredefinedList; }
        }

        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            get { return new DocumentHeaderFooterLocationWordExcelPredefinedValueSet().PredefinedValues; }
        }

        #endregion
    }
}
