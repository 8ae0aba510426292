using Nordato.Domain.Types.MetadataSystem.Schemas;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Runtime.MetadataSystem.Data.Nodes
{
    /// <summary>
    /// A collection of Captions that can be retrieved through the indexer.
    /// </summary>
    public interface ICaptionSet
    {
        /// <summary>
        /// Allows users to look up a specific multilingual by name.        
        /// </summary>
        /// <param name="labelSetName">The caption name.</param>
        /// <returns>Returns the requested multilingual.</returns>
        Multilingual this[string labelSetName] { get; }
    }
}
