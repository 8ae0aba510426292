/*
 * Groups the Dropbox-specific file properties under a Nordato class named Dropbox, with one child,
 * the password-protected flag, created with this specification as its parent.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Ti.Properties.File.Dropbox;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Ti.Properties.File
{
    public class TiFileDropboxEventPropertySpecification : EventPropertySpecification
    {
        public TiFileDropboxEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }

        public override Guid Id
        {
            // Parsed from a fixed literal on each read, so all instances share it.
            get { return Guid.Parse("A6F51C57-3D2E-4EBC-903C-F1298C00B15B"); }
        }

        public override string LocalName
        {
            get { return "Dropbox"; }
        }

        public override string Description
        {
            get { return "Dropbox File Properties"; }
        }

        public override PropertyType PropertyType
        {
            get { return PropertyType.NordatoClass; }
        }

        public override IList<EventPropertySpecification> SubProperties
        {
            get
            {
                // A new one-element list is built on every read, so additions to it are not kept.
                return new List<EventPropertySpecification>()
                {
                    new TiFileDropboxPasswordProtectedEventPropertySpecification(this)
                };
            }
        }
    }
}
