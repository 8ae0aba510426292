/*
 * Declares the RmsProtected attribute of a file event, whose allowed values come from the
 * true/false predefined value set.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Ti.Properties.File
{
    public class TiFileRmsProtectedEventPropertySpecification : EventPropertySpecification
    {
        public TiFileRmsProtectedEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }

        public override Guid Id
        {
            // The same fixed Id for every instance.
            get { return Guid.Parse("AEC21CBA-A420-4147-B568-2927396ECD43"); }
        }

        public override string LocalName
        {
            get { return "RmsProtected"; }
        }

        public override string Description
        {
            get { return "Whether the file is RMS protected"; }
        }

        public override PropertyType PropertyType
        {
            get { return PropertyType.NordatoAttribute; }
        }

        /// <summary>
        /// Builds a new TrueFalsePredefinedValueSet per read and returns its values, so this flag
        /// offers the same choices as IonicProtected.
        /// </summary>
        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            get { return new TrueFalsePredefinedValueSet().PredefinedValues; }
        }
    }
}
