/*
 * Defines the required Title parameter of a flag record: a fixed Guid, the same Name and
 * DisplayName, an empty default, Required display mode and free-form text. All getters return
 * constants.
 */
using System;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Ti.Parameters
{
    public class FlagTitleParameterSpecification : ParameterSpecification
    {
        public override Guid Id
        {
            // The Guid is parsed on every read, and the result never changes.
            get { return Guid.Parse("AECADC05-CF6C-43F3-81BB-E13111D0D6F4"); }
        }

        public override string Name
        {
            get { return "Title"; }
        }

        public override string DisplayName
        {
            get { return "Title"; }
        }

        public override string DefaultValue
        {
            // The default is empty even though IsRequired is true and the display mode is
            // Required.
            get { return string.Empty; }
        }

        public override string Description
        {
            get { return "Title field contents for the flag record."; }
        }

        public override bool IsRequired
        {
            get { return true; }
        }

        public override UiDisplayMode DisplayMode
        {
            get { return UiDisplayMode.Required; }
        }

        public override ParameterValueRestriction ValueMode
        {
            get { return ParameterValueRestriction.Free; }
        }
    }
}
