/*
 * Holds one item's name, type, two timestamps, size and three Int32 sharing fields as a value
 * struct.
 */
using System;
using System.Runtime.InteropServices;

namespace RemoteObjLib
{
    [StructLayout(LayoutKind.Auto)]
    public struct SPOItemProperty
    {
        public String name;
        public Int32 type;
        public Double created_time;
        public Double changed_time;
        public Int64 fsize;
                
        public Int32 sharedGuest;
        public Int32 sharedMany;
        public Int32 sharedSecurityGroup;
    }
}
