/*
 * Attaches an integer rank to a member. GetRank reads the rank back from an enum value's field by
 * reflection.
 */
using System;

namespace Nordato.Domain.Types
{
    public class RankAttribute : Attribute
    {
        public readonly int Rank;

        public RankAttribute(int rank)
        {
            this.Rank = rank;
        }

        /// <summary>
        /// Looks up the enum field named by the value's ToString. An undefined number or a
        /// combination of flags has no single member name, so it gets an empty array and returns
        /// null, as does a member without the attribute.
        /// </summary>
        public static int? GetRank(Enum enumerator)
        {
            var enumeratorMembers = enumerator.GetType().GetMember(enumerator.ToString());
            if (enumeratorMembers != null && enumeratorMembers.Length > 0)
            {
                var enumeratorMemberReal = enumeratorMembers[0];

                var rankCustomAttributes = enumeratorMemberReal.GetCustomAttributes(typeof(RankAttribute), false);
                if (rankCustomAttributes != null && rankCustomAttributes.Length > 0)
                {
                    var rankCustomAttributeReal = rankCustomAttributes[0] as RankAttribute;
                    return rankCustomAttributeReal.Rank;
                }
            }
            return null;
        }
    }
}
