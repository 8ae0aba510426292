/*
 * Describes a required true/false parameter that forces protected files (pfile) to be created even
 * for RMS aware applications. Its default is the string "False", its offered values come from
 * TrueFalsePredefinedValueSet, its value mode is Specified and its display mode is Single. Every
 * member returns a fixed value, except PredefinedValues, which builds a new value set on each
 * read.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Tcd.Parameters
{
    public class ForceProtectedFileGenerationParameterSpecification : ParameterSpecification
    {
        public override Guid Id { get { return Guid.Parse("b436e24f-caeb-4623-94e6-de7f9e54cae2"); } }
        public override string Name { get { return "ForceProtectedFileGeneration"; } }
        public override string DisplayName { get { return "Force Pfile Creation"; } }
        /// <summary>
        /// The default is a string, not a bool, matching the string form the other text members
        /// use.
        /// </summary>
        public override string DefaultValue { get { return "False"; } }

        public override string Description
        {
            get { return "Always create protected files (pfile) even for RMS aware applications."; }
        }

        /// <summary>
        /// Required even though it has a default, so a value is always present through DefaultValue
        /// when none is chosen.
        /// </summary>
        public override bool IsRequired { get { return true; } }
        public override UiDisplayMode DisplayMode { get { return UiDisplayMode.Single; } }
        public override ParameterValueRestriction ValueMode { get { return ParameterValueRestriction.Specified; } }

        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            get
            {
                // A new TrueFalsePredefinedValueSet is made on each read; nothing is cached on
                // this instance.
                return new TrueFalsePredefinedValueSet().PredefinedValues;
            }
        }
    }
}
