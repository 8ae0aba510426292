/*
 * Describes a required text parameter for the text of the progress dialog; its default is
 * "Processing. Please wait...".
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Parameters
{
    public class ProgressDialogTextParameterSpecification : ParameterSpecification
    {
        /// <summary>
        /// The Id is upper-case hex; Guid.Parse accepts it regardless of case and parses it again
        /// on every read.
        /// </summary>
        public override Guid Id => Guid.Parse("5127360B-3D33-409A-9B60-A79195CE283E");
        public override string Name => "ProgressDialogText";
        public override string DisplayName => "Progress dialog text";
        public override string DefaultValue => "Processing. Please wait...";
        public override string Description => "Text for the Progress Dialog";
        public override bool IsRequired => true;
        public override UiDisplayMode DisplayMode => UiDisplayMode.Text;
        public override ParameterValueRestriction ValueMode => ParameterValueRestriction.Text;
        /// <summary>
        /// Each read builds a new empty list, so no predefined values are offered.
        /// </summary>
        public override IList<PredefinedValueSpecification> PredefinedValues => new List<PredefinedValueSpecification>();
    }
}
