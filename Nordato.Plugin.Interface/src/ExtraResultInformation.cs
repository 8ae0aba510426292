/*
 * Optional extra details a WriteResult can carry: an availability flag, an event id and text.
 * IsInformationAvailable starts as Unspecified, the zero value.
 */
namespace Nordato.Plugin.Interface
{
    public class ExtraResultInformation
    {
        public enum ExtraInformationAvailable
        {
            Unspecified,
            Yes,
            No
        }
        public ExtraResultInformation.ExtraInformationAvailable IsInformationAvailable { get; set; }
        public int EventId { get; set; }
        public string Details { get; set; }

    }
}
