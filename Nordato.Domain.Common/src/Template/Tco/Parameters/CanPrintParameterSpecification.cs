/*
 * Describes the optional PrintContent parameter, a true/false combo box that defaults to "False"
 * and accepts text input. It shares TrueFalsePredefinedValueSet with the copy flag. Its getters
 * are constants except PredefinedValues, which builds its set object on demand.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class CanPrintParameterSpecification : ParameterSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("092a542f-df7f-42fe-bd85-62889d55b122"); }
        }

        public override string Name
        {
            get { return "PrintContent"; }
        }

        public override string DisplayName
        {
            get { return "Print Content"; }
        }

        public override string DefaultValue
        {
            // The default is the string "False", not a bool. It is one of the text values of the
            // shared true/false set.
            get { return "False"; }
        }

        public override string Description
        {
            get { return "Allow users to print document content"; }
        }

        public override bool IsRequired { get { return false; } }

        public override UiDisplayMode DisplayMode { get { return UiDisplayMode.ComboBox; } }

        public override ParameterValueRestriction ValueMode
        {
            get { return ParameterValueRestriction.TextInput; }
        }

        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            // The choice set object is created anew on every read. It is the same kind the copy,
            // programmatic-access and remove-markings parameters use.
            get { return new TrueFalsePredefinedValueSet().PredefinedValues; }
        }
    }
}
