/*
 * Describes a required text parameter for the error dialog about an uncorrectable error while
 * processing Office attachments.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Parameters
{
    public class ErrorDialogTextParameterSpecification : ParameterSpecification
    {
        public override Guid Id => Guid.Parse("A20F123F-14E6-41CE-A45B-1121A5334892");
        public override string Name => "ErrorDialogText";
        public override string DisplayName => "Error dialog text";
        /// <summary>
        /// The default text ends with a colon and is kept as a plain string.
        /// </summary>
        public override string DefaultValue => "An uncorrectable error occurred during the processing of the Office Attachments:";
        public override string Description => "Text for the error dialog.";
        public override bool IsRequired => true;
        public override UiDisplayMode DisplayMode => UiDisplayMode.Text;
        public override ParameterValueRestriction ValueMode => ParameterValueRestriction.Text;
        /// <summary>
        /// Each read builds a new empty list, so no predefined values are offered and a caller's
        /// changes to it do not persist.
        /// </summary>
        public override IList<PredefinedValueSpecification> PredefinedValues => new List<PredefinedValueSpecification>();
    }
}
