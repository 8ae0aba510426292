/*
 * Describes the optional AccessContentProgrammatically parameter, a true/false combo box with text
 * input and choices from TrueFalsePredefinedValueSet. Its description says that a false value
 * blocks macros and add-ins, including classification on the document. Every getter is constant
 * apart from the set built on each read of PredefinedValues.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class CanProgramParameterSpecification : ParameterSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("abb78855-8677-40b7-a4a0-e2a5de9a282d"); }
        }

        public override string Name
        {
            get { return "AccessContentProgrammatically"; }
        }

        public override string DisplayName
        {
            get { return "Access Content programmatically"; }
        }

        public override string DefaultValue
        {
            // Among the true/false flags in this group, it is the only one whose default is
            // "True"; copy, print and remove-markings default to "False".
            get { return "True"; }
        }

        public override string Description
        {
            // The description warns that false also blocks classification. That wording is the
            // only place this side effect is stated.
            get { return "Allow users to access content programmatically. Setting to false prevents the use of macros or add-ins, including classification on this document."; }
        }

        public override bool IsRequired { get { return false; } }

        public override UiDisplayMode DisplayMode { get { return UiDisplayMode.ComboBox; } }

        public override ParameterValueRestriction ValueMode
        {
            get { return ParameterValueRestriction.TextInput; }
        }

        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            get { return new TrueFalsePredefinedValueSet().PredefinedValues; }
        }
    }
}
