/*
 * Declares the required on/off switch that decides whether the content background is filled. It is
 * shown as a check box and limited to one value from TrueFalsePredefinedValueSet. By name and
 * description it pairs with FillColorParameterSpecification, which gives the color.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class FillParameterSpecification : ParameterSpecification
    {
        #region Overrides of ParameterSpecification

        public override Guid Id
        {
            get { return Guid.Parse("86B4A09F-7AEC-4043-9870-6F9622060585"); }
        }

        public override string Name
        {
            get { return "Background Fill"; }
        }

        public override string DisplayName
        {
            get { return "Background Fill"; }
        }

        public override string DefaultValue
        {
            // With the default "False", the background is not filled unless the value is changed.
            get { return "False"; }
        }

        public override string Description
        {
            get { return "Specifies whether to fill the content background or not."; }
        }

        public override bool IsRequired
        {
            // This switch is required even though it has a default, unlike the insert-at-start and
            // clear-keywords check boxes, which are optional.
            get { return true; }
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
