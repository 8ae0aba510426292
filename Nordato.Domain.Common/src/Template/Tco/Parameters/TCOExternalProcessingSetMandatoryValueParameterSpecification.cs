/*
 * Describes the optional "Parameters to set" field, a value-only Sentence entry with an empty
 * default. It holds name/value assignments written in the format its description shows.
 */
using System;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class TCOExternalProcessingSetMandatoryValueParameterSpecification : ParameterSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("87E3B6F6-2D61-4747-B67B-0ECC3AF093B1"); }
        }

        public override string Name
        {
            // The key contains spaces and differs from DisplayName only in the capital S.
            get { return "Parameters to set"; }
        }

        public override string DisplayName
        {
            get { return "Parameters to Set"; }
        }

        public override string DefaultValue
        {
            get { return String.Empty; }
        }

        public override string Description
        {
            // The description gives one Name=Value pair per line, with several values for one name
            // joined by semicolons, as in Name2=Value1;Value2. This class only documents the
            // format and does no splitting.
            get { return "The parameters to set. Name and Value are required in the following format:\nName1=Value\nName2=Value1;Value2"; }
        }

        public override bool IsRequired
        {
            get { return false; }
        }

        public override UiDisplayMode DisplayMode
        {
            get { return UiDisplayMode.Sentence; }
        }

        public override ParameterValueRestriction ValueMode
        {
            get { return ParameterValueRestriction.ValueOnly; }
        }
    }
}
