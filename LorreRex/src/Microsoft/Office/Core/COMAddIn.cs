/*
 * Declares the embedded COM interop view of Office's COMAddIn object: a read/write Description, a
 * read-only ProgId and a read/write Connect flag. Strings are marshalled as BSTRs. The GUID and
 * DispIds must match the Office type library, since calls are dispatched by them. [TypeIdentifier]
 * marks it for type equivalence with the same interface declared elsewhere.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;

namespace Microsoft.Office.Core
{
	[Guid("000C033A-0000-0000-C000-000000000046")]
	[DefaultMember("Description")]
	[TypeIdentifier]
	[ComImport]
	public interface COMAddIn : _IMsoDispObj
	{
		[DispId(0)]
		string Description
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(0)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(0)]
			[param: MarshalAs(UnmanagedType.BStr)]
			[param: In]
			set;
		}

		[DispId(3)]
		string ProgId
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(3)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		/// <summary>
		/// Setting Connect loads or unloads the add-in in the running Office host.
		/// </summary>
		[DispId(6)]
		bool Connect
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(6)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(6)]
			[param: In]
			set;
		}
	}
}
