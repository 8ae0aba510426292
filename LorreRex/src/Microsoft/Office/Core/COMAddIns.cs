/*
 * Declares the embedded interop view of Office's COMAddIns collection. It exposes Count,
 * enumeration, and Item with a VARIANT index, which Office accepts as a 1-based number or a ProgId
 * string.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;

namespace Microsoft.Office.Core
{
	[Guid("000C0339-0000-0000-C000-000000000046")]
	[DefaultMember("Item")]
	[TypeIdentifier]
	[ComImport]
	public interface COMAddIns : _IMsoDispObj, IEnumerable
	{
		[DispId(0)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[return: MarshalAs(UnmanagedType.Interface)]
		COMAddIn Item([In][MarshalAs(UnmanagedType.Struct)] ref object Index);

		[DispId(1)]
		int Count
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(1)]
			get;
		}
	}
}
