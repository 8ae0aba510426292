/*
 * Declares the IonicProtected attribute of a file event, whose allowed values come from the
 * true/false predefined value set.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Ti.Properties.File
{
    public class TiFileIonicProtectedEventPropertySpecification : EventPropertySpecification
    {
        public TiFileIonicProtectedEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }

        public override Guid Id
        {
            get { return Guid.Parse("82F739BF-E041-4D3F-9F19-71C1D903DF06"); }
        }

        public override string LocalName
        {
            get { return "IonicProtected"; }
        }

        public override string Description
        {
            get { return "Whether the file is Ionic protected"; }
        }

        public override PropertyType PropertyType
        {
            // Typed as a Nordato attribute, the same type the RMS protected flag uses.
            get { return PropertyType.NordatoAttribute; }
        }

        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            // A new TrueFalsePredefinedValueSet is created on each read and its PredefinedValues
            // returned, so the choices match those of the RMS protected flag.
            get { return new TrueFalsePredefinedValueSet().PredefinedValues; }
        }
    }
}
