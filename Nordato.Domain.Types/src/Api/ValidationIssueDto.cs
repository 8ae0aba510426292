/*
 * One message produced by validation: a severity Level, the text and its Source.
 * ValidationResultDto collects these.
 */
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Api
{
    #region Using Directives


    #endregion


    [DataContract(Namespace = "http://nordato.example/ent/ws/1/d/policy", IsReference = true)]
    public class ValidationIssueDto : DtoBase
    {
        public ValidationIssueDto()
        {
        }

        [DataMember]
        public ValidationResultCode Level { get; set; }

        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public string Source { get; set; }
    }
}
