/*
 * Record ItemsWatcher keeps per mail item: the IUnknown pointer that identifies it, plus its
 * classification value and attachment list, which start empty.
 */
using System;
using System.Collections.Generic;

namespace CyreVel
{
    class MailItemInfo
    {
        public IntPtr itemPtr;
        public string classificationValue;
        public List<AttachmentInfo> attachments;

        public MailItemInfo()
        {
            itemPtr = IntPtr.Zero;
            classificationValue = string.Empty;
            attachments = new List<AttachmentInfo>();
        }
    }
}
