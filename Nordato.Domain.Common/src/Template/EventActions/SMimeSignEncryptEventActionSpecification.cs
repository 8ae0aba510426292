/*
 * Declares the S/MIME Sign/Encrypt event action as fixed data. It has a fixed id, the same text
 * for Name and DisplayName, a single S/MIME option parameter, and the SMimeSupport product
 * feature.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Parameters;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.EventActions
{
    public class SMimeSignEncryptEventActionSpecification : EventActionSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("be5354c2-8b52-439d-8d9f-45e83bd70a9d"); }
        }

        public override string Name
        {
            get { return "S/MIME Sign/Encrypt"; }
        }

        public override string DisplayName
        {
            get { return "S/MIME Sign/Encrypt"; }
        }

        public override string Description
        {
            get { return "Applies S/MIME encryption, digital signatures, or both based on the email classification"; }
        }

        public override IList<ParameterSpecification> Parameters
        {
            // A new list and a new parameter instance are made on every get, so changes a caller
            // makes to the returned list are not kept.
            get { return new List<ParameterSpecification>
            {
                new SMimeOptionParameterSpecification()
            };}
        }

        public override IEnumerable<ProductFeature> ProductFeatures
        {
            get { return new List<ProductFeature> { ProductFeature.SMimeSupport }; }
        }
    }
}
