namespace Nordato.Domain.Common.Template.Parameters
{
    using System;
    using System.Collections.Generic;

    using Nordato.Domain.Common.Template.PredefinedValueSets;
    using Nordato.Domain.Types;
    using Nordato.Domain.Types.Api;

    /// <summary>
    /// The policy severity parameter specification.
    /// </summary>
    public class PolicySeverityParameterSpecification : ParameterSpecification
    {
        /// <summary>
        ///  Gets the id of the parameter.
        /// </summary>
        public override Guid Id
        {
            get
            {
                // The id is parsed on every read, so each call returns an equal Guid; keep this
                // literal unchanged, since it identifies the parameter across saved policies.
                return Guid.Parse(
                    "f811c7ae-bd08-4d1b-b535-eef241c0c2d1");
            }
        }

        /// <summary>
        /// Gets the Name of the parameter.
        /// </summary>
        public override string Name
        {
            get
            {
                return "Severity";
            }
        }

        /// <summary>
        /// Gets the display parameter name of the parameter.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return "Severity";
            }
        }

        /// <summary>
        /// Gets the default value of the parameter.
        /// </summary>
        public override string DefaultValue
        {
            // Any change here must stay in step with the values offered by the predefined set
            // below, because the value mode is Restricted.
            get
            {
                return "Warn";
            }
        }

        /// <summary>
        /// Gets the description of the parameter.
        /// </summary>
        public override string Description
        {
            get
            {
                return
                    "Severity of violation. Log only, warn the user, or warn and prevent the message from being sent";
            }
        }

        /// <summary>
        /// Gets a value indicating whether the parameter is required.
        /// </summary>
        public override bool IsRequired
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets the Ui mode to display the parameter value.
        /// </summary>
        public override UiDisplayMode DisplayMode
        {
            get
            {
                return UiDisplayMode.DropDownList;
            }
        }

        /// <summary>
        /// Gets the ValueMode to display the parameter value.
        /// </summary>
        public override ParameterValueRestriction ValueMode
        {
            // Restricted means only entries from PredefinedValues are accepted for this parameter.
            get
            {
                return ParameterValueRestriction.Restricted;
            }
        }

        /// <summary>
        /// Gets the predefined values of the parameter.
        /// </summary>
        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            get
            {
                // A new value set is built on each read, so callers get a fresh list and edits to
                // it do not persist.
                var filter = new PolicyWarningPredefinedValueSet();

                return filter.PredefinedValues;
            }
        }
    }
}
