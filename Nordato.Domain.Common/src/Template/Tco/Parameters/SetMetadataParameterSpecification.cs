/*
 * Describes a required metadata parameter edited in a key-value text area and kept as free text;
 * every property returns a constant.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class SetMetadataParameterSpecification : ParameterSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("A025A1C7-710F-4CF3-8B67-F8B07CBC2772"); }
        }

        public override string Name
        {
            get { return "Metadata to set"; }
        }

        public override string DisplayName
        {
            get { return "Metadata to set"; }
        }

        public override string DefaultValue
        {
            get { return string.Empty; }
        }

        public override string Description
        {
            // The description embeds newline escapes so it reads as separate lines such as
            // Key1=Value1 then Key2=Value2; this class does not parse or validate the pairs.
            get { return "The metadata value to set. Key and Value are required in the following format:\nKey1=Value1\nKey2=Value2"; }
        }

        public override bool IsRequired
        {
            get { return true; }
        }

        public override Types.UiDisplayMode DisplayMode
        {
            get { return Types.UiDisplayMode.KeyValueTextArea; }
        }

        public override Types.Api.ParameterValueRestriction ValueMode
        {
            get { return Types.Api.ParameterValueRestriction.FreeText; }
        }
    }
}
