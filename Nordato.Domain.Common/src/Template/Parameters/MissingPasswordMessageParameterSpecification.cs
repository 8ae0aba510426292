/*
 * Describes a required text parameter for the error text shown when a password is missing; its
 * default is "A Password is required".
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Parameters
{
    public class MissingPasswordMessageParameterSpecification : ParameterSpecification
    {
        public override Guid Id => Guid.Parse("B51B3684-5267-436C-9529-5E923126AEEC");
        public override string Name => "MissingPasswordMessage";
        public override string DisplayName => "Password Required error text";
        public override string DefaultValue => "A Password is required";
        /// <summary>
        /// The escaped quotes put literal double quotes around missing password in the description
        /// text.
        /// </summary>
        public override string Description => "Dialog text for \"missing password\" error message";
        public override bool IsRequired => true;
        public override UiDisplayMode DisplayMode => UiDisplayMode.Text;
        public override ParameterValueRestriction ValueMode => ParameterValueRestriction.Text;
        /// <summary>
        /// Each read returns a new empty list, so no predefined values are offered.
        /// </summary>
        public override IList<PredefinedValueSpecification> PredefinedValues => new List<PredefinedValueSpecification>();
    }
}
