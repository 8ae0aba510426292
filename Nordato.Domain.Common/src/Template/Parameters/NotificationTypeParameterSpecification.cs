/*
 * Describes a required check-box parameter that chooses the system notification type. It has a
 * single predefined value and a default of "DXL".
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;
using Nordato.Domain.Common.Template.PredefinedValueSets.PredefinedValues;


namespace Nordato.Domain.Common.Template.Parameters
{
    public class NotificationTypeParameterSpecification : ParameterSpecification
    {
        public override Guid Id => Guid.Parse("1838a5e7-b652-46bc-9b87-9d54d2d61e66");
        public override string Name => "Notification Type";
        public override string DisplayName => "Notification Type";
        public override string DefaultValue => "DXL";
        public override string Description => $"Specify the system notification type for this action.";
        public override bool IsRequired => true;
        public override UiDisplayMode DisplayMode => UiDisplayMode.CheckBox;
        public override ParameterValueRestriction ValueMode => ParameterValueRestriction.PredefinedValuesOnly;
        /// <summary>
        /// Each read builds a new list holding one DxlPredefinedValueSpecification, so DXL is the
        /// only predefined value offered under PredefinedValuesOnly.
        /// </summary>
        public override IList<PredefinedValueSpecification> PredefinedValues => new List<PredefinedValueSpecification>() {new DxlPredefinedValueSpecification()};
    }
}
