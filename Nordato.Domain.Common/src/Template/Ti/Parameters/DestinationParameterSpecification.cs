/*
 * Defines the required Destination parameter entirely through constant getters: a fixed Guid, the
 * same text for Name and DisplayName, an empty default, Advanced display mode and free-form
 * values. There are no fields and no state, so any two instances behave the same.
 */
using System;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Ti.Parameters
{
    public class DestinationParameterSpecification : ParameterSpecification
    {
        public override Guid Id
        {
            // The string is parsed again on every read, but it always yields the same Guid value.
            get { return Guid.Parse("e05e2360-07d0-4c32-a7fb-9b10b14b85f6"); }
        }

        public override string Name
        {
            get { return "Destination"; }
        }

        public override string DisplayName
        {
            get { return "Destination"; }
        }

        public override string DefaultValue
        {
            // The default is empty even though IsRequired returns true.
            get { return string.Empty; }
        }

        public override string Description
        {
            get { return "Specifies the new location of the file."; }
        }

        public override bool IsRequired
        {
            get { return true; }
        }

        public override UiDisplayMode DisplayMode
        {
            get { return UiDisplayMode.Advanced; }
        }

        public override ParameterValueRestriction ValueMode
        {
            get { return ParameterValueRestriction.Free; }
        }
    }
}
