/*
 * Declares the few Office core COM types the add-in calls: an add-in entry and its collection,
 * plus language settings with their ID enum. Each is marked ComImport and TypeIdentifier with a
 * GUID, so the runtime treats it as equivalent to the Office library's own type. Calls are
 * dispatched by the DispId on each member. Only the members declared here can be used through
 * these definitions.
 */
namespace Microsoft.Office.Core
{
  using System;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;
  using System.CodeDom.Compiler;
  using System.Collections;
  using System.Runtime.InteropServices.ComTypes;
  using System.Reflection;

  [CompilerGenerated, Guid("000C033A-0000-0000-C000-000000000046"), DefaultMember("Description"), TypeIdentifier, ComImport]
  public interface COMAddIn : _IMsoDispObj
  {
    [DispId(0)]
    string Description { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0)][return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0)][param: In, MarshalAs(UnmanagedType.BStr)] set; }
    [DispId(3)]
    string ProgId { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)][return: MarshalAs(UnmanagedType.BStr)] get; }
    /// <summary>
    /// Setting Connect loads the add-in into the running Office application or unloads it; reading
    /// it tells whether it is loaded.
    /// </summary>
    [DispId(6)]
    bool Connect { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(6)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(6)][param: In] set; }
  }

  [CompilerGenerated, Guid("000C0339-0000-0000-C000-000000000046"), TypeIdentifier, DefaultMember("Item"), ComImport]
  public interface COMAddIns : _IMsoDispObj, IEnumerable
  {
    /// <summary>
    /// Index is passed by reference as a VARIANT and may be a 1-based position or the add-in's
    /// ProgID string.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0)]
    [return: MarshalAs(UnmanagedType.Interface)]
    COMAddIn Item([In, MarshalAs(UnmanagedType.Struct)] ref object Index);
    [DispId(1)]
    int Count { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)] get; }
  }

  [CompilerGenerated, Guid("000C0353-0000-0000-C000-000000000046"), TypeIdentifier, ComImport]
  public interface LanguageSettings : _IMsoDispObj
  {
    /// <summary>
    /// Returns the language identifier for the chosen setting, such as the installed or
    /// user-interface language.
    /// </summary>
    [DispId(1), IndexerName("LanguageID")]
    int this[[In] MsoAppLanguageID Id] { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)] get; }
  }

  /// <summary>
  /// The scope and name in TypeIdentifier tie this enum to Office's enum, so the values must stay
  /// exactly as they are.
  /// </summary>
  [TypeIdentifier("2df8d04c-5bfa-101b-bde5-00aa0044de52", "Microsoft.Office.Core.MsoAppLanguageID")]
  public enum MsoAppLanguageID
  {
    msoLanguageIDInstall = 1,
    msoLanguageIDUI = 2,
    msoLanguageIDHelp = 3,
    msoLanguageIDExeMode = 4,
    msoLanguageIDUIPrevious = 5
  }
}
