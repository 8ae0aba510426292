/*
 * Describes an optional text parameter for the key its description says encrypts the encryption
 * password written to an x-header. The header name is the one given by
 * PasswordStorageXHeaderNameParameterSpecification.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Parameters
{
    public class PasswordStorageXHeaderEncryptionKeyParameterSpecification : ParameterSpecification
    {
        public override Guid Id => Guid.Parse("D6CA9A7B-DC6A-4DBB-A8FB-427F6813D39A");
        public override string Name => "PasswordStorageXHeaderEncryptionKey";
        public override string DisplayName => "Password Storage X-Header Encryption Key";
        /// <summary>
        /// The empty default "" equals string.Empty. Per the description, the x-header is added
        /// only when a key is set here.
        /// </summary>
        public override string DefaultValue => "";
        public override string Description => "When set, the above-named x-header will be added to the message with the Encryption password used, encrypted using this key";
        public override bool IsRequired => false;
        public override UiDisplayMode DisplayMode => UiDisplayMode.Text;
        public override ParameterValueRestriction ValueMode => ParameterValueRestriction.Text;
        /// <summary>
        /// Each read returns a new empty list, so the key is free text.
        /// </summary>
        public override IList<PredefinedValueSpecification> PredefinedValues => new List<PredefinedValueSpecification>();
    }
}
