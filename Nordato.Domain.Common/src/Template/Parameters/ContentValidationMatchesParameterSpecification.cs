/*
 * Describes a required text parameter that its description says is set from the Matches property
 * of the Content Validation dynamic property. It differs from
 * ContentValidationMaskedMatchesParameterSpecification only in Id, Name, DisplayName and
 * Description.
 */
using System;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Parameters
{
    public class ContentValidationMatchesParameterSpecification : ParameterSpecification
    {
        public override Guid Id => Guid.Parse("830E834F-629B-438B-A8A3-EFB69A078B76");
        public override string Name => "Matches";
        public override string DisplayName => "Matches";
        public override string DefaultValue => string.Empty;
        public override string Description => "Set to the 'Matches' property of the Content Validation Dynamic Property";
        public override bool IsRequired => true;
        public override UiDisplayMode DisplayMode => UiDisplayMode.Text;
        public override ParameterValueRestriction ValueMode => ParameterValueRestriction.Text;
    }
}
