/*
 * Defines an enum leaf for the kind of message item. Its allowed values come from
 * ItemTypePredefinedValueSet, and its licensing lists two features.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types.Api;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.Properties.Message
{
    public class MessageItemTypeEventPropertySpecification : EventPropertySpecification
    {
        public MessageItemTypeEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }
        public override System.Guid Id
        {
            get { return System.Guid.Parse( "1471BE52-C856-404E-A90F-5F665461F98C" ); }
        }
        public override string LocalName
        {
            get
            {
                return "Type";
            }
        }
        public override string Description
        {
            get { return "Type of message item (Mail/Meeting/Task)"; }
        }
        public override PropertyType PropertyType
        {
            get { return PropertyType.Enum; }
        }
        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            get
            {
                // A new value set is built on each read, and only its PredefinedValues list is
                // kept.
                var set = new ItemTypePredefinedValueSet();
                return set.PredefinedValues;
            }
        }
        public override IEnumerable<ProductFeature> ProductFeatures
        {
            // Two features are listed, one for calendar items and one for tasks. Whether a
            // consumer needs all of them or any one of them is decided wherever ProductFeatures is
            // read, not here.
            get { return new List<ProductFeature>(){ProductFeature.ClassifyOutlookCalendarItem, ProductFeature.ClassifyOutlookTasks}; }
        }
    }
}
