/*
 * Describes the required Apply To parameter, shown as a dropdown whose choices come from
 * HeaderFooterPredefinedValueSet under the BoundedPredefinedAllowEdit restriction; the other
 * properties are constants.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Shared.PredefinedValueSets;
using Nordato.Domain.Types;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class ApplyToParameterSpecification : ParameterSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("4A032CA0-BF83-432F-91BC-37F987BDE000"); }
        }

        public override string Name
        {
            get { return "Apply To"; }
        }

        public override string DisplayName
        {
            get { return "Apply To"; }
        }

        public override string DefaultValue
        {
            // The default is the text "Header"; the dropdown choices themselves come from
            // PredefinedValues below.
            get { return "Header"; }
        }

        public override string Description
        {
            get { return "Specifies where the content is applied to, whether at the header, footer or both"; }
        }

        public override bool IsRequired
        {
            get { return true; }
        }

        public override UiDisplayMode DisplayMode
        {
            get { return UiDisplayMode.Dropdown; }
        }

        public override Types.Api.ParameterValueRestriction ValueMode
        {
            get { return Types.Api.ParameterValueRestriction.BoundedPredefinedAllowEdit; }
        }

        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            // Each read builds a new HeaderFooterPredefinedValueSet and returns its
            // PredefinedValues; nothing is cached in this class.
            get { return new HeaderFooterPredefinedValueSet().PredefinedValues; }
        }
    }
}
