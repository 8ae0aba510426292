namespace Nordato.Domain.Types.Policy.TextTemplating
{
    /// <summary>
    /// Defines the interface for handling events during the parsing of bracketted text templates
    /// </summary>
    public interface IBracketedTextTemplateParseHandler
    {
        /// <summary>
        /// Called when the parser has detected a literal block in the source text
        /// </summary>
        /// <param name="value">The text of the literal</param>
        /// <param name="userData">The user information passed to the parser</param>
        void OnLiteral(string value, object userData);

        /// <summary>
        /// Called when the parser has detected a property shortcode block in the source text (such as ${CommandManager.SenderName})
        /// </summary>
        /// <param name="fullPropertyName">The property name inside the shortcode block</param>
        /// <param name="userData">The user information passed to the parser</param>
        void OnPropertyValueOutput(string fullPropertyName, object userData);

    }
}
