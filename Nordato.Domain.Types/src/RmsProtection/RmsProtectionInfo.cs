/*
 * Data-contract record stating whether RMS protection is present and the name of the RMS template.
 */
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.RmsProtection
{
	[DataContract(Namespace = "http://nordato.com/ent/ws/1/d/metadata")]
	public class RmsProtectionInfo
	{
		[DataMember]
		public bool HasRmsProtection { get; set; }

		[DataMember]
		public string RmsTemplateName { get; set; }
	}
}
