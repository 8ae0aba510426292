/*
 * Adds a StyleHint string that raises a change notification on every assignment, even when the
 * value is unchanged.
 */
using Nordato.Runtime.Utilities;

namespace Nordato.Runtime.MetadataSystem.Ui
{
	public class Visual : NotifyingDynamicObject
	{
		string styleHint;

		public string StyleHint
		{
			get { return styleHint; }
			set
			{
				styleHint = value;
				OnPropertyChanged( "StyleHint" );
			}
		}
	}
}
