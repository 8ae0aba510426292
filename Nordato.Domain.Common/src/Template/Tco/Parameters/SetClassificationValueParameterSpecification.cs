/*
 * Declares a required text parameter carrying the classification to set, shown in selection mode
 * with an empty default.
 */
using System;

using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class SetClassificationValueParameterSpecification : ParameterSpecification
    {
        #region Overrides of ParameterSpecification

        public override Guid Id
        {
            get { return Guid.Parse("79AA260E-B6CF-4BB2-9347-4BC0DD4FB6D1"); }
        }

        public override string Name
        {
            get { return "Classification to set"; }
        }

        public override string DisplayName
        {
            get { return "Classification to Set"; }
        }

        public override string DefaultValue
        {
            get { return String.Empty; }
        }

        public override string Description
        {
            // The \n escapes split the description into a lead sentence and two sample lines. Each
            // sample pairs a field name with its value through '='. The second sample shows one
            // field given two values joined by ';', as in FieldName2=Value1;Value2.
            get { return "The classification value to set. Field Name and Value are required in the following format:\nFieldName1=Value\nFieldName2=Value1;Value2"; }
        }

        public override bool IsRequired
        {
            get { return true; }
        }

        public override UiDisplayMode DisplayMode
        {
            // The display mode is Selection but the value mode is Text, so the entered value is a
            // free string in the format described above.
            get { return UiDisplayMode.Selection; }
        }

        public override ParameterValueRestriction ValueMode
        {
            get { return ParameterValueRestriction.Text; }
        }

        #endregion
    }
}
