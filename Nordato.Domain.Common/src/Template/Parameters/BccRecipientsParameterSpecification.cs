/*
 * Describes a required text parameter for BCC recipients that the UI shows as a list; its default
 * is an empty string.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Parameters
{
    public class BccRecipientsParameterSpecification: ParameterSpecification
    {
        public override Guid Id => Guid.Parse("d7c3e3bc-1169-4c37-8fd2-21991a507a54");
        /// <summary>
        /// Name and DisplayName are both "BCC Recipients", with the space kept in the Name.
        /// </summary>
        public override string Name => "BCC Recipients";
        public override string DisplayName => "BCC Recipients";
        public override string DefaultValue => string.Empty;
        public override string Description => "List of BCC recipients";
        public override bool IsRequired => true;
        public override UiDisplayMode DisplayMode => UiDisplayMode.List;
        public override ParameterValueRestriction ValueMode => ParameterValueRestriction.Text;
    }
}
