/*
 * The result of a validation: an overall ResultCode and the individual issues. Level and
 * ResultCode share the ValidationResultCode type, but nothing here computes one from the other.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Api
{
    #region Using Directives


    #endregion


    [DataContract(Namespace = "http://nordato.example/ent/ws/1/d/policy", IsReference = true)]
    public class ValidationResultDto : DtoBase
    {
        public ValidationResultDto()
        {
        }

        [DataMember]
        public ValidationResultCode ResultCode { get; set; }

        [DataMember]
        public IEnumerable<ValidationIssueDto> Issues { get; set; }
    }
}
