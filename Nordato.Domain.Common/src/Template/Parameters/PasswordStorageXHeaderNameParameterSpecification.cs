/*
 * Describes an optional text parameter that names the x-header into which, per its description,
 * the encryption password is written. That password is encrypted with the key from
 * PasswordStorageXHeaderEncryptionKeyParameterSpecification.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Parameters
{
    public class PasswordStorageXHeaderNameParameterSpecification : ParameterSpecification
    {
        public override Guid Id => Guid.Parse("886C35FF-B86D-4F8E-A26E-51FAF7E36F4F");
        public override string Name => "PasswordStorageXHeaderName";
        public override string DisplayName => "Password Storage X-Header Name";
        /// <summary>
        /// Unlike the key, whose default is empty, this parameter defaults to a non-empty header
        /// name.
        /// </summary>
        public override string DefaultValue => "X-Nordato-OfficeAttachmentPassword";
        public override string Description => "When set, a named x-header will be added to the message with the Encryption password used, encrypted using the key below";
        public override bool IsRequired => false;
        public override UiDisplayMode DisplayMode => UiDisplayMode.Text;
        public override ParameterValueRestriction ValueMode => ParameterValueRestriction.Text;
        /// <summary>
        /// Each read returns a new empty list, so the header name is free text.
        /// </summary>
        public override IList<PredefinedValueSpecification> PredefinedValues => new List<PredefinedValueSpecification>();
    }
}
