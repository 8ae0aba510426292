namespace Nordato.Domain.Common.Template.Parameters
{
    using System;
    using System.Collections.Generic;

    using Nordato.Domain.Common.Template.PredefinedValueSets;
    using Nordato.Domain.Types;
    using Nordato.Domain.Types.Api;

    /// <summary>
    /// The property type parameter specification.
    /// </summary>
    public class PropertyTypeParameterSpecification : ParameterSpecification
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
                    "b73925b0-38d5-4455-99fc-97b0b74276cd");
            }
        }

        /// <summary>
        /// Gets the Name of the parameter.
        /// </summary>
        public override string Name
        {
            get
            {
                return "PropertyType";
            }
        }

        /// <summary>
        /// Gets the display parameter name of the parameter.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return "Property Type";
            }
        }

        /// <summary>
        /// Gets the default value of the parameter.
        /// </summary>
        public override string DefaultValue
        {
            // The default must be one of the entries in PropertyTypePredefinedValueSet, since the
            // value mode is Restricted.
            get
            {
                return "String";
            }
        }

        /// <summary>
        /// Gets the description of the parameter.
        /// </summary>
        public override string Description
        {
            get
            {
                return "The Type of MAPI Property";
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
                var filter = new PropertyTypePredefinedValueSet();

                return filter.PredefinedValues;
            }
        }
    }
}
