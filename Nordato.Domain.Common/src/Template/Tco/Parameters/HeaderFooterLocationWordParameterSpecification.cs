/*
 * Declares an optional parameter picking the kinds of pages the content applies to, with "Pages"
 * as both Name and DisplayName. It returns the same default and predefined value set as
 * HeaderFooterLocationWordExcelParameterSpecification. It differs only in Id, names and
 * description, so an edit to that value set reaches both.
 */
using System;
using System.Collections.Generic;

using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Common.Template.Tco.PredefinedValueSets;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class HeaderFooterLocationWordParameterSpecification : ParameterSpecification
    {
        #region Overrides of ParameterSpecification

        public override Guid Id
        {
            get { return Guid.Parse("7D671F25-D247-40B3-8212-6DDCDBCF3884"); }
        }

        public override string Name
        {
            get { return "Pages"; }
        }

        public override string DisplayName
        {
            get { return "Pages"; }
        }

        public override string DefaultValue
        {
            // Three page kinds are joined into one string, each followed by ';', including a
            // trailing one after the last.
            get { return "First;Even;Odd;"; }
        }

        public override string Description
        {
            get { return "Specifies the kind of page(s) to which the content is applied."; }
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
