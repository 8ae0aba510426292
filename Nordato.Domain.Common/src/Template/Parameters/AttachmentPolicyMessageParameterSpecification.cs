/*
 * Describes an optional long-string text parameter for the detailed description shown to the user;
 * its default is a fixed sentence about attachment policy.
 */
using System;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;


namespace Nordato.Domain.Common.Template.Parameters
{
    public class AttachmentPolicyMessageParameterSpecification : ParameterSpecification
    {
        public override Guid Id => Guid.Parse("268e25e4-2c4c-4737-8397-717eea949692");
        /// <summary>
        /// ContentPolicyMessageParameterSpecification uses the same Name "Message"; the two classes
        /// differ only in Id and DefaultValue.
        /// </summary>
        public override string Name => "Message";
        public override string DisplayName => "Detailed Description";
        public override string DefaultValue => "One or more attachments may violate policy";
        public override string Description => "Detailed description to display to the user.";
        public override bool IsRequired => false;
        public override UiDisplayMode DisplayMode => UiDisplayMode.LongString;
        public override ParameterValueRestriction ValueMode => ParameterValueRestriction.Text;
    }
}
