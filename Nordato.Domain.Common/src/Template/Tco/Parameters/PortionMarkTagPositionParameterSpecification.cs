/*
 * Declares a required parameter for where the portion mark goes. It is shown as a check box and
 * limited to one value from PortionMarkTagPositionPredefinedValueSet. It pairs with
 * PortionMarkTagParameterSpecification, which holds the mark itself; this class only states the
 * position.
 */
using System;
using System.Collections.Generic;

using Nordato.Domain.Common.Template.Tco.PredefinedValueSets;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class PortionMarkTagPositionParameterSpecification : ParameterSpecification
    {
        #region Overrides of ParameterSpecification

        public override Guid Id
        {
            get { return Guid.Parse("8FA4B265-53EB-4D96-99F9-EC757BFD5D3C"); }
        }

        public override string Name
        {
            get { return "Portion Mark Position"; }
        }

        public override string DisplayName
        {
            get { return "Portion Mark Position"; }
        }

        public override string DefaultValue
        {
            // The default is the text "Pre". Because the parameter is both required and defaulted,
            // it always has a position to start from.
            get { return "Pre"; }
        }

        public override string Description
        {
            get { return "The position to place the Portion Mark"; }
        }

        public override bool IsRequired
        {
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
            get { return new PortionMarkTagPositionPredefinedValueSet().PredefinedValues; }
        }

        #endregion
    }
}
