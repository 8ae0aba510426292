/*
 * Gets, sets and removes named per-user settings; the session context is optional and defaults to
 * null, and a get returns a string dictionary.
 */
using Nordato.Domain.Types;
using System.Collections.Generic;

namespace Nordato.Domain.Common
{
    public interface ILocalSettingsService
    {
        IDictionary<string, string> GetUserSetting(string userName, string settingName, ISessionContext sessionContext = null);
        void SetUserSetting(string userName, string settingName, string settingValue, ISessionContext sessionContext = null);
        void RemoveUserSetting(string userName, string settingName, ISessionContext sessionContext = null);
    }
}
