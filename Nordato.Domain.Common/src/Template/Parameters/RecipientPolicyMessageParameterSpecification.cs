namespace Nordato.Domain.Common.Template.Parameters
{
    using System;

    using Nordato.Domain.Types;
    using Nordato.Domain.Types.Api;

    /// <summary>
    /// The recipient policy parameter specification.
    /// </summary>
    public class RecipientPolicyMessageParameterSpecification : ParameterSpecification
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
                    "a060ca2f-65e4-4744-897a-95bbc9ba608f");
            }
        }

        /// <summary>
        /// Gets the Name of the parameter.
        /// </summary>
        public override string Name
        {
            get
            {
                // The internal name differs from the display label "Detailed Description"; lookups
                // by name must use "Message".
                return "Message";
            }
        }

        /// <summary>
        /// Gets the display parameter name of the parameter.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return "Detailed Description";
            }
        }

        /// <summary>
        /// Gets the default value of the parameter.
        /// </summary>
        public override string DefaultValue
        {
            get
            {
                return "One or more recipients may not be able to receive messages at this level";
            }
        }

        /// <summary>
        /// Gets the description of the parameter.
        /// </summary>
        public override string Description
        {
            get
            {
                return "Detailed description to display to the user.";
            }
        }

        /// <summary>
        /// Gets a value indicating whether the parameter is required.
        /// </summary>
        public override bool IsRequired
        {
            get
            {
                // Optional, unlike most parameters here, so an empty value is allowed.
                return false;
            }
        }

        /// <summary>
        /// Gets the Ui mode to display the parameter value.
        /// </summary>
        public override UiDisplayMode DisplayMode
        {
            get
            {
                return UiDisplayMode.TextArea;
            }
        }

        /// <summary>
        /// Gets the ValueMode to display the parameter value.
        /// </summary>
        public override ParameterValueRestriction ValueMode
        {
            get
            {
                return ParameterValueRestriction.AllowAnyValue;
            }
        }
    }
}
