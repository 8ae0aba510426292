/*
 * Describes a template event action that adds a keyword to the document's Keywords property, with
 * a fixed Guid, names, a description and two parameters. ProductFeatures is not overridden, so it
 * comes from the base class.
 */
using System;
using System.Collections.Generic;

using Nordato.Domain.Common.Template.Tco.Parameters;

namespace Nordato.Domain.Common.Template.Tco.EventActions
{
    public class AddKeywordsEventActionSpecification : EventActionSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("D3DB3C14-6F7F-4A57-8D99-E5A4B407EA98"); }
        }

        public override string Name
        {
            get { return "Add Keywords"; }
        }

        public override string DisplayName
        {
            get { return "Add Keywords"; }
        }

        public override string Description
        {
            get { return "Inserts the specified keyword into the built-in document property named Keywords"; }
        }

        public override IList<ParameterSpecification> Parameters
        {
            // Returns a fresh two-entry list on each read: the keywords tag parameter first, then
            // the keywords clean parameter.
            get { return new List<ParameterSpecification> { new KeywordsTagParameterSpecification(), new KeywordsCleanParameterSpecification() }; }
        }
    }
}
