using System;

namespace Nordato.Domain.Types.Helpers.TextTemplating
{
    /// <summary>
    /// Template context that asks a callback for each (key, parameters); a null answer counts as
    /// unresolved.
    /// </summary>
    public class DelegatedTemplateContext : ITextTemplateContext
    {
        private readonly Func<string, string, object> callback;

        public DelegatedTemplateContext(Func<string, string, object> callback)
        {
            this.callback = callback;
        }

        public bool Evaluate(string key, string parameters, out object value)
        {
            value = callback(key, parameters);
            return value != null;
        }
    }
}
