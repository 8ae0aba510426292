/*
 * Groups the Box-specific file properties under a Nordato class named Box, with four children
 * built with this specification as their parent.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Ti.Properties.File.Box;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Ti.Properties.File
{
    public class TiFileBoxEventPropertySpecification : EventPropertySpecification
    {
        public TiFileBoxEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }

        public override Guid Id
        {
            // A fixed literal parsed on each read, so every instance shares the Id.
            get { return Guid.Parse("ECAC0748-69DB-449E-9EE5-BB864BF9A365"); }
        }

        public override string LocalName
        {
            get { return "Box"; }
        }

        public override string Description
        {
            get { return "Box File Properties"; }
        }

        public override PropertyType PropertyType
        {
            get { return PropertyType.NordatoClass; }
        }

        /// <summary>
        /// A new list with new child instances is built on every read, so edits to the returned
        /// list are lost and children from separate reads are distinct objects.
        /// </summary>
        public override IList<EventPropertySpecification> SubProperties
        {
            get
            {
                return new List<EventPropertySpecification>()
                {                    
                    new TiFileBoxPasswordProtectedEventPropertySpecification(this),
                    new TiFileBoxHasSharedLinkEventPropertySpecification(this),
                    new TiFileBoxTagsEventPropertySpecification(this),
                    new TiFileBoxEtagEventPropertySpecification(this)                    
                };
            }
        }
    }
}
