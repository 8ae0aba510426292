/*
 * Declares the domain child of a mail user property. Its name and description match the original
 * sender domain property, but its Id differs.
 */
using System;

namespace Nordato.Domain.Common.Template.Properties.MailUser
{
    public class MailUserDomainEventPropertySpecification : EventPropertySpecification
    {
        /// <summary>
        /// The parent goes to the base constructor.
        /// </summary>
        public MailUserDomainEventPropertySpecification(EventPropertySpecification parent) : base(parent) { }
        public override Guid Id => Guid.Parse("5AB7FE02-40A6-4046-8758-A3A9A10F8124");
        public override string LocalName => "Domain";
        public override string Description => "The domain portion of the SMTP address, e.g. domain.com";
    }
}
