/*
 * Plain settings for a selection dialog, passed in through SelectionDialogController.LoadConfig.
 * Position and size values are nullable, so null can mark a value as not given, as distinct from
 * zero.
 */
namespace Nordato.Runtime.MetadataSystem.Ui
{
	public class SelectionDialogConfiguration
	{
		public double? X { get; set; }
		public double? Y { get; set; }
		public double? Width { get; set; }
		public double? Height { get; set; }
		public double? MinWidth { get; set; }
		public double? MinHeight { get; set; }
		public double? MaxWidth { get; set; }
		public double? MaxHeight { get; set; }
		public string WindowTitle { get; set; }
		public string Preamble { get; set; }
		public bool HideLogo { get; set; }
		public bool NonModal { get; set; }
		public bool PreventCancel { get; set; }
		public string PreventCancelMessage { get; set; }
		public string MultipleItemsSelectedText { get; set; }
	}
}
