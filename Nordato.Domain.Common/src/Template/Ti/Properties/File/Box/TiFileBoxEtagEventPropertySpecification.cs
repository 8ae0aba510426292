/*
 * Describes the Box file Etag event property: a fixed Guid, the local name Etag and a short
 * description. It derives directly from EventPropertySpecification. The other Box properties
 * override PropertyType and PredefinedValues, but this class does not, so it keeps the base class
 * values for both.
 */
using System;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Common.Template.Tcd.Properties.File;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Ti.Properties.File.Box
{
    public class TiFileBoxEtagEventPropertySpecification : EventPropertySpecification
    {
        public TiFileBoxEtagEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }

        public override Guid Id
        {
            // The Guid is parsed on each read, but it always gives the same value.
            get { return Guid.Parse("C778FFFD-3FDF-45BF-A709-75E9F31B15AE"); }
        }

        public override string LocalName
        {
            get { return "Etag"; }
        }

        public override string Description
        {
            get { return "Box file etag"; }
        }
    }
}
