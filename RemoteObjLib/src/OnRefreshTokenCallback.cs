/*
 * Declares a callback type that takes a string and returns a native IntPtr.
 */
using System;

namespace RemoteObjLib
{
    public delegate IntPtr OnRefreshTokenCallbackDelegate(String aCcLink);

}
