/*
 * Describes a required text parameter for the dialog prompt that asks the user for passwords to
 * validate; its default is "Provide password(s) to validate".
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Parameters
{
    public class DecryptionPasswordRequestDialogTextParameterSpecification : ParameterSpecification
    {
        /// <summary>
        /// The Id is upper-case hex, which Guid.Parse accepts without regard to case. The parse
        /// runs again on every read.
        /// </summary>
        public override Guid Id => Guid.Parse("F0237B22-B113-4149-BB3F-63E9BBAA490B");
        public override string Name => "DecryptionPasswordRequestDialogText";
        public override string DisplayName => "Validate Password Request dialog text";
        public override string DefaultValue => "Provide password(s) to validate";
        public override string Description => "Dialog text to request passwords to validate";
        public override bool IsRequired => true;
        public override UiDisplayMode DisplayMode => UiDisplayMode.Text;
        public override ParameterValueRestriction ValueMode => ParameterValueRestriction.Text;
        /// <summary>
        /// Each read builds a new empty list, so this parameter offers no predefined values.
        /// </summary>
        public override IList<PredefinedValueSpecification> PredefinedValues => new List<PredefinedValueSpecification>();
    }
}
