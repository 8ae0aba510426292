/*
 * Processor architecture values that plugin information attributes take as their cpu argument.
 */
namespace Nordato.Plugin.Interface
{
    public enum CPU
    {
        Both,
        X86,
        X64
    }
}
