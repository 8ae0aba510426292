/*
 * Describes the Box HasSharedLink event property: a fixed Guid, a local name, a description, the
 * System property type and true/false choices taken from TrueFalsePredefinedValueSet. It derives
 * directly from EventPropertySpecification and passes the parent to the base constructor.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Common.Template.Tcd.Properties.File;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Ti.Properties.File.Box
{
    public class TiFileBoxHasSharedLinkEventPropertySpecification : EventPropertySpecification
    {
        public TiFileBoxHasSharedLinkEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }

        public override Guid Id
        {
            get { return Guid.Parse("CF404736-4BAE-4DC4-806F-5FA3D8E1EBEA"); }
        }

        public override string LocalName
        {
            get { return "HasSharedLink"; }
        }

        public override string Description
        {
            get { return "Indicates if a file in Box is shared as a link to the file"; }
        }

        public override PropertyType PropertyType
        {
            // The System type is set here instead of being inherited, as it is in the Box Etag and
            // Tags properties.
            get { return PropertyType.System; }
        }

        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            // A new TrueFalsePredefinedValueSet is constructed on every read, so nothing is cached
            // in this object.
            get { return new TrueFalsePredefinedValueSet().PredefinedValues; }
        }
    }
}
