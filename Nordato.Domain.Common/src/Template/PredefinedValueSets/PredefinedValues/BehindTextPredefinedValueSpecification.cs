/*
 * Defines the "Behind text" value, the middle entry of WrappingStylePredefinedValueSet.
 */
using System;
using Nordato.Domain.Common.Template.PredefinedValueSets.PredefinedValues;

namespace Nordato.Domain.Common.Template.PredefinedValueSets.PredefinedValues
{
    public class BehindTextPredefinedValueSpecification : PredefinedValueSpecification
    {
        /// <summary>
        /// The literal is uppercase, and Guid.Parse accepts either case.
        /// </summary>
        public override Guid Id => Guid.Parse("FDC8A8CB-E563-4465-A57D-2D3222BAC3D4");
        public override string PredefinedValue => "Behind text";
    }
}
