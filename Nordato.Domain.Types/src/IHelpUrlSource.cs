using System;
using System.Resources;

namespace Nordato.Domain.Types
{
    /// <summary>
    /// Represents a standard way to access/find help URLs/URIs
    /// </summary>
    public interface IHelpUrlSource
    {
        /// <summary>
        /// Retrieves/sets a help URI by key identifier 
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        Uri this[string key] { get; set; }
    }
}
