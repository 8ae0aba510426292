namespace Nordato.Domain.Types.MetadataSystem
{
    /// <summary>
    /// The ValueChangeType enumeration indicates the outcome of comparing two metadata value sets.
    /// </summary>
    public enum ValueChangeType
    {
        /// <summary>
        /// The values of the compared value sets were identical.
        /// </summary>
        NoChange,

        /// <summary>
        /// The values of the compared value sets were the same, but their order was different.
        /// </summary>
        Change,

        /// <summary>
        /// The value of the compared value sets were different and value on the left was less
        /// sensitive than the value on the right.
        /// </summary>
        Downgrade,

        /// <summary>
        /// The value of the compared value sets were different and the value on the left was more
        /// sensitive than the value on the right.
        /// </summary>
        Upgrade
    }
}
