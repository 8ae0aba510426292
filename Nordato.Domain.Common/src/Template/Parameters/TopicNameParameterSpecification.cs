/*
 * Defines the required Topic Name parameter, entered in a textbox. It is required but defaults to
 * an empty string and offers no predefined values.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Parameters
{
    public class TopicNameParameterSpecification : ParameterSpecification
    {
        #region Implementation Details

        public override Guid Id
        {
            // Parsed from the same constant on every read; LicensedFeatureManager uses this id as
            // its licensing key for the parameter.
            get { return Guid.Parse(@"fff9180a-ac37-43c2-9f2d-8db4c83342c4"); }
        }

        public override string Name
        {
            get { return "Topic Name"; }
        }

        public override string DisplayName
        {
            get { return "Topic Name"; }
        }

        public override string DefaultValue
        {
            get { return string.Empty; }
        }

        public override string Description
        {
            get { return "Specify the Topic for the action."; }
        }

        public override bool IsRequired
        {
            // Required even though the default is empty, so the default alone supplies no topic.
            get { return true; }
        }

        public override UiDisplayMode DisplayMode
        {
            get { return UiDisplayMode.Textbox; }
        }

        public override ParameterValueRestriction ValueMode
        {
            get { return ParameterValueRestriction.Specified; }
        }

        public override System.Collections.Generic.IList<PredefinedValueSpecification> PredefinedValues
        {
            // Returns a new empty list on every read, never null, so callers can enumerate it
            // without checking.
            get { return new List<PredefinedValueSpecification>(); }
        }

        #endregion
    }
}
