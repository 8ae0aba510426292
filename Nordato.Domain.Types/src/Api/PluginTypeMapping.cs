/*
 * Converts between the stored plugin type number and the PluginType enum. Only 0 maps to
 * MetadataAdapter, and any other number, such as 5, maps to Unknown.
 */
namespace Nordato.Domain.Types.Api
{
    public class PluginTypeMapping
    {
        public enum PluginType
        {
            Unknown = -1,
            MetadataAdapter = 0
        }

        public static PluginType GetEnum(int value)
        {
            if (value == 0)
            {
                return PluginType.MetadataAdapter;
            }
            else
            {
                return PluginType.Unknown;
            }
        }

        public static int GetNumber(PluginType enumVal)
        {
            return (int)enumVal;
        }
    }
}
