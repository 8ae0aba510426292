/*
 * Name can be set only inside its assembly, as MetaPath parsing does; FullSegment returns Name and
 * is what MetaPath joins with dots.
 */
namespace Nordato.Domain.Types.MetadataSystem
{
    public class MetaPathSegment
    {

        public MetaPathSegment()
        {

        }

        public string Name { get; internal set; }

        public string FullSegment
        {
            get
            {
                return Name;
            }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
