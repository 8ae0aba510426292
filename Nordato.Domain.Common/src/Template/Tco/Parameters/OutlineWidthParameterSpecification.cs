/*
 * Declares an optional text parameter for the outline weight in points, shown in row mode with the
 * default "1", and tied by its description to the outline being enabled. The Name says width while
 * DisplayName says weight; both label this one value.
 */
using System;

using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class OutlineWidthParameterSpecification : ParameterSpecification
    {
        #region Overrides of ParameterSpecification

        public override Guid Id
        {
            get { return Guid.Parse("839C6139-4B13-452C-A792-CDA6221A4987"); }
        }

        public override string Name
        {
            get { return "Outline Width"; }
        }

        public override string DisplayName
        {
            get { return "Content Area Outline Weight"; }
        }

        public override string DefaultValue
        {
            get { return "1"; }
        }

        public override string Description
        {
            get { return "Specifies the weight of content area outline in points when outline is enabled."; }
        }

        public override bool IsRequired
        {
            get { return false; }
        }

        public override UiDisplayMode DisplayMode
        {
            get { return UiDisplayMode.ByRow; }
        }

        public override ParameterValueRestriction ValueMode
        {
            get { return ParameterValueRestriction.Text; }
        }

        #endregion
    }
}
