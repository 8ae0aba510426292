/*
 * Describes the required ProcessorSelection parameter, a combo box with text input that picks the
 * external processor. It has an empty default and offers the Ionic and Vera choices. It is also
 * the base of the NoVera variant, which replaces only Id and PredefinedValues, so changes to the
 * other properties here carry over to that variant.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets.PredefinedValues;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class TCOExternalProcessingProcessorSelectionParameterSpecification : ParameterSpecification
    {
        public override Guid Id
        {
            // The subclass overrides this Id, so base and variant report different identities
            // while sharing the same Name.
            get { return Guid.Parse("B992C606-0D7F-42A4-B728-6586A7131CE6"); }
        }

        public override string Name
        {
            get { return "ProcessorSelection"; }
        }

        public override string DisplayName
        {
            get { return "Processor Name"; }
        }

        public override string DefaultValue
        {
            // The default is empty even though IsRequired is true, so this spec pre-selects no
            // processor.
            get { return String.Empty; }
        }

        public override string Description
        {
            get { return "External Processor to use."; }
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
                // Builds a new list on every read with Ionic first and Vera second. Callers can
                // alter the returned list without affecting later reads.
                return new List<PredefinedValueSpecification>
                {
                    new IonicPredefinedValueSpecification(),
                    new VeraPredefinedValueSpecification()
                };
            }
        }
    }
}
