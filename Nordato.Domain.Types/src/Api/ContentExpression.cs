/*
 * DTO for a named content-matching pattern, keyed by a GUID, with a plain category string plus
 * Multilingual objects for the category and display name.
 */
using System;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Api
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data", IsReference = true)]
    public class ContentExpression : DtoBase
    {
        [PrimaryKeyProperty]
        [DataMember]
        public Guid ExpressionId { get; set; }

        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Held as text only; nothing here checks or compiles the pattern.
        /// </summary>
        [DataMember]
        public string Pattern { get; set; }

        [DataMember]
        public string Category { get; set; }

        [DataMember]
        public Multilingual CategoryMultilingual { get; set; }

        [DataMember]
        public Multilingual DisplayNameMultilingual { get; set; }
    }
}
