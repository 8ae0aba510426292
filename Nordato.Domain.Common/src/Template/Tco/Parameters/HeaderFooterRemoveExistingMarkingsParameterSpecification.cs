/*
 * Describes the optional Remove Markings flag, a true/false combo box that defaults to "False".
 * Its description says that setting it to TRUE removes existing header or footer content from
 * other sources. The flag's only behaviour in this class is its metadata and a choice set built on
 * demand.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class HeaderFooterRemoveExistingMarkingsParameterSpecification : ParameterSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("23F594CA-186B-4ABB-9689-73681D87E78E"); }
        }

        public override string Name
        {
            // The key contains a space and is identical to the display name, like the PowerPoint
            // position keys.
            get { return "Remove Markings"; }
        }

        public override string DisplayName
        {
            get { return "Remove Markings"; }
        }

        public override string DefaultValue
        {
            get { return "False"; }
        }

        public override string Description
        {
            // The description spells TRUE in capitals, while the default and the shared choice set
            // use "False"-style casing.
            get { return "Set to TRUE to remove existing non-NORDATO header/footer"; }
        }

        public override bool IsRequired { get { return false; } }

        public override UiDisplayMode DisplayMode { get { return UiDisplayMode.ComboBox; } }

        public override ParameterValueRestriction ValueMode
        {
            get { return ParameterValueRestriction.TextInput; }
        }

        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            // A TrueFalsePredefinedValueSet is constructed on each read, the same set the copy and
            // print flags draw from.
            get { return new TrueFalsePredefinedValueSet().PredefinedValues; }
        }
    }
}
