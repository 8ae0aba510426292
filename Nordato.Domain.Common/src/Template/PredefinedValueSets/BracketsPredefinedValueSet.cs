/*
 * Lists the three bracket styles, parenthesis, square bracket and curly braces, in that order.
 */
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets.PredefinedValues;

namespace Nordato.Domain.Common.Template.PredefinedValueSets
{
    public class BracketsPredefinedValueSet : PredefinedValueSet
    {
        /// <summary>
        /// A new list and new value objects are created on every read, and the list order is the
        /// order written here.
        /// </summary>
        public override IList<PredefinedValueSpecification> PredefinedValues => new List<PredefinedValueSpecification>
        {
            new ParenthesisPredefinedValueSpecification(),
            new SquareBracketPredefinedValueSpecification(),
            new CurlyBracesPredefinedValueSpecification()
        };
    }
}
