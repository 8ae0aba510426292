/*
 * Settings receiver that fills itself from string key/value pairs.
 */
using System.Collections.Generic;

namespace Nordato.Plugin.Interface
{
    public interface ILoadFromDictionary
    {
        void Load(IDictionary<string, string> data);
    }
}
