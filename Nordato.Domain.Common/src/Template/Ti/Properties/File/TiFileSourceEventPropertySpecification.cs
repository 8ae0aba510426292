/*
 * Describes the FileSource event property: a fixed Guid, the local name FileSource, a short
 * description, the System property type and allowed values from FileSourcePredefinedValueSet. The
 * LocationType parameter uses the same set type. The class derives directly from
 * EventPropertySpecification.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Ti.Properties.File
{
    public class TiFileSourceEventPropertySpecification : EventPropertySpecification
    {
        public TiFileSourceEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }

        public override Guid Id
        {
            get { return Guid.Parse("349323F7-30C5-46FC-AFD2-D8401FA5684F"); }
        }

        public override string LocalName
        {
            get { return "FileSource"; }
        }

        public override string Description
        {
            get { return "The source of the file"; }
        }

        public override PropertyType PropertyType
        {
            get { return PropertyType.System; }
        }

        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            // A new FileSourcePredefinedValueSet is constructed on each read, and its list is
            // returned without being cached.
            get { return new FileSourcePredefinedValueSet().PredefinedValues; }
        }
    }
}
