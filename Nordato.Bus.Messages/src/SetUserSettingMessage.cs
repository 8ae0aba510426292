/*
 * A bus command that carries one user setting to be stored.
 */
namespace Nordato.Bus.Messages
{
    public class SetUserSettingMessage : IBusCommand
    {
        public SetUserSettingMessage()
        {
            // Category starts as an empty string, not null, when it is never assigned.
            Category = string.Empty;
        }

        public string UserName { get; set; }

        public string SettingName { get; set; }

        public string SettingValue { get; set; }

        public string Category { get; set; }
    }
}
