/*
 * Defines the required Severity parameter of a flag record: a fixed Guid, matching Name and
 * DisplayName, a default of Information, Administrator display mode and a Fixed value restriction.
 * Its allowed values are read through PredefinedValues from FlagSeverityPredefinedValueSet. Apart
 * from that list, every getter returns a constant.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Ti.Parameters
{
    public class FlagSeverityParameterSpecification : ParameterSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("A69EB8C5-EF73-4E93-9B47-F7AEBBBD305F"); }
        }

        public override string Name
        {
            get { return "Severity"; }
        }

        public override string DisplayName
        {
            get { return "Severity"; }
        }

        public override string DefaultValue
        {
            // The default is held as text, and this class does not check it against the predefined
            // values.
            get { return "Information"; }
        }

        public override string Description
        {
            get { return "Severity field contents for the flag record."; }
        }

        public override bool IsRequired
        {
            get { return true; }
        }

        public override UiDisplayMode DisplayMode
        {
            get { return UiDisplayMode.Administrator; }
        }

        public override ParameterValueRestriction ValueMode
        {
            get { return ParameterValueRestriction.Fixed; }
        }

        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            // A new FlagSeverityPredefinedValueSet is constructed on each read, and its list is
            // returned without being cached here.
            get { return new FlagSeverityPredefinedValueSet().PredefinedValues; }
        }
    }
}
