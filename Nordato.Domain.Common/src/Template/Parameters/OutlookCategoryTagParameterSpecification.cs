/*
 * Describes a required plain-text parameter for the content of a category tag, with an empty
 * default. Unlike many sibling specifications, it does not override PredefinedValues.
 */
using System;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Parameters
{
    public class OutlookCategoryTagParameterSpecification : ParameterSpecification
    {
        public override Guid Id => Guid.Parse("06c6884c-ecd4-427d-bdda-ef3789309c98");
        public override string Name => "Category Tag";
        public override string DisplayName => "Category Tag";
        public override string DefaultValue => string.Empty;
        public override string Description => "Content of category tag";
        public override bool IsRequired => true;
        public override UiDisplayMode DisplayMode => UiDisplayMode.Text;
        public override ParameterValueRestriction ValueMode => ParameterValueRestriction.Text;
    }
}
