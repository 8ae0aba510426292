/*
 * Reads and writes metadata as plain key=value lines. Lines starting with @NAMESPACE or
 * @TRACKINGID set those fields, and every other line adds a value to the property named by its
 * key. Serialize writes the same layout back with an index and quotes on each value, and Parse
 * strips them again.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using Nordato.Domain.Types.MetadataSystem.Serialization.Data;

namespace Nordato.Domain.Types.MetadataSystem.MetadataStringParsers
{
	public class UserStringMetadataStringParser : IMetadataStringParser
	{
		public bool CanParse(string hint)
		{
			return hint.Length == 0 || hint.Contains("=");
		}

		public SerializableMetadata Parse(string content)
		{
			SerializableMetadata metadata = new SerializableMetadata(false);

			using (var reader = new StringReader(content))
			{
				var line = reader.ReadLine();
				while (line != null)
				{
					if (string.IsNullOrWhiteSpace(line))
					{
						line = reader.ReadLine();
						continue;
					}

					int eq = line.IndexOf('=');
					if (eq == -1)
					{
						throw new FormatException(Properties.ErrorMessages.InvalidMetadataTextFormatMissingEq);
					}

					// The key ends at the first '[' when it comes before '=' and is not the first
					// character. For example, "color[1]='red'" gives the key color and the value
					// red.
					var bracket = line.IndexOf('[');
					var len = eq;

					if (bracket > 0)
					{
						len = Math.Min(bracket, eq);
					}

					string key = line.Substring(0, len).Trim(' ');
					// Everything after the first '=' is the value, so any later '=' signs stay in
					// it. Spaces and quote characters around it are trimmed.
					string value = line.Substring(eq + 1).Trim(' ', '\'', '"');
					if (key.StartsWith("@"))
					{
						// Directive names compare case-insensitively, and unknown @ keys are
						// ignored.
						switch (key.Substring(1).ToUpperInvariant())
						{
							case "NAMESPACE":
								metadata.Namespace = value;
								break;

							case "TRACKINGID":
								metadata.TrackingId = new System.Guid(value);
								break;
						}
					}
					else
					{
						metadata.AddValues(key, value);
					}

					line = reader.ReadLine();
				}

				reader.Close();
			}

			return metadata;
		}

		public string Serialize(SerializableMetadata metadata)
		{
			return SerializeMetadata(metadata);
		}

		public static string SerializeMetadata(IMetadataContainer metadata)
		{
			var builder = new StringBuilder();
			builder.AppendLine("@NAMESPACE=" + metadata.Namespace);
			builder.AppendLine(string.Format("{0}={1}", "@TRACKINGID", metadata.TrackingId));

			foreach (var prop in metadata.Properties.ToEnumerable())
			{
				if (prop.Values.IsEmpty)
				{
					builder.Append(prop.Name).AppendLine("=");
				}
				else
				{
					Int32 index = 0;
					foreach (var value in prop.Values.ToEnumerable())
					{
						// Each value is written as name[index]='value', for example color[0]='red'
						// and then color[1]='blue'. A property without values is written as name=
						// with nothing after it.
						builder.Append(prop.Name).Append("[" + index + "]='").Append(value.Value).AppendLine("'");
						index++;
					}
				}
			}


			return builder.ToString();
		}
	}
}
