/*
 * Visual settings of a schema item. Style and ControlStyle are two views of one value, kept in
 * step by their setters: setting Style parses it into the enum, and setting ControlStyle writes
 * the enum name back into Style.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.MetadataSystem.Schemas
{
	[DataContract(Name = "SchemaItemVisualSettings", Namespace = "http://vendor.example/ent/ws/1/d/metadata")]
	public class SchemaItemVisualSettings
	{
		[DataMember]
		[Required]
		public int IndentLevel { get; set; }

		[DataMember]
		[Required]
		public bool DisplaySelectedColor { get; set; }

		[DataMember]
		[Required]
		public bool IsOneClickEnabled { get; set; }

		[DataMember]
		public Guid AlternateDisplayTextId { get; set; }

		private string style;
		[DataMember]
		[Required]
		public string Style
		{
			get
			{
				return this.style;
			}
			set
			{
				this.style = value;
				this.SetControlStyle(this.style);
			}
		}

		private ControlStyle controlStyle;
		[IgnoreDataMember]
		public ControlStyle ControlStyle
		{
			get { return this.controlStyle; }
			set
			{
				this.controlStyle = value;
				this.style = this.controlStyle.ToString();
			}
		}

		private void SetControlStyle(string style)
		{
			// Parsing ignores case. An unparseable or null style falls back to
			// ControlStyle.Default, while Style keeps the raw text, so "bogus" stays in Style
			// alongside Default.
			if (!Enum.TryParse<ControlStyle>(style, true, out this.controlStyle))
			{
				this.controlStyle = Schemas.ControlStyle.Default;
			}
		}
	}
}
