/*
 * Describes an event action that applies a custom RMS policy to a document, with a fixed Guid,
 * names, a description, eight parameters and the RmsIntegration feature. Name is a compact
 * identifier, while DisplayName is the spaced, readable form.
 */
using System;
using System.Collections.Generic;

using Nordato.Domain.Common.Template.Tco.Parameters;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.Tco.EventActions
{
    public class ApplyCustomRmsToDocumentEventActionSpecification : EventActionSpecification
    {
        public override Guid Id
        {
            // The literal is lowercase; Guid.Parse accepts either case, so this compares equal to
            // the same value written in uppercase.
            get { return Guid.Parse("d654e746-1836-4398-ab6f-e123d4241033"); }
        }

        public override string Name
        {
            get { return "ApplyCustomRMSToDocuments"; }
        }

        public override string DisplayName
        {
            get { return "Apply Custom RMS to Documents"; }
        }

        public override string Description
        {
            get { return "Attempt to apply a specified Custom RMS Policy to the document"; }
        }

        public override IList<ParameterSpecification> Parameters
        {
            get
            {
                // Eight entries in a new list on each read: users, access level, expiry, three
                // permission flags (print, copy, program), a request-permission URL and license
                // storage.
                return new List<ParameterSpecification>
                {
                    new UsersParameterSpecification(),
                    new AccessLevelParameterSpecification(),
                    new ExpiryParameterSpecification(),
                    new CanPrintParameterSpecification(),
                    new CanCopyParameterSpecification(),
                    new CanProgramParameterSpecification(),
                    new RequestPermissionUrlParameterSpecification(),
                    new StoreLicensesParameterSpecification(),
                };
            }
        }

        public override IEnumerable<ProductFeature> ProductFeatures
        {
            // Shares the RmsIntegration feature with the RMS template action and the RMS removal
            // action.
            get { return new List<ProductFeature> { ProductFeature.RmsIntegration }; }
        }
    }
}
