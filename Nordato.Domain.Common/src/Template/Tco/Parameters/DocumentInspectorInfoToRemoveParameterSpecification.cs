/*
 * Describes the required list of document information items to remove, shown as a multi-select
 * whose options come from DocumentInfoToRemovePredefinedValueSet; every other property is a
 * constant.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Tco.PredefinedValueSets;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class DocumentInspectorInfoToRemoveParameterSpecification : ParameterSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("E4321CBF-6F20-440B-B35C-CDF92D0540E3"); }
        }

        public override string Name
        {
            get { return "Document Information to Remove"; }
        }

        public override string DisplayName
        {
            get { return "Document Information to Remove"; }
        }

        public override string DefaultValue
        {
            get { return string.Empty; }
        }

        public override string Description
        {
            get { return "The list of items that will be removed by the document inspector policy. Use Shift select to select multiple items."; }
        }

        public override bool IsRequired
        {
            get { return true; }
        }

        public override UiDisplayMode DisplayMode
        {
            get { return UiDisplayMode.MultiSelect; }
        }

        public override ParameterValueRestriction ValueMode
        {
            // Unlike DocumentInspectorsParameterSpecification, which pairs its multi-select with
            // BoundedPredefinedAllowEdit, this one uses FreeText while still offering predefined
            // options.
            get { return ParameterValueRestriction.FreeText; }
        }

        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            // A new DocumentInfoToRemovePredefinedValueSet is built on each read; its
            // PredefinedValues supply the multi-select options.
            get { return new DocumentInfoToRemovePredefinedValueSet().PredefinedValues; }
        }
    }
}
