namespace Nordato.Domain.Common.Template.Parameters
{
    using System;
    using System.Collections.Generic;

    using Nordato.Domain.Common.Template.Shared.PredefinedValueSets;
    using Nordato.Domain.Types;
    using Nordato.Domain.Types.Api;

    /// <summary>
    /// The tag location parameter specification.
    /// </summary>
    public class TagLocationParameterSpecification : ParameterSpecification
    {
        /// <summary>
        ///  Gets the id of the parameter.
        /// </summary>
        public override Guid Id
        {
            get
            {
                // This id is fixed; it differs from the subject tag location parameter, which has
                // a similar name.
                return Guid.Parse("5a8ca832-eecd-46e1-9ec6-edd3a486a212");
            }
        }

        /// <summary>
        /// Gets the Name of the parameter.
        /// </summary>
        public override string Name
        {
            get
            {
                return "Tag Location";
            }
        }

        /// <summary>
        /// Gets the display parameter name of the parameter.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return "Tag Location";
            }
        }

        /// <summary>
        /// Gets the default value of the parameter.
        /// </summary>
        public override string DefaultValue
        {
            get
            {
                // The default must be an entry in HeaderFooterPredefinedValueSet, which comes from
                // the Shared namespace.
                return "Header";
            }
        }

        /// <summary>
        /// Gets the description of the parameter.
        /// </summary>
        public override string Description
        {
            get
            {
                return "Location of tag in message body";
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
                return new HeaderFooterPredefinedValueSet().PredefinedValues;
            }
        }
    }
}
