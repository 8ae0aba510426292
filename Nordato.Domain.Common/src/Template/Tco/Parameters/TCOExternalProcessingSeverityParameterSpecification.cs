/*
 * Describes the required Severity parameter, labelled Failure Behavior. It chooses what happens
 * when external processing fails: log only, warn the user, or warn and block saving. It is a combo
 * box with text input that defaults to "Warn" and offers three policy-warning choices built on
 * demand.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets.PredefinedValues;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class TCOExternalProcessingSeverityParameterSpecification : ParameterSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("C9D2C686-08FA-4643-B9B0-397539EB9E77"); }
        }

        public override string Name
        {
            get { return "Severity"; }
        }

        public override string DisplayName
        {
            get { return "Failure Behavior"; }
        }

        public override string DefaultValue
        {
            // The default is the literal "Warn". Whether it matches the warn choice's
            // PredefinedValue depends on PolicyWarningWarnPredefinedValueSpecification, since no
            // check ties the two together here.
            get { return "Warn"; }
        }

        public override string Description
        {
            // The three behaviours named here, log only, warn, and warn and prevent save, appear
            // in the same order as the list below.
            get { return "Behavior if processing fails. Log only, warn the user, or warn and prevent the document from being saved"; }
        }

        public override bool IsRequired
        {
            get { return true; }
        }

        public override UiDisplayMode DisplayMode
        {
            get { return UiDisplayMode.ComboBox; }
        }

        public override ParameterValueRestriction ValueMode
        {
            get { return ParameterValueRestriction.TextInput; }
        }

        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            get
            {
                // Each read builds a new list of three choices, ordered log only, warn, prevent,
                // which is the order a combo box would show them. The list is not cached.
                return new List<PredefinedValueSpecification>
                {
                    new PolicyWarningLogOnlyPredefinedValueSpecification(),
                    new PolicyWarningWarnPredefinedValueSpecification(),
                    new PolicyWarningPreventPredefinedValueSpecification()
                };
            }
        }
    }
}
