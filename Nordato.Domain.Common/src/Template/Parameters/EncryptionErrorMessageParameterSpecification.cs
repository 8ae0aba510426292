/*
 * Describes a required text parameter for the dialog text shown when an attachment fails to
 * encrypt. It has the same modes and the same empty predefined list as
 * DecryptionErrorMessageParameterSpecification.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Parameters
{
    public class EncryptionErrorMessageParameterSpecification : ParameterSpecification
    {
        public override Guid Id => Guid.Parse("FA30C014-86C5-4B7F-9290-4459458E6741");
        public override string Name => "EncryptionErrorMessage";
        public override string DisplayName => "Encryption Fail dialog text";
        public override string DefaultValue => "Attachment failed to encrypt";
        public override string Description => "Dialog text for Encryption error";
        public override bool IsRequired => true;
        public override UiDisplayMode DisplayMode => UiDisplayMode.Text;
        public override ParameterValueRestriction ValueMode => ParameterValueRestriction.Text;
        /// <summary>
        /// A new empty list is built on each read, so no predefined values are offered.
        /// </summary>
        public override IList<PredefinedValueSpecification> PredefinedValues => new List<PredefinedValueSpecification>();
    }
}
