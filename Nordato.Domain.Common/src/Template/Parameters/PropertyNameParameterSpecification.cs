namespace Nordato.Domain.Common.Template.Parameters
{
    using System;

    using Nordato.Domain.Types;
    using Nordato.Domain.Types.Api;

    /// <summary>
    /// The property name parameter specification.
    /// </summary>
    public class PropertyNameParameterSpecification : ParameterSpecification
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
                    "509f87b4-c196-459a-ad81-9a52ee26a940");
            }
        }

        /// <summary>
        /// Gets the Name of the parameter.
        /// </summary>
        public override string Name
        {
            get
            {
                return "PropertyName";
            }
        }

        /// <summary>
        /// Gets the display parameter name of the parameter.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return "Property Name";
            }
        }

        /// <summary>
        /// Gets the default value of the parameter.
        /// </summary>
        public override string DefaultValue
        {
            // An empty default on a required parameter means the administrator must enter a
            // property name before the action is complete.
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the description of the parameter.
        /// </summary>
        public override string Description
        {
            get
            {
                return "The name of the MAPI Property to add";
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
                return UiDisplayMode.Blank;
            }
        }

        /// <summary>
        /// Gets the ValueMode to display the parameter value.
        /// </summary>
        public override ParameterValueRestriction ValueMode
        {
            get
            {
                // Free text is accepted, so the property name is not checked against any list
                // here.
                return ParameterValueRestriction.AllowAnyValue;
            }
        }
    }
}
