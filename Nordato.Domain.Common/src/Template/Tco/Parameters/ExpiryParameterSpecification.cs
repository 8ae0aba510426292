/*
 * Describes the optional Expiry parameter as a date. It uses a Date editor, value-only input and
 * an empty default, and its description asks for the YYYY-MM-DD form.
 */
using System;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class ExpiryParameterSpecification : ParameterSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("4fd764ad-a084-4f92-8f77-4daf7c73ef44"); }
        }

        public override string Name
        {
            get { return "Expiry"; }
        }

        public override string DisplayName
        {
            get { return "Expiry"; }
        }

        public override string DefaultValue
        {
            get { return String.Empty; }
        }

        public override string Description
        {
            // The format is stated only in this description text and in the Date display mode.
            // Nothing in this class checks or parses what is entered.
            get { return "The date the document expires on – YYYY-MM-DD"; }
        }

        public override bool IsRequired { get { return false; } }

        /// <summary>
        /// Date mode is the only use of this display mode in this group of parameters.
        /// </summary>
        public override UiDisplayMode DisplayMode { get { return UiDisplayMode.Date; } }

        public override ParameterValueRestriction ValueMode
        {
            get { return ParameterValueRestriction.ValueOnly; }
        }
    }
}
