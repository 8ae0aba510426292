/*
 * Shared enumerations for the add-in: where a classification marking is placed, logging verbosity,
 * text alignment, how classification is enforced, and what started a classification.
 */
namespace EvvoTo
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
    };

    internal enum LogLevel
    {
        DISABLED = 0,
        EXCEPTION = 1,
        INFO = 2,
        DEBUG = 4,
    };

    internal enum ALIGNMENT
    {
        Left = 0,
        Center = 1,
        Right = 2,
    };

    internal enum CLASSIFICATION_STATUS
    {
        OFF,
        AGENT,
        FORCEUSER,
        FORCEUSER_AND_AGENT,
        ADHOC_ONLY,
    }

    internal enum Originator
    {
        Adhoc,
        ForcedUser,
        Agent,
    }
}
