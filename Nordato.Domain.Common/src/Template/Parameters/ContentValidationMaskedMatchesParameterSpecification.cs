/*
 * Describes a required text parameter that its description says is set from the MaskedMatches
 * property of the Content Validation dynamic property; it defaults to an empty string.
 */
using System;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Parameters
{
    public class ContentValidationMaskedMatchesParameterSpecification : ParameterSpecification
    {
        /// <summary>
        /// Id runs Guid.Parse on each read of this literal, so every read returns an equal Guid.
        /// </summary>
        public override Guid Id => Guid.Parse("6D4F94ED-5087-40A3-A9E9-CBDB532289CA");
        public override string Name => "MaskedMatches";
        public override string DisplayName => "MaskedMatches";
        public override string DefaultValue => string.Empty;
        public override string Description => "Set to the 'MaskedMatches' property of the Content Validation Dynamic Property";
        public override bool IsRequired => true;
        public override UiDisplayMode DisplayMode => UiDisplayMode.Text;
        public override ParameterValueRestriction ValueMode => ParameterValueRestriction.Text;
    }
}
