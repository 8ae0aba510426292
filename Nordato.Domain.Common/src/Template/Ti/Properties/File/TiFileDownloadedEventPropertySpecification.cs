/*
 * Describes the Downloaded event property, whose description names the path of a locally
 * accessible copy of the file. The class is internal, so only its own assembly can create it, and
 * it overrides just Id, LocalName and Description.
 */
using System;

namespace Nordato.Domain.Common.Template.Ti.Properties.File
{
    internal class TiFileDownloadedEventPropertySpecification : EventPropertySpecification
    {
        public TiFileDownloadedEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }

        public override Guid Id
        {
            get { return Guid.Parse("273B9497-CA92-42DE-B588-E79A45BBFA45"); }
        }

        public override string LocalName
        {
            get { return "Downloaded"; }
        }

        public override string Description
        {
            get { return "The path of the locally accessible copy of the file"; }
        }
    }
}
