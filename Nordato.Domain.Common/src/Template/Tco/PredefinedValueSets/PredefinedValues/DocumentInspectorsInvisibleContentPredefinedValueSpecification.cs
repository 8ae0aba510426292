/*
 * Supplies the predefined choice "Invisible Content" with a fixed Guid. Both properties are
 * constant getters, so instances are interchangeable.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.PredefinedValueSets.PredefinedValues
{
    public class DocumentInspectorsInvisibleContentPredefinedValueSpecification : PredefinedValueSpecification
    {
        public override Guid Id {
            get { return Guid.Parse("087E6241-A19E-491C-AEFA-54F800A868C5");}
        }

        public override string PredefinedValue
        {
            get { return "Invisible Content"; }            
        }
    }
}
