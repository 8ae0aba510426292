namespace CalroZa
{
    // The add-in's enums, as the Excel add-in (008, AddinModule.Classifier.cs) declares them, with
    // the two members only this add-in names: CLASSIFICATION_TYPE.ClearClassification (outside the
    // header/footer/watermark bit mask) and CLASSIFICATION_STATUS.NO_USER_INTERACTION.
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
        ClearClassification,
    };

    /// <summary>
    /// DISABLED is zero and each other level is a distinct single bit. Keep that pattern when
    /// adding a level.
    /// </summary>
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
        NO_USER_INTERACTION,
    }

    /// <summary>The order matters: the value is sent to the agent as an int.</summary>
    internal enum Originator
    {
        Adhoc,
        ForcedUser,
        Agent,
    }
}
