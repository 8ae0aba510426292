using System.Collections.Generic;

namespace Nordato.Domain.Types.Helpers.TextTemplating
{
    /// <summary>
    /// Template context that looks keys up in a dictionary; parameters are ignored.
    /// </summary>
    public class WrappedDictionaryContext<T> : ITextTemplateContext
    {
        private readonly IDictionary<string, T> data;

        public WrappedDictionaryContext(IDictionary<string, T> data)
        {
            this.data = data;
        }

        public bool Evaluate(string key, string parameters, out object value)
        {
            T found;
            // The key is checked for null because a dictionary's TryGetValue throws on a null key.
            if (key != null && data != null && data.TryGetValue(key, out found))
            {
                // A stored null still counts as resolved, so the code renders as empty text rather
                // than being kept.
                value = found;
                return true;
            }

            value = null;
            return false;
        }
    }
}
