namespace Nordato.Domain.Common.Template.Parameters
{
    using System;

    using Nordato.Domain.Types;
    using Nordato.Domain.Types.Api;

    /// <summary>
    /// The alert on failed parameter specification.
    /// </summary>
    public class SetMessageClassificationAlertOnFailedParameterSpecification : ParameterSpecification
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
                    "4F11D6C7-5E3C-41EE-A47E-7AC7A437710C");
            }
        }

        /// <summary>
        /// Gets the Name of the parameter.
        /// </summary>
        public override string Name
        {
            get
            {
                // The internal name contains spaces and differs in case from the display label;
                // lookups by name must match it exactly.
                return "Alert On Failed";
            }
        }

        /// <summary>
        /// Gets the display parameter name of the parameter.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return "Alert on Failed";
            }
        }

        /// <summary>
        /// Gets the default value of the parameter.
        /// </summary>
        public override string DefaultValue
        {
            get
            {
                // Default alert text shown when the classification cannot be set.
                return "Unable to set the classification";
            }
        }

        /// <summary>
        /// Gets the description of the parameter.
        /// </summary>
        public override string Description
        {
            get
            {
                return "Alert to display in the event the metadata schema rules conflict with the classification to set";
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
                return ParameterValueRestriction.AllowAnyValue;
            }
        }
    }
}
