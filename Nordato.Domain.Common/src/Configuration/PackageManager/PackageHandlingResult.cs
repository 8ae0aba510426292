namespace Nordato.Configuration.PackageManager
{
    /// <summary>
    /// Outcome of opening or saving a package.
    /// </summary>
    public enum PackageHandlingResult
    {
        /// <summary>
        /// The package file was read or written.
        /// </summary>
        Success,

        /// <summary>
        /// No file was at the path, so an empty package was started.
        /// </summary>
        Created,

        /// <summary>
        /// The file could not be read or written as a package.
        /// </summary>
        Failure
    }
}
