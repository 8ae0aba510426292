/*
 * Declares the classification placement kinds and the log levels. Placement values run from 0 to
 * 7, so the 3-bit header/footer/watermark mask built in Settings.DeduceProcType maps directly onto
 * them.
 */
namespace LorreRex
{
    internal enum CLASSIFICATION_TYPE
    {
        CustomPropertyOnly,
        Header,
        Footer,
        HeaderAndFooter,
        Watermark,
        HeaderAndWatermark,
        FooterAndWatermark,
        HeaderFooterAndWatermark,
        NONE = CustomPropertyOnly
    }

    internal enum LogLevel
    {
        DISABLED = 0x0000,
        EXCEPTION = 0x0001,
        INFO = 0x0002,
        DEBUG = 0x0004,
    }

}
