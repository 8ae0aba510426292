/*
 * Holds settable validation message texts for the whole process. The static constructor seeds them
 * with English defaults, and any assignment is seen by every later reader.
 */
namespace Nordato.Domain.Types.MetadataSystem
{
    public static class MetadataSystemConfiguration
    {
        static MetadataSystemConfiguration()
        {
            RequiredSelectionMessage = "A value is required.";
            FieldValuesCountOverMax = "Too many values selected.";
        }

        public static string RequiredSelectionMessage { get; set; }

        public static string FieldValuesCountOverMax { get; set; }
    }

}
