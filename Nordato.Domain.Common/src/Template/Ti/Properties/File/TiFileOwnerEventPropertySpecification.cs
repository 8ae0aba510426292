/*
 * Specifies the FileOwner leaf property of a file event, identified by a fixed Guid.
 */
using System;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Ti.Properties.File
{
    public class TiFileOwnerEventPropertySpecification : EventPropertySpecification
    {
        public TiFileOwnerEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }

        public override Guid Id
        {
            // Parsed on each read from one literal, so the Id is the same for every instance.
            get { return Guid.Parse("BCAF2F5C-378A-4DD9-9553-E10DE16598DE"); }
        }

        public override string LocalName
        {
            get { return "FileOwner"; }
        }

        public override string Description
        {
            get { return "The owner of the file"; }
        }
    }
}
