/*
 * Describes an optional check-box parameter that switches an outside border on a tag in the
 * message body. Its value is limited to the Yes/No set, with default "No".
 */
using System;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;
using System.Collections.Generic;

namespace Nordato.Domain.Common.Template.Parameters
{
    public class OutsideBorderParameterSpecification : ParameterSpecification
    {
        public override Guid Id => Guid.Parse("d2f74ef5-ea58-49b7-a5ca-748edeb47e80");
        public override string Name => "OutsideBorder";
        public override string DisplayName => "Border";
        public override string DefaultValue => "No";
        /// <summary>
        /// Here IsRequired comes before Description; the order of overrides has no effect in C#.
        /// </summary>
        public override bool IsRequired => false;
        public override string Description => "Outside border on tag in message body";
        public override UiDisplayMode DisplayMode => UiDisplayMode.CheckBox;
        public override ParameterValueRestriction ValueMode => ParameterValueRestriction.PredefinedValuesOnly;
        /// <summary>
        /// Each read creates a new YesNoPredefinedValueSet and returns its PredefinedValues.
        /// </summary>
        public override IList<PredefinedValueSpecification> PredefinedValues => new YesNoPredefinedValueSet().PredefinedValues;
    }
}
