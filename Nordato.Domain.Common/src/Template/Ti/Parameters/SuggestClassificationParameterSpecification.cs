/*
 * Declares the required SuggestClassification switch of the Set Classification action. It is shown
 * as a drop-down limited to the true/false values, and its default is "False". When true, per its
 * description, the classification is only recorded as a suggestion in the inventory database and
 * is not written to the file.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Ti.Parameters
{
    public class SuggestClassificationParameterSpecification: ParameterSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("205871E0-DAF4-4C9D-97C3-0C162B0355FE"); }
        }

        public override String Name
        {
            get { return "SuggestClassification"; }
        }

        public override String DisplayName
        {
            get { return "Suggest Classification"; }
        }

        public override String DefaultValue
        {
            // The default is the string "False" rather than a bool, because DefaultValue is typed
            // as String. With the default, the classification is written to the file.
            get { return "False"; }
        }

        public override String Description
        {
            get { return "Set to True to record the classification in the file inventory database in the suggested classification field but not write to the file."; }
        }

        public override Boolean IsRequired
        {
            get { return true; }
        }

        public override UiDisplayMode DisplayMode
        {
            get { return UiDisplayMode.DropDown; }
        }

        public override ParameterValueRestriction ValueMode
        {
            get { return ParameterValueRestriction.Predefined; }
        }

        /// <summary>
        /// A new TrueFalsePredefinedValueSet is built on each read. ValueMode Predefined keeps the
        /// input to these values.
        /// </summary>
        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            get { return new TrueFalsePredefinedValueSet().PredefinedValues; }
        }
    }
}
