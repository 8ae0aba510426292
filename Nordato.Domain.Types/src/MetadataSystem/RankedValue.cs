/*
 * Pairs a value with a rank; FieldHelper treats rank -1 as ignorable.
 */
namespace Nordato.Domain.Types.MetadataSystem
{
    public class RankedValue
    {

        public object Value { get; set; }

        public int Rank { get; set; }

    }

}
