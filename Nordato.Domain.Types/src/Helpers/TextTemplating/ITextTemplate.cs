using System.Linq;

namespace Nordato.Domain.Types.Helpers.TextTemplating
{
    /// <summary>
    /// Provides the functionality of a text template processor.
    /// </summary>
    public interface ITextTemplate
    {
        /// <summary>
        /// Initiates the text template rendering process.
        /// </summary>
        /// <param name="data">Data provider specification.</param>
        /// <param name="leaveUnresolvedCodes">Flag that determines whether blocks that cannot be rendered
        /// should be output with their block contents intact (true) or whether they should be
        /// removed from the output (false).</param>
        /// <returns>Rendered text.</returns>
        string Render(ITextTemplateContext data, bool leaveUnresolvedCodes = false);
    }
}
