/*
 * Defines the required LocationType parameter, displayed as Location Type: a fixed Guid, a default
 * of FileShare, Administrator display mode and a Fixed restriction whose choices come from
 * FileSourcePredefinedValueSet. The FileSource event property uses the same set type, so both take
 * their choices from one kind of list.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Ti.Parameters
{
    public class LocationTypeParameterSpecification : ParameterSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("cebbb572-4234-4068-b973-9b03c53f562f"); }
        }

        public override string Name
        {
            get { return "LocationType"; }
        }

        public override string DisplayName
        {
            get { return "Location Type"; }
        }

        public override string DefaultValue
        {
            // The default is the text FileShare, and this class does not check it against the
            // predefined values.
            get { return "FileShare"; }
        }

        public override string Description
        {
            get { return "Specifies the location type of destination."; }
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
            // Each read constructs a new FileSourcePredefinedValueSet and returns its list.
            get { return new FileSourcePredefinedValueSet().PredefinedValues; }
        }
    }
}
