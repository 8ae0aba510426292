/*
 * Operating system versions used for a plugin's minimum and maximum OS. Any is zero and the
 * default; Undefined is an alias with the same value.
 */
namespace Nordato.Plugin.Interface
{
    public enum OSVersion
    {
        Any,
        Windows95,
        WindowsNT4,
        Windows98,
        Windows98SE,
        WindowsMe,
        Windows2000,
        WindowsXP,
        WindowsXP64,
        Windows2003,
        Windows2003R2,
        WindowsVista,
        Windows2008,
        Windows2008R2,
        Windows7,
        Windows2012,
        Windows8,
        Undefined = Any,
    }
}
