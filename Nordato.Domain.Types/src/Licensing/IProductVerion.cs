namespace Nordato.Domain.Types.Licensing
{
    /// <summary>
    /// Represents an object that exposes a licensed product version.
    /// </summary>
    public interface IProductVerion
    {
        /// <summary>
        /// Gets the licensed product version.
        /// </summary>
        LicensedProductVersion Version { get; }
    }
}
