/*
 * Defines AuditParameter, a serializable name/value node that can hold a list of child parameters,
 * and AuditParameters, the list that holds them. Filter and GetValueOf search only the direct
 * children, matching names without regard to case. ToXml renders two levels of that tree as XML.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using Nordato.Domain.Types.Extensions;

namespace Nordato.Domain.Types.Auditing
{
	#region Public Interface

	[DataContract(Namespace = "http://vendor.example/ent/ws/1/d/audit")]
	[DebuggerDisplay("Name='{Name}';Value='{Value}'")]
	public class AuditParameter
	{
		public AuditParameter ()
		{
		}

		public AuditParameter (string name, string value)
		{
			if (string.IsNullOrEmpty (name)) {
				throw new ArgumentException ("Name cannot be empty", "name");
			}

			Name = name;
			Value = value;
		}

		/// <summary>
		/// new AuditParameter("x") binds here. The params array is then empty rather than null, so
		/// Parameters becomes an empty list. An explicit null array leaves Parameters null.
		/// </summary>
		public AuditParameter (string name, string value = null, params AuditParameter[] childParameters)
		{
			if (string.IsNullOrEmpty (name)) {
				throw new ArgumentException ("Name cannot be empty", "name");
			}

			Name = name;
			Value = value;

			if (childParameters != null) {
				Parameters = new AuditParameters ();
				childParameters.ForEach (Parameters.Add);
			}
		}

		[DataMember (IsRequired = true)]
		public string Name { get; set; }

		[DataMember (EmitDefaultValue = false)]
		public string Value { get; set; }

		[DataMember (EmitDefaultValue = false)]
		public AuditParameters Parameters { get; set; }

		public IEnumerable<AuditParameter> Filter (string parameterName)
		{
			if (Parameters != null) {
				foreach (var param in Parameters) {
					if (string.Equals (param.Name, parameterName, System.StringComparison.OrdinalIgnoreCase)) {
						yield return param;
					}
				}
			}
		}

		/// <summary>
		/// Extracts an audit parameter that was written to the event
		/// </summary>
		public string GetValueOf (string parameterName, string fallback = null)
		{
			// Returns the first matching child's Value even when that Value is null. The fallback
			// is used only when no child matches or there are no children.
			if (Parameters != null) {
				foreach (var param in Parameters) {
					if (string.Equals (param.Name, parameterName, System.StringComparison.OrdinalIgnoreCase)) {
						return param.Value;
					}
				}
			}

			return fallback;
		}

		public void ToXml (XmlWriter writer)
		{
			// Writes an element named Name, with one child element for each child that has
			// children of its own; those grandchildren become attributes. A repeated attribute
			// name keeps its first value. Value fields and childless children are not written.
			writer.WriteStartElement (Name);
			if (Parameters != null) {
				foreach (var parameter in Parameters) {
					if ((parameter.Parameters != null) && (parameter.Parameters.Count > 0)) {
						writer.WriteStartElement (parameter.Name);
						var writtenAttributes = new List<string> ();
						foreach (var subParameter in parameter.Parameters) {
							if (writtenAttributes.Contains (subParameter.Name) == false) {
								writer.WriteAttributeString (subParameter.Name, subParameter.Value);
								writtenAttributes.Add (subParameter.Name);
							}
						}
						writer.WriteEndElement ();
					}
				}
			}
			writer.WriteEndElement ();
		}
	}

	public class AuditParameters : System.Collections.Generic.List<AuditParameter>
	{
		public AuditParameters() : base()
		{
		}
    }

    #endregion
}
