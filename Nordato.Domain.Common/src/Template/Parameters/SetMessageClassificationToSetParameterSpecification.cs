namespace Nordato.Domain.Common.Template.Parameters
{
    using System;

    using Nordato.Domain.Types;
    using Nordato.Domain.Types.Api;

    /// <summary>
    /// The to set message classification parameter specification.
    /// </summary>
    public class SetMessageClassificationToSetParameterSpecification : ParameterSpecification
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
                    "7c1d0d77-cb4d-43f4-8897-ba722bbf715b");
            }
        }

        /// <summary>
        /// Gets the Name of the parameter.
        /// </summary>
        public override string Name
        {
            get
            {
                return "Classification to set";
            }
        }

        /// <summary>
        /// Gets the display parameter name of the parameter.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return "Classification to Set";
            }
        }

        /// <summary>
        /// Gets the default value of the parameter.
        /// </summary>
        public override string DefaultValue
        {
            get
            {
                // The empty default means a required value must be entered, one FieldName=Value
                // pair per line, with multiple values separated by semicolons, as in
                // FieldName2=Value1;Value2.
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
                return
                    "To set the message classification the Field Name and the Value are required in the following format:\nFieldName1=Value\nFieldName2=Value1;Value2";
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
                // This display mode gives the value its own editor instead of a plain text box.
                return UiDisplayMode.RadConfigurationMetaData;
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
