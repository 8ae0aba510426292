/*
 * One date choice: match text, offset unit and offset amount.
 */
namespace Nordato.Domain.Types.MetadataSystem.Behaviors
{
	public class DateChoiceMapping
	{
		public string WhenMatch { get; set; }

		public int OffsetAmount { get; set; }

		public OffsetType OffsetType { get; set; }
	}
}
