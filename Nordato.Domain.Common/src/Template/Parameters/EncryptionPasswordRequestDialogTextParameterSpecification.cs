/*
 * Describes a required text parameter for the dialog that asks the user for the password used to
 * encrypt the attachments.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Parameters
{
    public class EncryptionPasswordRequestDialogTextParameterSpecification : ParameterSpecification
    {
        /// <summary>
        /// The Id is upper-case hex, which Guid.Parse reads regardless of case, re-parsing on every
        /// access.
        /// </summary>
        public override Guid Id => Guid.Parse("5F931AC0-761B-46E2-9CF0-61E8AD9FC1E5");
        public override string Name => "EncryptionPasswordRequestDialogText";
        public override string DisplayName => "Encryption Password Request dialog text";
        public override string DefaultValue => "Provide password to encrypt the attachments";
        public override string Description => "Text for the Encryption Password request dialog";
        public override bool IsRequired => true;
        public override UiDisplayMode DisplayMode => UiDisplayMode.Text;
        public override ParameterValueRestriction ValueMode => ParameterValueRestriction.Text;
        /// <summary>
        /// Each read returns a new empty list, so the text is free-form and has no predefined
        /// choices.
        /// </summary>
        public override IList<PredefinedValueSpecification> PredefinedValues => new List<PredefinedValueSpecification>();
    }
}
