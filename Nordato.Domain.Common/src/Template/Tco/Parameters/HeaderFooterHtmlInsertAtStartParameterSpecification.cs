/*
 * Declares an optional check-box parameter that chooses whether a new header or footer goes before
 * or after an existing one. It accepts one value from TrueFalsePredefinedValueSet. It shares its
 * description, default and value set with HeaderFooterInsertAtStartParameterSpecification, but it
 * has its own Id and names, so the two are distinct parameters.
 */
using System;
using System.Collections.Generic;

using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class HeaderFooterHtmlInsertAtStartParameterSpecification : ParameterSpecification
    {
        #region Overrides of ParameterSpecification

        public override Guid Id
        {
            get { return Guid.Parse("2705207F-C0D7-4FCF-8CDB-0F673124B728"); }
        }

        public override string Name
        {
            // The Name uses a lower-case "start", while DisplayName capitalizes it.
            get { return "Insert at start"; }
        }

        public override string DisplayName
        {
            get { return "Insert at Start"; }
        }

        public override string DefaultValue
        {
            // Per the description, the default "True" places new content ahead of an existing
            // header or footer.
            get { return "True"; }
        }

        public override string Description
        {
            get { return "Set to TRUE to insert the header/footer before an existing header/footer. Set to FALSE to insert the header/footer after an existing header/footer."; }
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
            get { return new TrueFalsePredefinedValueSet().PredefinedValues; }
        }

        #endregion
    }
}
