/*
 * Declares an optional check-box switch that decides whether existing keywords are cleared before
 * new ones are added. It is limited to one value from TrueFalsePredefinedValueSet. Judging by the
 * descriptions, KeywordsTagParameterSpecification gives the keyword to add, while this switch
 * controls only the keywords already present.
 */
using System;
using System.Collections.Generic;

using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class KeywordsCleanParameterSpecification : ParameterSpecification
    {
        #region Overrides of ParameterSpecification

        public override Guid Id
        {
            get { return Guid.Parse("09C282A0-A04E-4277-89A8-9A3E550F691F"); }
        }

        public override string Name
        {
            get { return "Clear existing keywords"; }
        }

        public override string DisplayName
        {
            get { return "Clear Existing Keywords"; }
        }

        public override string DefaultValue
        {
            // With the default "False", existing keywords are kept and new ones are added to them
            // unless the template sets this to True.
            get { return "False"; }
        }

        public override string Description
        {
            get { return "Set to TRUE to clear existing keywords before adding new keywords. Set to FALSE to keep existing keywords."; }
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
