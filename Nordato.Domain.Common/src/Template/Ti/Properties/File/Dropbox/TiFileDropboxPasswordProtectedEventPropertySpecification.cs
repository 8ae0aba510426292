/*
 * Describes the Dropbox PasswordProtected event property: a fixed Guid, a local name, a
 * description, the System property type and true/false choices from TrueFalsePredefinedValueSet.
 * Its LocalName matches the Box property of the same purpose, so only the Guid and the namespace
 * tell the two apart.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Ti.Properties.File.Dropbox
{
    public class TiFileDropboxPasswordProtectedEventPropertySpecification : EventPropertySpecification
    {
        public TiFileDropboxPasswordProtectedEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }

        public override Guid Id
        {
            get { return Guid.Parse("B4E0A732-A73B-4EFF-BFFD-A3F2B4BA1786"); }
        }

        public override string LocalName
        {
            get { return "PasswordProtected"; }
        }

        public override string Description
        {
            get { return "It specifies if the Dropbox file is password protected."; }
        }

        public override PropertyType PropertyType
        {
            get { return PropertyType.System; }
        }

        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            // A new value set is constructed on every read, and no list is kept between calls.
            get { return new TrueFalsePredefinedValueSet().PredefinedValues; }
        }
    }
}
