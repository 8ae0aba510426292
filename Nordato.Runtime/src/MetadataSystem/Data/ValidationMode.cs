using System;

namespace Nordato.Runtime.MetadataSystem.Data
{
    /// <summary>
    /// Defines the behavior of Schema and container validation methods.
    /// </summary>
    [Obsolete("Please remove all uses of this enum")]
    public enum ValidationMode
    {
        /// <summary>
        /// Validation just checks for errors.
        /// </summary>
        Check,
        
        /// <summary>
        /// Conditional validation will apply some changes if required.
        /// </summary>
        Commit
    }
}
