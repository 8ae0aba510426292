namespace Nordato.Domain.Common.Template.Parameters
{
    using System;
    using System.Collections.Generic;

    using Nordato.Domain.Common.Template.PredefinedValueSets;
    using Nordato.Domain.Types;
    using Nordato.Domain.Types.Api;

    /// <summary>
    /// The tmc external processing severity parameter specification.
    /// </summary>
    public class TMCExternalProcessingSeverityParameterSpecification : ParameterSpecification
    {
        /// <summary>
        /// Gets the id of the parameter.
        /// </summary>
        public override Guid Id
        {
            get
            {
                // This id is fixed; the name "Severity" is shared with other specifications, so
                // only the Guid tells them apart.
                return Guid.Parse("8239E9F6-1741-49F1-B312-61240E611CDF");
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
                return "Failure Behavior";
            }
        }

        /// <summary>
        /// Gets the default value of the parameter.
        /// </summary>
        public override string DefaultValue
        {
            get
            {
                // The default must be an entry in TMCExternalProcessingWarningPredefinedValueSet,
                // since the value mode is Restricted.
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
                    "Behavior if processing fails. Log only, warn the user, or warn and prevent the message from being sent";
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
                // A new value set is built on each read, so the returned list is not shared
                // between calls.
                var filter = new TMCExternalProcessingWarningPredefinedValueSet();

                return filter.PredefinedValues;
            }
        }
    }
}
