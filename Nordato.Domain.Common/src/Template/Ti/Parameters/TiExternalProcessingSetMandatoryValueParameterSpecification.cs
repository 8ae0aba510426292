/*
 * Declares the optional free-text settings parameter of the external-processing action. It is
 * shown as a multi-line box with an empty default and no value restriction. Its Name contains
 * spaces, unlike most parameter names.
 */
using System;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Ti.Parameters
{
    public class TiExternalProcessingSetMandatoryValueParameterSpecification : ParameterSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("6003EE3D-6F88-4A83-B8C2-56ABFF10969C"); }
        }

        public override String Name
        {
            get { return "Parameters to set"; }
        }

        public override String DisplayName
        {
            get { return "Parameters to Set"; }
        }

        public override String DefaultValue
        {
            get { return string.Empty; }
        }

        public override string Description
        {
            // The \n escapes put each example on its own line. Per this format, "Color=Red" sets
            // one value, while "Tags=A;B" gives the name Tags the two values A and B, separated by
            // a semicolon.
            get { return "The parameters to set. Name and Value are required in the following format:\nName1=Value\nName2=Value1;Value2"; }
        }
        public override bool IsRequired
        {
            get { return false; }
        }

        public override UiDisplayMode DisplayMode
        {
            get { return UiDisplayMode.MultiLineText; }
        }


        public override Types.Api.ParameterValueRestriction ValueMode
        {
            get { return ParameterValueRestriction.None; }
        }
    }
}
