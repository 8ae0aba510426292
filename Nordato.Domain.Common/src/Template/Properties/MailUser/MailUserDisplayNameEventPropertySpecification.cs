/*
 * Declares the display name child of a mail user property, with a fixed Id, name and description.
 */
using System;

namespace Nordato.Domain.Common.Template.Properties.MailUser
{
    public class MailUserDisplayNameEventPropertySpecification : EventPropertySpecification
    {
        /// <summary>
        /// The parent is handed to the base class unchanged.
        /// </summary>
        public MailUserDisplayNameEventPropertySpecification(EventPropertySpecification parent) : base(parent) { }
        public override Guid Id => Guid.Parse("1B1C8FFB-946E-4FA9-A34F-7553BF887D4B");
        public override string LocalName => "DisplayName";
        public override string Description => "The display name, e.g. 'Firstname Lastname'";
    }
}
