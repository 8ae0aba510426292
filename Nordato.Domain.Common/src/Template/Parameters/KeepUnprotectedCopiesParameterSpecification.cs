/*
 * Describes a required check-box parameter whose description says that, when "Yes", it re-attaches
 * unprotected copies of the attachments using a separately defined extension. Its value is limited
 * to the Yes/No predefined set.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Parameters
{
    public class KeepUnprotectedCopiesParameterSpecification : ParameterSpecification
    {
        public override Guid Id => Guid.Parse("C990B534-6DFE-4B98-A8E3-BD5DD13E4989");
        public override string Name => "KeepUnprotectedCopies";
        public override string DisplayName => "Keep Unprotected Copies";
        /// <summary>
        /// The default is "No", in the Yes/No form of the set below, rather than the "False" used
        /// by the true/false check boxes.
        /// </summary>
        public override string DefaultValue => "No";
        public override string Description => "When 'Yes', re-attach the unprotected copies of the attachments with the Extension defined below";
        public override bool IsRequired => true;
        public override UiDisplayMode DisplayMode => UiDisplayMode.CheckBox;
        public override ParameterValueRestriction ValueMode => ParameterValueRestriction.PredefinedValuesOnly;
        /// <summary>
        /// Each read creates a new YesNoPredefinedValueSet and returns its PredefinedValues.
        /// </summary>
        public override IList<PredefinedValueSpecification> PredefinedValues => new YesNoPredefinedValueSet().PredefinedValues;
    }
}
