/*
 * Describes one item by name, type, revision, last-modified value and size, with the runtime
 * choosing the field layout.
 */
using System;
using System.Runtime.InteropServices;

namespace RemoteObjLib
{
    [StructLayout(LayoutKind.Auto)]
    public struct SvnItemSharePoint
    {
        public String		Name;
        public Int32				Type;
        public Int32				iRevision;
        public Int64				LastModified;	// File last modified
        public Int64				i64Size;
    }
}
