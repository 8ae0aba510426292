/*
 * Holds per-workbook tracking records: a COM identity pointer paired with either custom XML part
 * details or a Nordato label name and value. docPtr starts as IntPtr.Zero and xmlParts as null.
 */
using Microsoft.Office.Core;
using System;

namespace EvvoTo
{
    class ClassifiedDocumentInfo
    {
        public ClassifiedDocumentInfo()
        {
            docPtr = IntPtr.Zero;
            xmlParts = null;
            xmlPartId = string.Empty;
        }
        public IntPtr docPtr;
        public CustomXMLParts xmlParts;
        public string xmlPartId;
    }

    class ClassifiedDocumentInfoNordato
    {
        public ClassifiedDocumentInfoNordato()
        {
            docPtr = IntPtr.Zero;
            labelName = string.Empty;
            labelValue = string.Empty;
        }
        public IntPtr docPtr;
        public string labelName;
        public string labelValue;
    }
}
