namespace Nordato.Domain.Common.Template.Parameters
{
    using System;

    using Nordato.Domain.Types;
    using Nordato.Domain.Types.Api;

    /// <summary>
    /// The subject labeling tag parameter specification.
    /// </summary>
    public class SubjectLabelingTagParameterSpecification : ParameterSpecification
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
                    "89bcbb33-5ea0-41b5-b2fa-7657a06491de");
            }
        }

        /// <summary>
        /// Gets the Name of the parameter.
        /// </summary>
        public override string Name
        {
            get
            {
                return "Subject tag";
            }
        }

        /// <summary>
        /// Gets the display parameter name of the parameter.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return "Subject Tag";
            }
        }

        /// <summary>
        /// Gets the default value of the parameter.
        /// </summary>
        public override string DefaultValue
        {
            get
            {
                // An empty default on a required parameter means the tag text must be entered by
                // the administrator.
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
                return "Contents of subject tag";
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
