/*
 * Declares the required switch that turns a solid outline around the content area on or off. It is
 * shown as a check box and limited to one value from TrueFalsePredefinedValueSet. Per their
 * descriptions, OutlineColorParameterSpecification and OutlineWidthParameterSpecification apply
 * only when this switch is enabled.
 */
using System;
using System.Collections.Generic;

using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class OutlineParameterSpecification : ParameterSpecification
    {
        #region Overrides of ParameterSpecification

        public override Guid Id
        {
            get { return Guid.Parse("AD89145E-A79B-4690-98E7-B4DC6BC818C6"); }
        }

        public override string Name
        {
            get { return "Outline"; }
        }

        public override string DisplayName
        {
            get { return "Content Area Outline"; }
        }

        public override string DefaultValue
        {
            // With the default "False", the content area has no outline.
            get { return "False"; }
        }

        public override string Description
        {
            get { return "Specifies whether to outline the content area with a solid line."; }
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
            get { return new TrueFalsePredefinedValueSet().PredefinedValues; }
        }

        #endregion
    }
}
