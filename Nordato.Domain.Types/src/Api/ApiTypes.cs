/*
 * Enumerations sent through data contracts: how content and context filters combine matches, what
 * happens after a step, where an item moves in an ordered list, and how a parameter's values are
 * restricted. Each member is serialized by its name. Because no member sets a value, each one's
 * number is its position, counting from zero.
 */
using System.CodeDom;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Api
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public enum ContentMatchMode
    {
        [EnumMember]
        MatchAny,

        [EnumMember]
        MatchAll,

        /// <summary>
        /// ContextFilterMatchMode has no Unknown member. Here the zero default is MatchAny, not
        /// Unknown.
        /// </summary>
        [EnumMember] 
        Unknown
    }

    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/policy")]
    public enum ContextFilterMatchMode
    {
        [EnumMember]
        MatchAny,

        [EnumMember]
        MatchAll
    }

    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/policy")]
    public enum ContinueBehavior
    {
        [EnumMember]
        Continue,

        [EnumMember]
        Stop,

        [EnumMember]
        Break
    }

    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/policy")]
    public enum MoveDirection
    {
        [EnumMember]
        Up,

        [EnumMember]
        Down,

        [EnumMember]
        Top,

        [EnumMember]
        Bottom
    }

    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/policy")]
    public enum ParameterValueRestriction
    {
        /// <summary>
        /// Only the member name goes over the wire, so renaming a member breaks existing messages.
        /// Its number changes only if members above it are moved.
        /// </summary>
        [EnumMember] None,
        [EnumMember] Predefined,
        [EnumMember] Multilingual,

        // Restrictions callers name beyond the three above; appended so existing values stay.
        [EnumMember] AllowAnyValue,
        [EnumMember] AllowOtherValues,
        [EnumMember] BoundedPredefinedAllowEdit,
        [EnumMember] Fixed,
        [EnumMember] Free,
        [EnumMember] FreeText,
        [EnumMember] PredefinedValuesOnly,
        [EnumMember] Restricted,
        [EnumMember] RestrictedToExistingValues,
        [EnumMember] SingleValueFromPredefinedList,
        [EnumMember] Specified,
        [EnumMember] Text,
        [EnumMember] TextInput,
        [EnumMember] Unspecified,
        [EnumMember] ValueOnly
    }
}
