namespace Nordato.Domain.Types.Licensing
{
    /// <summary>
    /// Identifies the second justification feature.
    /// </summary>
    public static class JustificationFeature2
    {
        /// <summary>
        /// The identifier of the feature.
        /// </summary>
        public const string MyId = "ba4b88c6-327c-438a-b751-51432d6540ba";
    }
}
