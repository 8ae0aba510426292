/*
 * Describes the required list of document inspectors, shown as a multi-select whose options come
 * from DocumentInspectorsPredefinedValueSet under the BoundedPredefinedAllowEdit restriction;
 * other properties are constants.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Tco.PredefinedValueSets;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class DocumentInspectorsParameterSpecification : ParameterSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("DD1E83F9-BAC2-446B-9F3D-C90409205AF0"); }
        }

        public override string Name
        {
            get { return "Document Inspectors"; }
        }

        public override string DisplayName
        {
            get { return "Document Inspectors"; }
        }

        public override string DefaultValue
        {
            // Required while defaulting to an empty string, so a chosen or entered value is
            // expected rather than the default.
            get { return string.Empty; }
        }

        public override string Description
        {
            get { return "The list of DocumentInspectors that will be included in the inspection, and displayed in the DocumentInspector dialog"; }
        }

        public override bool IsRequired
        {
            get { return true; }
        }

        public override UiDisplayMode DisplayMode
        {
            get { return UiDisplayMode.MultiSelect; }
        }

        public override Types.Api.ParameterValueRestriction ValueMode
        {
            get { return Types.Api.ParameterValueRestriction.BoundedPredefinedAllowEdit; }
        }

        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            // Builds a fresh DocumentInspectorsPredefinedValueSet each time and returns its
            // PredefinedValues; nothing is cached.
            get { return new DocumentInspectorsPredefinedValueSet().PredefinedValues; }
        }
    }
}
