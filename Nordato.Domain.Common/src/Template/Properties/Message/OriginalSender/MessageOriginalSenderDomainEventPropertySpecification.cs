/*
 * Declares the domain property of a message's original sender. It shares its name and description
 * with MailUserDomainEventPropertySpecification but has its own Id.
 */
using System;

namespace Nordato.Domain.Common.Template.Properties.Message.OriginalSender
{
    public class MessageOriginalSenderDomainEventPropertySpecification : EventPropertySpecification
    {
        /// <summary>
        /// The parent is handed to the base constructor.
        /// </summary>
        public MessageOriginalSenderDomainEventPropertySpecification(EventPropertySpecification parent) : base(parent) { }
        public override Guid Id => Guid.Parse("C1C216A4-CE72-4853-A2F9-3E7787832231");
        public override string LocalName => "Domain";
        public override string Description => "The domain portion of the SMTP address, e.g. domain.com";
    }
}
