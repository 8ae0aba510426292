/*
 * Describes the event action that removes bookmarks, with a fixed Guid, matching Name and
 * DisplayName, a description and one parameter. ProductFeatures is left to the base class.
 */
using System;
using System.Collections.Generic;

using Nordato.Domain.Common.Template.Tco.Parameters;

namespace Nordato.Domain.Common.Template.Tco.EventActions
{
    public class RemoveBookmarksEventActionSpecification : EventActionSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("EE4C6649-B539-407B-9BC8-1537D3BC73E3"); }
        }

        public override string Name
        {
            get { return "Remove Bookmarks"; }
        }

        public override string DisplayName
        {
            get { return "Remove Bookmarks"; }
        }

        public override string Description
        {
            get { return "Remove Bookmarks that are no longer used"; }
        }

        public override IList<ParameterSpecification> Parameters
        {
            // A single bookmarks-to-remove parameter, in a new list on each read.
            get { return new List<ParameterSpecification> { new BookmarksToRemoveParameterSpecification() }; }
        }
    }
}
