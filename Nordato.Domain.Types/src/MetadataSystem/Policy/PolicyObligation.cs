/*
 * Root data contract of the obligation types, holding a message that defaults to empty and a
 * severity. AsJson serializes the runtime type rather than this base type, so subclass members
 * appear in the JSON text it returns.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace Nordato.Domain.Types.MetadataSystem.Policy
{
	[DataContract(Name = "PolicyObligation", Namespace = "http://vendor.example/ent/ws/1/d/metadata")]
	public abstract class PolicyObligation
	{
		[DataMember]
		public string Message { get; set; }

		[DataMember]
		public ObligationSeverity Severity { get; set; }

		protected PolicyObligation()
		{
			this.Message = "";
		}

		public override string ToString()
		{
			return $"Type: {GetType().Name}, Sev: {Severity}";
		}

		public string AsJson
		{
			get
			{
				using (MemoryStream stream = new MemoryStream())
				{
					var serializer = new DataContractJsonSerializer(this.GetType());
					serializer.WriteObject(stream, this);
					// Writing leaves the stream positioned at its end, so without rewinding the
					// reader would return an empty string.
					stream.Seek(0, SeekOrigin.Begin);
					string result = null;
					using (StreamReader reader = new StreamReader(stream, true))
					{
						result = reader.ReadToEnd();
					}

					return result;
				}
			}
		}
	}
}
