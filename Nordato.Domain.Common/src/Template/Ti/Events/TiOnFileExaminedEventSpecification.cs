/*
 * Defines a file-examined event by inheriting the file-watcher version and replacing its name,
 * description, predefined-value Id and action list. Because EventActions is overridden, the ten
 * actions listed here are the ones this event returns. They mix classes from this namespace with
 * classes from the Tco and Tcd namespaces.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Tcd.Events;
using Nordato.Domain.Common.Template.Ti.EventActions;
using Nordato.Domain.Common.Template.Tco.EventActions;

namespace Nordato.Domain.Common.Template.Ti.Events
{
    public class TiOnFileExaminedEventSpecification: TcdFileWatcherOnFileExaminedEventSpecification
    {
        public override String EventName
        {
            get { return "TI On File Examined"; }
        }

        /// <summary>
        /// The Guid is parsed from a fixed literal on each access, so every call returns an equal
        /// Guid.
        /// </summary>
        public override Guid PredefinedValueIdForEvent { get { return Guid.Parse("4AE404BA-099E-41D1-96D5-238B75D22DB2"); } }

        public override String Description { get { return "Occurs when a file is detected by Illuminate"; } }

        public override IList<EventActionSpecification> EventActions
        {
            get
            {
                // A new list and ten new action objects are created on each read.
                // RemoveApplyRmsEventActionSpecification is written with Tcd.EventActions because
                // that namespace is not imported. AddBoxMetadataEventActionSpecification resolves
                // through the imported namespaces.
                return new List<EventActionSpecification>
                {
                    new TiSetClassificationEventActionSpecification(),
                    new AddBoxMetadataEventActionSpecification(),
                    new AddSharePointMetadataEventActionSpecification(),
                    new CopyFileEventActionSpecification(),
                    new Tcd.EventActions.RemoveApplyRmsEventActionSpecification(),
                    new MoveFileEventActionSpecification(),
                    new RenameFileEventActionSpecification(),
                    new DeleteFileEventActionSpecification(),
                    new AddFlagEventActionSpecification(),
                    new TiExternalProcessingEventActionSpecification()
                };
            }
        }
    }
}
