/*
 * Declares the required processor-selection parameter of the external-processing action. It is a
 * drop-down restricted to a predefined list that currently holds one entry. That same entry also
 * supplies the default value.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets.PredefinedValues;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Ti.Parameters
{
    public class TiExternalProcessingProcessorSelectionParameterSpecification : ParameterSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("6C85882A-6CB1-49A2-A281-84C5AC4ED541"); }
        }

        public override String Name
        {
            get { return "ProcessorSelection"; }
        }

        public override String DisplayName
        {
            get { return "Processor Name"; }
        }

        public override String DefaultValue
        {
            // The default is read from a new instance of the same class that forms the only list
            // entry. The default therefore always equals the one selectable value, even if that
            // value's text changes.
            get { return new IonicPredefinedValueSpecification().PredefinedValue; }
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
            get { return UiDisplayMode.DropDown; }
        }


        public override Types.Api.ParameterValueRestriction ValueMode
        {
            get { return ParameterValueRestriction.Predefined; }
        }

        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            get
            {
                // A single new entry is created on each read. Adding another processor means
                // adding its predefined value class to this list.
                return new List<PredefinedValueSpecification>
                {

                    new IonicPredefinedValueSpecification()
                };
            }
        }
    }
}
