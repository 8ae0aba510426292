/*
 * Describes a required text parameter for the dialog text shown when an attachment password fails
 * to validate; its default is a fixed English sentence.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Parameters
{
    public class DecryptionErrorMessageParameterSpecification : ParameterSpecification
    {
        public override Guid Id => Guid.Parse("CE104A80-EA82-4472-BBE4-93BE8A6FE4F4");
        public override string Name => "DecryptionErrorMessage";
        public override string DisplayName => "Validation Fail dialog text";
        public override string DefaultValue => "Attachment password failed to validate";
        public override string Description => "Dialog text for Password Validation error";
        public override bool IsRequired => true;
        public override UiDisplayMode DisplayMode => UiDisplayMode.Text;
        public override ParameterValueRestriction ValueMode => ParameterValueRestriction.Text;
        /// <summary>
        /// Each read returns a new empty list, so no predefined values are offered. Changes made to
        /// a returned list are not seen by later reads.
        /// </summary>
        public override IList<PredefinedValueSpecification> PredefinedValues => new List<PredefinedValueSpecification>();
    }
}
