/*
 * Describes a required text parameter for the label of the encryption password field in a dialog;
 * its default is "Encrypt password".
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Parameters
{
    public class EncryptPasswordTextParameterSpecification : ParameterSpecification
    {
        public override Guid Id => Guid.Parse("8142E05A-C7E0-4BB5-BCA3-BF2550E18A15");
        public override string Name => "EncryptPasswordText";
        public override string DisplayName => "Encrypt Password dialog text";
        public override string DefaultValue => "Encrypt password";
        public override string Description => "Dialog text for Encryption password field";
        public override bool IsRequired => true;
        public override UiDisplayMode DisplayMode => UiDisplayMode.Text;
        public override ParameterValueRestriction ValueMode => ParameterValueRestriction.Text;
        /// <summary>
        /// Each read returns a fresh empty list. Callers therefore see no predefined values and can
        /// change the result without affecting this specification.
        /// </summary>
        public override IList<PredefinedValueSpecification> PredefinedValues => new List<PredefinedValueSpecification>();
    }
}
