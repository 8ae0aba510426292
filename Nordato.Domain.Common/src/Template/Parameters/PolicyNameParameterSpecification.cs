/*
 * Describes a required text parameter for the title of the alert shown to the user. Its Name is
 * "Policy Name", while its DisplayName is "Title".
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Parameters
{
    public class PolicyNameParameterSpecification : ParameterSpecification
    {
        public override Guid Id => Guid.Parse("446ddc52-72c6-43b6-9893-25029417511e");
        public override string Name => "Policy Name";
        public override string DisplayName => "Title";
        /// <summary>
        /// The default is the literal text "Policy Name", the same string as Name.
        /// </summary>
        public override string DefaultValue => "Policy Name";
        public override string Description => "Title of the alert to display to the user.";
        public override bool IsRequired => true;
        public override UiDisplayMode DisplayMode => UiDisplayMode.Text;
        public override ParameterValueRestriction ValueMode => ParameterValueRestriction.Text;
        /// <summary>
        /// Each read returns a new empty list, so the title has no predefined choices.
        /// </summary>
        public override IList<PredefinedValueSpecification> PredefinedValues => new List<PredefinedValueSpecification>();
    }
}
