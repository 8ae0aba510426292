/*
 * Defines the required New File Name parameter: a fixed Guid, a default made from bracketed File
 * tokens, Required display mode and free-form values. Every getter returns a constant string or
 * flag.
 */
using System;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Ti.Parameters
{
    public class NewFileNameParameterSpecification : ParameterSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("7F057A6E-2CFD-48EB-9AFB-525E631E9CF7"); }
        }

        public override string Name
        {
            // The other parameter names shown here contain no spaces, but this one does, and it
            // matches DisplayName exactly.
            get { return "New File Name"; }
        }

        public override string DisplayName
        {
            get { return "New File Name"; }
        }

        public override string DefaultValue
        {
            // The literal prefix New_ is followed by two bracketed File tokens, all held together
            // in one string.
            get { return "New_[File.FileNameWithoutExtension][File.FileExtension]"; }
        }

        public override string Description
        {
            // The escaped newline splits the description into two lines of text.
            get { return "Specifies the new name for the current file.\nNote that you cannot specify a new drive or path for your new file name."; }
        }

        public override bool IsRequired
        {
            get { return true; }
        }

        public override UiDisplayMode DisplayMode
        {
            get { return UiDisplayMode.Required; }
        }

        public override ParameterValueRestriction ValueMode
        {
            get { return ParameterValueRestriction.Free; }
        }
    }
}
