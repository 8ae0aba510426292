/*
 * Describes an optional long-string text parameter for the detailed description shown to the user;
 * its default is a sentence about content policy and the selected classification level.
 */
using System;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;


namespace Nordato.Domain.Common.Template.Parameters
{
    public class ContentPolicyMessageParameterSpecification : ParameterSpecification
    {
        public override Guid Id => Guid.Parse("8b11d911-c5fa-49b3-9c0c-7b530ba1acc4");
        /// <summary>
        /// The Name, DisplayName, Description and modes match
        /// AttachmentPolicyMessageParameterSpecification; only Id and DefaultValue differ.
        /// </summary>
        public override string Name => "Message";
        public override string DisplayName => "Detailed Description";
        public override string DefaultValue => "Please ensure that the content of this message complies with required policy for the selected classification level";
        public override string Description => "Detailed description to display to the user.";
        public override bool IsRequired => false;
        public override UiDisplayMode DisplayMode => UiDisplayMode.LongString;
        public override ParameterValueRestriction ValueMode => ParameterValueRestriction.Text;
    }
}
