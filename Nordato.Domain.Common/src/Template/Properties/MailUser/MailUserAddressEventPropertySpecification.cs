/*
 * Declares the address child of a mail user property, with a fixed Id, local name and description.
 */
using System;

namespace Nordato.Domain.Common.Template.Properties.MailUser
{
    public class MailUserAddressEventPropertySpecification : EventPropertySpecification
    {
        /// <summary>
        /// Passes the parent specification straight to the base constructor.
        /// </summary>
        public MailUserAddressEventPropertySpecification(EventPropertySpecification parent) : base(parent) { }
        public override Guid Id => Guid.Parse("DD09D98D-7756-4F3B-8DA6-F8224F2729FE");
        public override string LocalName => "Address";
        public override string Description => "The SMTP address, e.g. 'firstname.lastname@domain.com'";
    }
}
