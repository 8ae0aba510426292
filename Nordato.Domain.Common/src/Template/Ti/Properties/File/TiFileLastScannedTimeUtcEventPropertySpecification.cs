/*
 * Specifies the LastScannedTimeUtc leaf property of a file event with a fixed Guid, name and
 * description.
 */
using System;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Ti.Properties.File
{
    public class TiFileLastScannedTimeUtcEventPropertySpecification : EventPropertySpecification
    {
        public TiFileLastScannedTimeUtcEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }
        public override Guid Id
        {
            // Parsed from a constant on each read, which gives every instance the same Id.
            get { return Guid.Parse("E7F5E033-370E-40B3-87DA-349845531DA2"); }
        }

        public override string LocalName
        {
            get { return "LastScannedTimeUtc"; }
        }

        public override string Description
        {
            get { return "The file last scanned time, in coordinated universal time (UTC)"; }
        }
    }
}
