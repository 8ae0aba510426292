using System.Text;

namespace Nordato.Domain.Types.Helpers.TextTemplating
{
    /// <summary>
    /// Renders {{Key}} codes from a template context. A code may carry parameters after the first
    /// ':' ({{Key:parameters}}); without one the parameters are null.
    /// </summary>
    public class SimpleTextTemplate : ITextTemplate
    {
        private const string CodeStart = "{{";
        private const string CodeEnd = "}}";

        private readonly string template;

        public SimpleTextTemplate(string template)
        {
            this.template = template;
        }

        public string Render(ITextTemplateContext data, bool leaveUnresolvedCodes = false)
        {
            return Render(template, data, leaveUnresolvedCodes);
        }

        /// <summary>
        /// Codes the context cannot evaluate are kept as written when leaveUnresolvedCodes is set,
        /// otherwise removed. An unclosed "{{" is kept as text.
        /// </summary>
        public static string Render(string template, ITextTemplateContext data, bool leaveUnresolvedCodes = false)
        {
            if (string.IsNullOrEmpty(template))
            {
                return template;
            }

            var result = new StringBuilder();
            var position = 0;
            while (position < template.Length)
            {
                var start = template.IndexOf(CodeStart, position, System.StringComparison.Ordinal);
                var end = start < 0 ? -1 : template.IndexOf(CodeEnd, start + CodeStart.Length, System.StringComparison.Ordinal);
                if (end < 0)
                {
                    result.Append(template, position, template.Length - position);
                    break;
                }

                result.Append(template, position, start - position);
                var code = template.Substring(start + CodeStart.Length, end - start - CodeStart.Length);
                var separator = code.IndexOf(':');
                var key = (separator < 0 ? code : code.Substring(0, separator)).Trim();
                var parameters = separator < 0 ? null : code.Substring(separator + 1);

                object value;
                if (data != null && data.Evaluate(key, parameters, out value))
                {
                    result.Append(value);
                }
                else if (leaveUnresolvedCodes)
                {
                    result.Append(template, start, end + CodeEnd.Length - start);
                }

                position = end + CodeEnd.Length;
            }

            return result.ToString();
        }
    }
}
