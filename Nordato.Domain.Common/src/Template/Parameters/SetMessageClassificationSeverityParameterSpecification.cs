namespace Nordato.Domain.Common.Template.Parameters
{
    using System;
    using System.Collections.Generic;

    using Nordato.Domain.Common.Template.PredefinedValueSets;
    using Nordato.Domain.Types;
    using Nordato.Domain.Types.Api;

    /// <summary>
    /// Action on failure parameter specification.
    /// </summary>
    public class SetMessageClassificationSeverityParameterSpecification : ParameterSpecification
    {
        /// <summary>
        ///  Gets the id of the parameter.
        /// </summary>
        public override Guid Id
        {
            get
            {
                // This id is fixed; changing it would detach stored values from this parameter.
                return Guid.Parse(
                    "FC720D99-ED1C-4D6F-AA6A-C59F3DDA9429");
            }
        }

        /// <summary>
        /// Gets the Name of the parameter.
        /// </summary>
        public override string Name
        {
            get
            {
                // The name "Severity" is shared with other specifications; the Guid, not the name,
                // tells them apart.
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
                return "Action on Failed";
            }
        }

        /// <summary>
        /// Gets the default value of the parameter.
        /// </summary>
        public override string DefaultValue
        {
            get
            {
                // The default must be an entry in
                // SetMessageClassificationSeverityPredefinedValueSet, since the value mode is
                // Restricted.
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
                    "Warn or prevent the user from sending the email when the set classification action fails";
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
                var filter = new SetMessageClassificationSeverityPredefinedValueSet();

                return filter.PredefinedValues;
            }
        }
    }
}
