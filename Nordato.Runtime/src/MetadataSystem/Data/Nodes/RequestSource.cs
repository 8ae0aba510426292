namespace Nordato.Runtime.MetadataSystem.Data.Nodes
{
    /// <summary>
    /// Defines levels of user action when adding categories via different means
    /// like direct selection or a policy.
    /// </summary>
    public enum RequestSource
    {
        /// <summary>Requested by user action.</summary>
        User,

        /// <summary>Requested by setting a caption value.</summary>
        System,

        /// <summary>Requested by applying a policy</summary>
        Policy
    }
}
