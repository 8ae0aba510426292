/*
 * Holds the configuration key name for the plug-in folder setting.
 */
namespace Nordato.Metadata.SDK
{
	internal static class AppSettingConstants
	{
		public class Keys
		{
			public const string PlugInFolderKey = "PlugInFolder";
		}
	}
}
