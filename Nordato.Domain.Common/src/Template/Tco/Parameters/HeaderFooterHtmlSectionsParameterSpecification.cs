/*
 * Declares an optional text parameter listing the sections a header or footer applies to. It has
 * no UI display mode and an empty default. It matches HeaderFooterSectionsParameterSpecification
 * in description, default and modes, but has its own Id and shorter names.
 */
using System;

using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class HeaderFooterHtmlSectionsParameterSpecification : ParameterSpecification
    {
        #region Overrides of ParameterSpecification

        public override Guid Id
        {
            get { return Guid.Parse("E8F95425-34C0-4CF3-A7FF-17C19FC895DB"); }
        }

        public override string Name
        {
            get { return "Sections"; }
        }

        public override string DisplayName
        {
            get { return "Sections"; }
        }

        public override string DefaultValue
        {
            get { return String.Empty; }
        }

        public override string Description
        {
            // Under the stated rule, a value such as "1,3-5" uses only digits, commas and hyphens;
            // nothing in this class checks that rule.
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
