// Word addition to the DocumentProperties stand-in (office.dll): Word passes a WdBuiltInProperty
// value as the index, which Office takes as the 1-based position of the built-in property
// (DocumentStore.BuiltInNames follows Word's numbering).
using System;

namespace Microsoft.Office.Core
{
    public partial class DocumentProperties
    {
        public DocumentProperty this[Enum Index] { get { return this[(object)Convert.ToInt32(Index)]; } }
    }
}
