/*
 * Declares an optional text parameter that lists the sections a header or footer is applied to,
 * with an empty default and no UI display mode. Its Name is "Header/Footer Sections", while the
 * shown label differs. It mirrors HeaderFooterHtmlSectionsParameterSpecification except for Id and
 * names.
 */
using System;

using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;
using Nordato.ResourceLoader;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class HeaderFooterSectionsParameterSpecification : ParameterSpecification
    {
        #region Overrides of ParameterSpecification

        public override Guid Id
        {
            get { return Guid.Parse("FABC5B9B-6EBF-4385-B18B-C71A8D8825E2"); }
        }

        public override string Name
        {
            get { return "Header/Footer Sections"; }
        }

        public override string DisplayName
        {
            get { return "Word Sections"; }
        }

        public override string DefaultValue
        {
            // The empty default leaves the section list blank. The description limits entries to
            // digits, commas and hyphens, as in "2,4-6".
            get { return String.Empty; }
        }

        public override string Description
        {
            get { return "Specifies the sections where header/footer will be applied. Allowed characters are numbers, comma (,) and hyphen (-)."; }
        }

        public override bool IsRequired
        {
            get { return false; }
        }

        public override UiDisplayMode DisplayMode
        {
            get { return UiDisplayMode.None; }
        }

        public override ParameterValueRestriction ValueMode
        {
            get { return ParameterValueRestriction.Text; }
        }

        #endregion
    }
}
