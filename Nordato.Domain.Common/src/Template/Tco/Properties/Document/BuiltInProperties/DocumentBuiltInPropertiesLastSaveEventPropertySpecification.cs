/*
 * Defines a built-in document property whose local name is LastSaveTime, not the LastSave that the
 * class name suggests.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.Properties.Document.BuiltInProperties
{
    public class DocumentBuiltInPropertiesLastSaveEventPropertySpecification : EventPropertySpecification
    {
        /// <summary>
        /// Only forwards the parent to the base constructor; no state is kept here.
        /// </summary>
        public DocumentBuiltInPropertiesLastSaveEventPropertySpecification(EventPropertySpecification parent)
            : base(parent)
        {
        }

        public override Guid Id { get { return Guid.Parse("5B311D0F-088D-45FA-A60D-981951BB9005"); } }
        public override string LocalName { get { return "LastSaveTime"; } }
        public override string Description { get { return "The document last save time"; } }
    }
}
