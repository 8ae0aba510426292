namespace Nordato.Domain.Types.MetadataSystem
{
    /// <summary>
    /// Represents an object that contains properties.
    /// </summary>
    public interface IHaveProperties
    {
        /// <summary>
        /// The property set of the object.
        /// </summary>
        IMetadataPropertySet Properties { get; }
    }
}
