/*
 * Declares an optional check-box parameter that says whether an inserted header or footer goes
 * before (True) or after (False) an existing one. It accepts one pick from
 * TrueFalsePredefinedValueSet. Its Name and DisplayName differ, so the label a user sees is not
 * the Name string.
 */
using System;
using System.Collections.Generic;

using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class HeaderFooterInsertAtStartParameterSpecification : ParameterSpecification
    {
        #region Overrides of ParameterSpecification

        public override Guid Id
        {
            get { return Guid.Parse("D546933F-11EF-464E-8F09-0C71DC323500"); }
        }

        public override string Name
        {
            get { return "Header/Footer insert at start"; }
        }

        public override string DisplayName
        {
            get { return "Word Insert at Start"; }
        }

        public override string DefaultValue
        {
            // With the default "True", content is inserted before existing content unless the
            // template changes the value.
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
            // The allowed values come from the same TrueFalsePredefinedValueSet used by the other
            // insert-at-start, fill, outline and clear-keywords parameters.
            get { return new TrueFalsePredefinedValueSet().PredefinedValues; }
        }

        #endregion
    }
}
