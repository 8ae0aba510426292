using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Security;
using System.Text;
using System.Xml;

namespace Nordato.Common.XmlFormattedText.XmlFormattedTextLegacyHelpers
{
	/// <summary>
	/// Represents a pair of a section of formatted text and a format description.
	/// </summary>
	public class XmlEmbeddedFormatSection
	{
		//the formatted text chunk it wraps
		private readonly XmlFormattedTextSection chunk;

		/// <summary>
		/// Gets or sets the format object.
		/// </summary>
		/// <value>
		/// The format.
		/// </value>
		public XmlFormatDescription Format
		{
			get;
			set;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="XmlEmbeddedFormatSection"/> class.
		/// </summary>
		/// <param name="format">
		/// The format object.
		/// </param>
		/// <param name="chunk">
		/// The section of the chunk.
		/// </param>
		public XmlEmbeddedFormatSection(XmlFormatDescription format, XmlFormattedTextSection chunk)
		{
			this.Format=format;
			this.chunk=chunk;
		}

		/// <summary>
		/// Gets the body of the chunk.
		/// </summary>
		/// <value>
		/// The contents of the chunk;
		/// </value>
		public string Body
		{
			// A null chunk gives a null body and no exception.
			get { return chunk?.Body;}
		}
	}

	/// <summary>
	/// Represents a set of XmlFormatDescription objects.
	/// </summary>
	public class XmlFormatCollection
	{
		/// <summary>
		/// The formats tag.
		/// </summary>
		public const string TagCollection = "formats";

		/// <summary>
		/// Gets or sets the formats.
		/// </summary>
		/// <value>
		/// The formats.
		/// </value>
		public Dictionary<string, XmlFormatDescription> Formats
		{
			get;
			set;
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="XmlFormatCollection"/> class.
		/// </summary>
		public XmlFormatCollection()
		{
			// Every new collection starts with a "default" entry, which DefaultFormatDescription
			// and the FormattedSections fallback look up by key.
			this.Formats=new Dictionary<string, XmlFormatDescription>()
			{
				{"default", new XmlFormatDescription()}
			};
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="XmlFormatCollection"/> class.
		/// </summary>
		/// <param name="other">
		/// The collection to clone from.
		/// </param>
		public XmlFormatCollection(XmlFormatCollection other)
		{
			// Deep copy: each description is cloned, so editing the copy leaves the source alone.
			// A source without "default" gives a copy without it.
			Formats=new Dictionary<string, XmlFormatDescription>(other.Formats.Count);
			foreach(string key in other.Formats.Keys)
			Formats[key]=other.Formats[key].Clone();
		}
		
		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <returns>
		/// The newly cloned object.
		/// </returns>
		public XmlFormatCollection Clone()
		{
			return new XmlFormatCollection(this);
		}

		/// <summary>
		/// Updates the format.
		/// </summary>
		/// <param name="format">
		/// The format object to update.
		/// </param>
		public void UpdateFormat(XmlFormatDescription format)
		{
			// Replaces any entry with the same ID, so the last one parsed for an ID wins.
			Formats[format.ID]=format;
		}

		/// <summary>
		/// Converts to its XML representation.
		/// </summary>
		/// <returns>
		/// XML formatted string.
		/// </returns>
		public string ToXml()
		{
			StringBuilder sb=new StringBuilder();
			sb.Append("<");
			sb.Append(TagCollection);
			sb.Append(">\r\n");

			foreach(string name in Formats.Keys)
			{
				sb.Append(Formats[name].ToXml());
				sb.Append("\r\n");
			}

			sb.Append("</");
			sb.Append(TagCollection);
			sb.Append(">\r\n");

			return sb.ToString();
		}
		
		/// <summary>
		/// Create a format collection instance from a parsed XML node.
		/// </summary>
		/// <param name="node">
		/// Holds the collection XML node.
		/// </param>
		/// <returns>
		/// New instance or null.
		/// </returns>
		public static XmlFormatCollection FromXml(XmlNode node)
		{
			try
			{
				// The new collection already holds a default entry, so a formats node with no
				// children still yields a usable collection.
				XmlFormatCollection col=new XmlFormatCollection();

				// A node with another name gives null; callers use this to pick the formats child
				// out of its siblings.
				if(node.Name!=TagCollection) return null;

				foreach(XmlNode child in node.ChildNodes)
				{
					XmlFormatDescription desc=XmlFormatDescription.FromXml(child);
					// Children that are not valid format elements, including whitespace text
					// nodes, are skipped.
					if(desc!=null)
						col.UpdateFormat(desc);
				}

				return col;
			}
			catch(Exception)
			{
				Debug.WriteLine("ERROR: Cannot parse collection from XML node!");
				return null;
			}
		}


		/// <summary>
		/// Finds the format id.
		/// </summary>
		/// <param name="format">
		/// Contains the format to search for.
		/// </param>
		/// <returns>
		/// The string id of the matching format.
		/// </returns>
		public string FindFormatID(XmlFormatDescription format)
		{
			// Matching goes by Equals, which ignores ID, so the first key whose fields match is
			// returned, including "default".
			foreach(string key in Formats.Keys)
			{
				if(Formats[key].Equals(format))
					return key;
			}
			return null;
		}
		/// <summary>
		/// Return the default (first) format description.
		/// </summary>
		/// <returns>
		/// The default format description.
		/// </returns>
		public XmlFormatDescription DefaultFormatDescription()
		{
			// Throws KeyNotFoundException if the "default" key is gone, for example after copying
			// a collection that lacked it.
			return Formats["default"];
		}
	}
	
	/// <summary>
	/// Represents a format description for formatted data.
	/// </summary>
	public class XmlFormatDescription
	{
		//The format tag.
		public const string TagFormat="format";
		//The ID attribute.
		public const string AttrId="id";
		//The font family attribute.
		public const string AttrFamily="family";
		//The font size attribute.
		public const string AttrSize="size";
		//The font color attribute.
		public const string AttrColor="color";
		//The font weight attribute.
		public const string AttrWeight="bold";
		//The font style attribute.
		public const string AttrStyle="italic";
		//The font decoration attribute.
		public const string AttrDecoration="underline";
		//The strikethrough decoration attribute.
		public const string AttrStrikethrough="strikethrough";
		//The superscript decoration attribute.
		public const string AttrSuper="super";
		//The subscript decoration attribute.
		public const string AttrSub="sub";
		//The align attribute.
		public const string AttrAlign="align";
		//The hyperlink url atribute.
		public const string AttrHyperlink="href";
		//The default format string ID.
		public const string DefaultId="default";
		//The default font size.
		public const float DefaultSize=170; //measured in twips
		//The minimum allowed font size.
		public const float MinSize=12; //measured in twips
		//The maximum allowed font size.
		public const float MaxSize=1280; //measured in twips
		//Bitmask for the RGB component of a color.
		public const int RgbMask=0xFFFFFF;
		//Default paragraph alignment.
		public const ParagraphAlignment DefaultAlignment=ParagraphAlignment.Left;
		//The default font family.
		public static readonly string DefaultFamily=System.Drawing.FontFamily.GenericSansSerif.Name;
		//The default text color.
		public static readonly int DefaultColor=Color.Black.ToArgb();

		/// <summary>
		/// Alignment options for a paragraph.
		/// </summary>
		public enum ParagraphAlignment
		{
			Left=0,
				Right,
				Center
		}

		/// <summary>
		/// Gets or sets the font decoration (underlined).
		/// </summary>
		/// <value>
		/// <c>true</c> if [font decoration]; otherwise, <c>false</c>.
		/// </value>
		public bool FontDecoration
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the font family.
		/// </summary>
		/// <value>
		/// The name of the font family.
		/// </value>
		public string FontFamily
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the font style (italic).
		/// </summary>
		/// <value>
		/// <c>true</c> if [font style]; otherwise, <c>false</c>.
		/// </value>
		public bool FontStyle
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the font weight (bold).
		/// </summary>
		/// <value>
		/// <c>true</c> if [font weight]; otherwise, <c>false</c>.
		/// </value>
		public bool FontWeight
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the hyperlink reference (url).
		/// </summary>
		/// <value>
		/// The hyperlink ref.
		/// </value>
		public string HyperlinkRef
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the unique ID of the format.
		/// </summary>
		/// <value>
		/// The id.
		/// </value>
		public string ID
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the paragraph alignment.
		/// </summary>
		/// <value>
		/// The paragraph alignment.
		/// </value>
		public ParagraphAlignment ParaAlign
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the font strikethrough decoration.
		/// </summary>
		/// <value>
		/// <c>true</c> if [font strikethrough]; otherwise, <c>false</c>.
		/// </value>
		public bool StrikeThrough
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the font subscript decoration.
		/// </summary>
		/// <value>
		/// The Subscript.
		/// </value>
		public bool Subscript
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the font superscript decoration.
		/// </summary>
		/// <value>
		/// <c>true</c> if Superscript; otherwise, <c>false</c>.
		/// </value>
		public bool Superscript
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the color of the text.
		/// </summary>
		/// <value>
		/// The color of the text.
		/// </value>
		public int TextColor
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the size of the text.
		/// </summary>
		/// <value>
		/// The size of the text.
		/// </value>
		public float TextSize
		{
			get;
			set;
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="XmlFormatDescription"/> class.
		/// </summary>
		/// <param name="id">
		/// Name ID for this format description.
		/// </param>
		/// <param name="fontFamily">
		/// The font family.
		/// </param>
		/// <param name="textSize">
		/// Size of the font in twips (1/20th of a point).
		/// </param>
		/// <param name="textColor">
		/// The rgb text color.
		/// </param>
		/// <param name="bold">
		/// The bold flag.
		/// </param>
		/// <param name="italic">
		/// The italic flag.
		/// </param>
		/// <param name="underline">
		/// The underline flag.
		/// </param>
		/// <param name="strikethrough">
		/// The strikethrough flag.
		/// </param>
		/// <param name="superscript">
		/// The superscript text flag.
		/// </param>
		/// <param name="subscript">
		/// The subscript text flag.
		/// </param>
		/// <param name="align">
		/// The ParagraphAlignment flags.
		/// </param>
		/// <param name="hyperLinkUrl">
		/// The hyper link URL.
		/// </param>
		public XmlFormatDescription(string id, string fontFamily, float textSize, int textColor, bool bold, bool italic, bool underline, bool strikethrough, bool superscript, bool subscript, ParagraphAlignment align, string hyperLinkUrl)
		{
			ID=string.IsNullOrEmpty(id)?DefaultId:id;
			FontFamily=string.IsNullOrEmpty(fontFamily)?DefaultFamily:fontFamily;
			// Zero or negative sizes take the default, then the result is clamped to
			// MinSize..MaxSize: 5 becomes 12 and 2000 becomes 1280.
			TextSize=(textSize<=0)?DefaultSize:textSize;
			if(TextSize<MinSize) TextSize=MinSize;
			if(TextSize>MaxSize) TextSize=MaxSize;
			// Keeps only the 24 colour bits and drops any alpha byte.
			TextColor=textColor&RgbMask;
			FontWeight=bold;
			FontStyle=italic;
			FontDecoration=underline;
			StrikeThrough=strikethrough;
			Superscript=superscript;
			Subscript=subscript;
			ParaAlign=align;
			HyperlinkRef=hyperLinkUrl;
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="XmlFormatDescription"/> class.
		/// </summary>
		/// <param name="id">
		/// Name ID for this format description.
		/// </param>
		/// <param name="fontFamily">
		/// The font family.
		/// </param>
		/// <param name="textSize">
		/// Size of the font in twips (1/20th of a point).
		/// </param>
		/// <param name="textColor">
		/// The rgb text color.
		/// </param>
		/// <param name="bold">
		/// The bold flag.
		/// </param>
		/// <param name="italic">
		/// The italic flag.
		/// </param>
		/// <param name="underline">
		/// The underline flag.
		/// </param>
		/// <param name="strikethrough">
		/// The strikethrough flag.
		/// </param>
		/// <param name="superscript">
		/// The superscript text flag.
		/// </param>
		/// <param name="subscript">
		/// The subscript text flag.
		/// </param>
		public XmlFormatDescription(string id, string fontFamily, float textSize, int textColor, bool bold, bool italic, bool underline, bool strikethrough, bool superscript, bool subscript) : this(id, fontFamily, textSize, textColor, bold, italic, underline, strikethrough, superscript, subscript, ParagraphAlignment.Left, string.Empty) {}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="XmlFormatDescription"/> class.
		/// </summary>
		/// <param name="id">
		/// Name ID for this format description.
		/// </param>
		/// <param name="fontFamily">
		/// The font family.
		/// </param>
		/// <param name="textSize">
		/// Size of the font in twips (1/20th of a point).
		/// </param>
		/// <param name="textColor">
		/// The rgb text color.
		/// </param>
		/// <param name="bold">
		/// The bold flag.
		/// </param>
		/// <param name="italic">
		/// The italic flag.
		/// </param>
		/// <param name="underline">
		/// The underline flag.
		/// </param>
		/// <param name="strikethrough">
		/// The strikethrough flag.
		/// </param>
		/// <param name="superscript">
		/// The superscript text flag.
		/// </param>
		public XmlFormatDescription(string id, string fontFamily, float textSize, int textColor, bool bold, bool italic, bool underline, bool strikethrough, bool superscript) : this(id, fontFamily, textSize, textColor, bold, italic, underline, strikethrough, superscript, false, ParagraphAlignment.Left, string.Empty) {}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="XmlFormatDescription"/> class.
		/// </summary>
		/// <param name="id">
		/// Name ID for this format description.
		/// </param>
		/// <param name="fontFamily">
		/// The font family.
		/// </param>
		/// <param name="textSize">
		/// Size of the font in twips (1/20th of a point).
		/// </param>
		/// <param name="textColor">
		/// The rgb text color.
		/// </param>
		/// <param name="bold">
		/// The bold flag.
		/// </param>
		/// <param name="italic">
		/// The italic flag.
		/// </param>
		/// <param name="underline">
		/// The underline flag.
		/// </param>
		/// <param name="strikethrough">
		/// The strikethrough flag
		/// </param>
		public XmlFormatDescription(string id, string fontFamily, float textSize, int textColor, bool bold, bool italic, bool underline, bool strikethrough) : this(id, fontFamily, textSize, textColor, bold, italic, underline, strikethrough, false, false, ParagraphAlignment.Left, string.Empty) {}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="XmlFormatDescription"/> class.
		/// </summary>
		/// <param name="id">
		/// Name ID for this format description.
		/// </param>
		/// <param name="fontFamily">
		/// The font family.
		/// </param>
		/// <param name="textSize">
		/// Size of the font in twips (1/20th of a point).
		/// </param>
		/// <param name="textColor">
		/// The rgb text color.
		/// </param>
		/// <param name="bold">
		/// The bold flag.
		/// </param>
		/// <param name="italic">
		/// The italic flag.
		/// </param>
		/// <param name="underline">
		/// The underline flag.
		/// </param>
		public XmlFormatDescription(string id, string fontFamily, float textSize, int textColor, bool bold, bool italic, bool underline) : this(id, fontFamily, textSize, textColor, bold, italic, underline, false, false, false, ParagraphAlignment.Left, string.Empty) {}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="XmlFormatDescription"/> class.
		/// </summary>
		/// <param name="id">
		/// Name ID for this format description.
		/// </param>
		/// <param name="fontFamily">
		/// The font family.
		/// </param>
		/// <param name="textSize">
		/// Size of the font in twips (1/20th of a point).
		/// </param>
		/// <param name="textColor">
		/// The rgb text color.
		/// </param>
		/// <param name="bold">
		/// The bold flag.
		/// </param>
		/// <param name="italic">
		/// The italic flag.
		/// </param>
		public XmlFormatDescription(string id, string fontFamily, float textSize, int textColor, bool bold, bool italic) : this(id, fontFamily, textSize, textColor, bold, italic, false, false, false, false, ParagraphAlignment.Left, string.Empty) {}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="XmlFormatDescription"/> class.
		/// </summary>
		/// <param name="id">
		/// Name ID for this format description.
		/// </param>
		/// <param name="fontFamily">
		/// The font family.
		/// </param>
		/// <param name="textSize">
		/// Size of the font in twips (1/20th of a point).
		/// </param>
		/// <param name="textColor">
		/// The rgb text color.
		/// </param>
		/// <param name="bold">
		/// The bold flag.
		/// </param>
		public XmlFormatDescription(string id, string fontFamily, float textSize, int textColor, bool bold) : this(id, fontFamily, textSize, textColor, bold, false, false, false, false, false, ParagraphAlignment.Left, string.Empty) {}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="XmlFormatDescription"/> class.
		/// </summary>
		/// <param name="id">
		/// Name ID for this format description.
		/// </param>
		/// <param name="fontFamily">
		/// The font family.
		/// </param>
		/// <param name="textSize">
		/// Size of the font in twips (1/20th of a point).
		/// </param>
		/// <param name="textColor">
		/// The rgb text color.
		/// </param>
		public XmlFormatDescription(string id, string fontFamily, float textSize, int textColor) : this(id, fontFamily, textSize, textColor, false, false, false, false, false, false, ParagraphAlignment.Left, string.Empty) {}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="XmlFormatDescription"/> class.
		/// </summary>
		/// <param name="id">
		/// Name ID for this format description.
		/// </param>
		/// <param name="fontFamily">
		/// The font family.
		/// </param>
		/// <param name="textSize">
		/// Size of the font in twips (1/20th of a point).
		/// </param>
		public XmlFormatDescription(string id, string fontFamily, float textSize) : this(id, fontFamily, textSize, DefaultColor, false, false, false, false, false, false, ParagraphAlignment.Left, string.Empty) {}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="XmlFormatDescription"/> class.
		/// </summary>
		/// <param name="id">
		/// Name ID for this format description.
		/// </param>
		/// <param name="fontFamily">
		/// The font family.
		/// </param>
		public XmlFormatDescription(string id, string fontFamily) : this(id, fontFamily, DefaultSize, DefaultColor, false, false, false, false, false, false, ParagraphAlignment.Left, string.Empty) {}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="XmlFormatDescription"/> class.
		/// </summary>
		/// <param name="id">
		/// Name ID for this format description.
		/// </param>
		public XmlFormatDescription(string id) : this(id, DefaultFamily, DefaultSize, DefaultColor, false, false, false, false, false, false, ParagraphAlignment.Left, string.Empty) {}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="XmlFormatDescription"/> class.
		/// </summary>
		public XmlFormatDescription() : this(null, DefaultFamily, DefaultSize, DefaultColor, false, false, false, false, false, false, ParagraphAlignment.Left, string.Empty) {}

		/// <summary>
		/// Checks field equality on another description object.
		/// </summary>
		/// <param name="obj">
		/// The object.
		/// </param>
		/// <returns>
		/// True if the objects are equal.
		/// </returns>
		/// <seealso cref="M:System.Object.Equals(System.Object)"/>
		public override bool Equals(object obj)
		{
			// Equality skips ID so that identical formats under different IDs match; GetHashCode
			// is not overridden, so these objects do not work correctly as dictionary keys.
			XmlFormatDescription o=obj as XmlFormatDescription;

			if(o==null) return false;

			return FontFamily==o.FontFamily
			       &&TextSize==o.TextSize
			       &&TextColor==o.TextColor
			       &&FontWeight==o.FontWeight
			       &&FontStyle==o.FontStyle
			       &&FontDecoration==o.FontDecoration
			       &&StrikeThrough==o.StrikeThrough
			       &&Superscript==o.Superscript
			       &&Subscript==o.Subscript
			       &&ParaAlign==o.ParaAlign
			       &&HyperlinkRef==o.HyperlinkRef;
		}

		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <returns>
		/// The newly cloned object.
		/// </returns>
		public XmlFormatDescription Clone()
		{
			// Going back through the main constructor re-applies the size clamp and colour mask.
			// string.Copy throws if ID or FontFamily is null.
			return new XmlFormatDescription(string.Copy(ID),
			                                string.Copy(FontFamily),
			                                TextSize,
			                                TextColor,
			                                FontWeight,
			                                FontStyle,
			                                FontDecoration,
			                                StrikeThrough,
			                                Superscript,
			                                Subscript,
			                                ParaAlign,
			                                HyperlinkRef);
		}

		/// <summary>
		/// Converts to its XealM markup representation.
		/// </summary>
		/// <returns>
		/// Returns the XealM format string.
		/// </returns>
		public string ToXml()
		{
			StringBuilder sb=new StringBuilder();

			// The default format writes every size, colour and flag attribute; other formats write
			// only what differs from the defaults and rely on FromXml filling in the rest.
			bool isDef=ID==DefaultId;

			sb.Append("<");
			sb.Append(TagFormat);
			sb.Append(" ");
			sb.Append(AttrId);
			sb.Append("=\"");
			sb.Append(SecurityElement.Escape(ID));
			sb.Append("\" ");
			sb.Append(AttrFamily);
			sb.Append("=\"");
			sb.Append(SecurityElement.Escape(FontFamily));
			sb.Append("\" ");
			if(isDef||TextSize!=DefaultSize)
			{
				sb.Append(AttrSize);
				sb.Append("=\"");
				sb.Append(TextSize.ToString());
				sb.Append("\" ");
			}
			// DefaultColor is Color.Black.ToArgb(), which has its alpha bits set, while TextColor
			// is masked to 24 bits, so this test is always true and colour is always written.
			if(isDef||TextColor!=DefaultColor)
			{
				sb.Append(AttrColor);
				sb.Append("=\"");
				sb.Append(TextColor.ToString());
				sb.Append("\" ");
			}
			if(isDef||FontWeight)
			{
				sb.Append(AttrWeight);
				sb.Append("=\"");
				sb.Append(FontWeight.ToString().ToLowerInvariant());
				sb.Append("\" ");
			}
			if(isDef||FontStyle)
			{
				sb.Append(AttrStyle);
				sb.Append("=\"");
				sb.Append(FontStyle.ToString().ToLowerInvariant());
				sb.Append("\" ");
			}
			if(isDef||FontDecoration)
			{
				sb.Append(AttrDecoration);
				sb.Append("=\"");
				sb.Append(FontDecoration.ToString().ToLowerInvariant());
				sb.Append("\" ");
			}
			if(isDef||StrikeThrough)
			{
				sb.Append(AttrStrikethrough);
				sb.Append("=\"");
				sb.Append(StrikeThrough.ToString().ToLowerInvariant());
				sb.Append("\" ");
			}
			if(isDef||Superscript)
			{
				sb.Append(AttrSuper);
				sb.Append("=\"");
				sb.Append(Superscript.ToString().ToLowerInvariant());
				sb.Append("\" ");
			}
			if(isDef||Subscript)
			{
				sb.Append(AttrSub);
				sb.Append("=\"");
				sb.Append(Subscript.ToString().ToLowerInvariant());
				sb.Append("\" ");
			}            
			if(ParaAlign!=DefaultAlignment)
			{
				sb.Append(AttrAlign);
				sb.Append("=\"");
				// Alignment is written as its first letter, L, R or C; FromXml reads back only
				// that first character.
				sb.Append(ParaAlign.ToString().Substring(0, 1));
				sb.Append("\" ");
			}
			if(!string.IsNullOrEmpty(HyperlinkRef))
			{
				sb.Append(AttrHyperlink);
				sb.Append("=\"");
				sb.Append(SecurityElement.Escape(HyperlinkRef));
				sb.Append("\" ");
			}

			sb.Append("/>");

			return sb.ToString();
		}
		
		/// <summary>
		/// Create a format description instance from a parsed XML node.
		/// </summary>
		/// <param name="node">
		/// Holds the format description node.
		/// </param>
		/// <returns>
		/// New instance or null.
		/// </returns>
		public static XmlFormatDescription FromXml(XmlNode node)
		{
			try
			{
				// Attributes missing from the node keep the defaults given here, which pairs with
				// ToXml leaving them out.
				XmlFormatDescription fmt=new XmlFormatDescription();
				XmlNode cur;

				if(node.Name!=TagFormat) return null;

				cur=node.Attributes.GetNamedItem(AttrId);
				// A format without an id attribute is rejected and gives null.
				if(cur==null) return null;
				fmt.ID=cur.InnerText;

				cur=node.Attributes.GetNamedItem(AttrFamily);
				fmt.FontFamily=(cur==null)?DefaultFamily:cur.InnerText;

				cur=node.Attributes.GetNamedItem(AttrSize);
				try
				{
					fmt.TextSize=(cur==null)?DefaultSize:(float)Convert.ToDouble(cur.InnerText);
				}
				catch(FormatException)
				{
					fmt.TextSize=DefaultSize;
				}

				cur=node.Attributes.GetNamedItem(AttrColor);
				try
				{
					fmt.TextColor=(cur==null)?DefaultColor:Convert.ToInt32(cur.InnerText);
				}
				catch(FormatException)
				{
					fmt.TextColor=DefaultColor;
				}

				cur=node.Attributes.GetNamedItem(AttrWeight);
				try
				{
					// Convert.ToBoolean accepts only "true" or "false", ignoring case; other text
					// falls back to false through the FormatException handler.
					fmt.FontWeight=(cur!=null)&&Convert.ToBoolean(cur.InnerText);
				}
				catch(FormatException)
				{
					fmt.FontWeight=false;
				}

				cur=node.Attributes.GetNamedItem(AttrStyle);
				try
				{
					fmt.FontStyle=(cur!=null)&&Convert.ToBoolean(cur.InnerText);
				}
				catch(FormatException)
				{
					fmt.FontStyle=false;
				}

				cur=node.Attributes.GetNamedItem(AttrDecoration);
				try
				{
					fmt.FontDecoration=(cur!=null)&&Convert.ToBoolean(cur.InnerText);
				}
				catch(FormatException)
				{
					fmt.FontDecoration=false;
				}

				cur=node.Attributes.GetNamedItem(AttrStrikethrough);
				try
				{
					fmt.StrikeThrough=(cur!=null)&&Convert.ToBoolean(cur.InnerText);
				}
				catch(FormatException)
				{
					fmt.StrikeThrough=false;
				}

				cur=node.Attributes.GetNamedItem(AttrSuper);
				try
				{
					fmt.Superscript=(cur!=null)&&Convert.ToBoolean(cur.InnerText);
				}
				catch(FormatException)
				{
					fmt.Superscript=false;
				}

				cur=node.Attributes.GetNamedItem(AttrSub);
				try
				{
					fmt.Subscript=(cur!=null)&&Convert.ToBoolean(cur.InnerText);
				}
				catch(FormatException)
				{
					fmt.Subscript=false;
				}

				cur=node.Attributes.GetNamedItem(AttrAlign);
				try
				{
					if(cur==null||string.IsNullOrEmpty(cur.InnerText))
						fmt.ParaAlign=ParagraphAlignment.Left;
					else
						switch(cur.InnerText[0])
						{
							case 'L':
								fmt.ParaAlign=ParagraphAlignment.Left;
								break;
							case 'R':
								fmt.ParaAlign=ParagraphAlignment.Right;
								break;
							case 'C':
								fmt.ParaAlign=ParagraphAlignment.Center;
								break;
							default:
								fmt.ParaAlign=ParagraphAlignment.Left;
								break;
						}
				}
				catch(Exception)
				{
					fmt.ParaAlign=ParagraphAlignment.Left;
				}

				try
				{
					cur=node.Attributes.GetNamedItem(AttrHyperlink);
					if(cur!=null&&!string.IsNullOrEmpty(cur.InnerText))
						fmt.HyperlinkRef=cur.InnerText;
				}
				catch
				{
					fmt.HyperlinkRef=string.Empty;
				}

				// The clone re-applies the constructor's size clamp and colour mask, which the
				// property setters above skip.
				return fmt.Clone();
			}
			catch(Exception)
			{
				Debug.WriteLine("ERROR: Cannot parse format from XML node!");
				return null;
			}
		}
	}

	/// <summary>
	/// Represents the actual XML format representation of this library.
	/// </summary>
	public class XmlFormattedText
	{
		//The format text root tag.
		public const string TagText="ft";

		//The automatic format ids have this prefix
		public const string FormatPrefix="f";

		//Instantiate these in constructor to ensure non-null access
		private XmlFormatCollection formatCollection;
		/// <summary>
		/// Built lazily by FormattedSections; set to null after every change so it is rebuilt.
		/// </summary>
		private List<XmlEmbeddedFormatSection> formattedSections;
		private XmlFormattedTextCollection textCollection;
		/// <summary>
		/// Counter for automatic ids f1, f2 and so on; it is not restored by FromXml, so ids
		/// already in use are skipped when a new one is made.
		/// </summary>
		private int currentFormatIndex;

		/// <summary>
		/// Initializes a new instance of the <see cref="XmlFormattedText"/> class.
		/// </summary>
		public XmlFormattedText()
		{
			formatCollection=new XmlFormatCollection();
			textCollection=new XmlFormattedTextCollection();
			currentFormatIndex=0;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="XmlFormattedText"/> class.
		/// </summary>
		/// <param name="fc">
		/// The format collection.
		/// </param>
		/// <param name="tc">
		/// The text collection.
		/// </param>
		/// <param name="cfi">
		/// The next available format reference.
		/// </param>
		public XmlFormattedText(XmlFormatCollection fc, XmlFormattedTextCollection tc, int cfi)
		{
			// Both collections are deep-copied, so the new instance shares no sections or formats
			// with the caller.
			formatCollection=fc.Clone();
			textCollection=tc.Clone();
			currentFormatIndex=cfi;
		}

		/// <summary>
		/// Gets the format/string pairs.
		/// </summary>
		/// <value>
		/// The formatted sections.
		/// </value>
		public List<XmlEmbeddedFormatSection> FormattedSections
		{
			get
			{
				if(formattedSections==null)
				{
					formattedSections=new List<XmlEmbeddedFormatSection>();
					foreach(XmlFormattedTextSection section in textCollection.Sections)
					{
						// A section whose format id is unknown shows the default format, so a
						// section with no matching format still renders.
						if(formatCollection.Formats.ContainsKey(section.FormatId))
							formattedSections.Add(new XmlEmbeddedFormatSection(formatCollection.Formats[section.FormatId], section));
						else
							formattedSections.Add(new XmlEmbeddedFormatSection(formatCollection.Formats["default"], section));
					}
				}

				return formattedSections;
			}
			private set
			{
				formattedSections=value;
			}
		}

		/// <summary>
		/// Return the default (first) format description.
		/// </summary>
		/// <returns>
		/// The default format description.
		/// </returns>
		public XmlFormatDescription DefaultFormatDescription()
		{
			return formatCollection.DefaultFormatDescription();
		}

		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <returns>
		/// The newly cloned instance.
		/// </returns>
		public XmlFormattedText Clone()
		{
			return new XmlFormattedText(formatCollection, textCollection, currentFormatIndex);
		}
		/// <summary>
		/// Appends the formatted text section.
		/// </summary>
		/// <param name="format">
		/// The format object.
		/// </param>
		/// <param name="text">
		/// The new section text.
		/// </param>
		public void AppendFormattedString(XmlFormatDescription format, string text)
		{
			// Reuses an existing format with equal fields; otherwise the passed object itself is
			// stored and its ID overwritten, so the caller's object is changed.
			string id=formatCollection.FindFormatID(format);
			if(id==null)
			{
				do id=FormatPrefix+(++currentFormatIndex); while(formatCollection.Formats.ContainsKey(id));
				format.ID=id;
				formatCollection.Formats[id]=format;
			}

			textCollection.Append(new XmlFormattedTextSection(id, text));
			//Mark as dirty
			formattedSections=null;
		}
		/// <summary>
		/// Replaces the text with new text.
		/// </summary>
		/// <param name="oldValue">
		/// The string to replace.
		/// </param>
		/// <param name="newValue">
		/// The new string.
		/// </param>
		/// <remarks>
		/// Does not perform complex formatting under the assumption that only sufficiently simplistic data has been entered in the
		/// telephone system.
		/// If complex formatting does occur, it will collapse to the default formatting after replacement is run.
		/// </remarks>
		public void ReplaceString(string oldValue, string newValue)
		{
			// An empty search string would match at every index and loop forever, so it is
			// rejected; an empty newValue deletes the text.
			if(string.IsNullOrEmpty(oldValue)||newValue==null) return;

			StringBuilder sb=new StringBuilder();
			foreach(XmlFormattedTextSection section in textCollection.Sections)
			{
				// Positions index into the joined string master and stay at the old offsets while
				// bodies change below; matches are replaced from the last to the first, so the text
				// before each match is still that of master.
				section.Position=sb.Length;
				sb.Append(section.Body);
			}
			string master=sb.ToString();

			// The search resumes after each match so replacements never overlap.
			Stack<int> matches=new Stack<int>();
			for(int found=master.IndexOf(oldValue);found>=0;found=master.IndexOf(oldValue, found+oldValue.Length))
				matches.Push(found);
			while(matches.Count>0)
			{
				int at=matches.Pop();
				int after=at+oldValue.Length;

				foreach(XmlFormattedTextSection section in textCollection.Sections)
				{
					// Sections that start after the match end cannot overlap it.
					if(section.Position>=at+oldValue.Length) break;

					int end=section.Position+section.Body.Length;
					if(end>at)
					{
						// A match that lies wholly inside one section is replaced there.
						if(section.Position<=at&&end>=after)
						{
							section.Body=section.Body.Substring(0, at-section.Position)+newValue+section.Body.Substring(after-section.Position);
							break;
						}
						// In a match that crosses sections, the first section keeps the text
						// before the match plus newValue, middle sections are emptied and the last
						// keeps the text after the match. Example: bodies "ab" and "cd" with "bc"
						// replaced by "X" give "aX" and "d".
						if(section.Position<=at&&end>at) section.Body=section.Body.Substring(0, at-section.Position)+newValue;

						else if(section.Position>=at&&end<=after) section.Body=string.Empty;

						else if(section.Position>=at&&end>=after) section.Body=section.Body.Substring(after-section.Position);
					}
				}
			}

			// Goes backwards so RemoveAt does not shift indexes still to be visited; sections
			// emptied above are dropped here.
			for(int i=textCollection.Sections.Count-1;i>=0;i--)
			{
				if(string.IsNullOrEmpty(textCollection.Sections[i].Body))
					textCollection.Sections.RemoveAt(i);
			}
			formattedSections=null;
		}


		/// <summary>
		/// Converts to its XML representation.
		/// </summary>
		/// <returns>
		/// The XML representation.
		/// </returns>
		public string ToXml()
		{
			StringBuilder sb=new StringBuilder();

			sb.Append("<");
			sb.Append(TagText);
			sb.Append(">\r\n");
			sb.Append(formatCollection.ToXml());
			sb.Append(textCollection.ToXml());
			sb.Append("</");
			sb.Append(TagText);
			sb.Append(">");

			return sb.ToString();
		}
		/// <summary>
		/// Converts to its pure (unformatted) text representation.
		/// </summary>
		/// <returns>
		/// The unformatted text.
		/// </returns>
		public override string ToString()
		{
			StringBuilder sb=new StringBuilder();

			foreach(XmlFormattedTextSection section in textCollection.Sections)
				sb.Append(section.Body);

			return sb.ToString();
		}
		/// <summary>
		/// Create an XmlFormattedText instance from an XML string.
		/// </summary>
		/// <param name="xml">
		/// The XML string.
		/// </param>
		/// <returns>
		/// New instance or null.
		/// </returns>
		public static XmlFormattedText FromXmlString(string xml)
		{
			try
			{
				// A null XmlResolver stops external entities and DTDs from being fetched while
				// loading.
				XmlDocument node=new XmlDocument {XmlResolver=null};
				node.LoadXml(xml);

				// Takes the document's first child, so a leading XML declaration or comment makes
				// the root-name check fail and gives null.
				return FromXml(node.SelectSingleNode("/").FirstChild);
			}
			catch(Exception)
			{
				Debug.WriteLine("ERROR: Attempt to create FText from invalid text string!");
				return null;
			}
		}
		/// <summary>
		/// Create an XmlFormattedText instance from a parsed XML node.
		/// </summary>
		/// <param name="node">
		/// The XML node.
		/// </param>
		/// <returns>
		/// New instance or null.
		/// </returns>
		public static XmlFormattedText FromXml(XmlNode node)
		{
			try
			{
				XmlFormattedText ftext=new XmlFormattedText();

				if(node.Name!=TagText) return null;

				// Only the first child that parses as a formats collection is used; with none, the
				// default-only collection stays.
				foreach(XmlNode child in node.ChildNodes)
				{
					XmlFormatCollection formatCollection=XmlFormatCollection.FromXml(child);
					if(formatCollection!=null)
					{
						ftext.formatCollection=formatCollection;
						break;
					}
				}

				// Same rule for the text collection: the first valid text child is used, and later
				// ones are ignored.
				foreach(XmlNode child in node.ChildNodes)
				{
					XmlFormattedTextCollection textCollection=XmlFormattedTextCollection.FromXml(child);
					if(textCollection!=null)
					{
						ftext.textCollection=textCollection;
						break;
					}
				}

				return ftext;
			}
			catch(Exception)
			{
				Debug.WriteLine("ERROR: Cannot parse FText from XML node!");
				return null;
			}
		}
	}
	
	/// <summary>
	/// Represents a collection of XmlFormattedTextSection objects.
	/// </summary>
	public class XmlFormattedTextCollection
	{
		/// <summary>
		/// The text tag.
		/// </summary>
		public const string TagCollection="text";

		/// <summary>
		/// Gets or sets the collection of formatted text pieces.
		/// </summary>
		/// <value>
		/// The sections.
		/// </value>
		public List<XmlFormattedTextSection> Sections
		{
			get;
			set;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="XmlFormattedTextCollection"/> class.
		/// </summary>
		public XmlFormattedTextCollection()
		{
			Sections=new List<XmlFormattedTextSection>();
		}

		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <returns>
		/// The newly cloned instance.
		/// </returns>
		public XmlFormattedTextCollection Clone()
		{
			XmlFormattedTextCollection nc=new XmlFormattedTextCollection();
			foreach(XmlFormattedTextSection sect in Sections)
				nc.Append(sect.Clone());
			return nc;
		}

		/// <summary>
		/// Appends a formatted section to the text collection.
		/// </summary>
		/// <param name="section">
		/// The formatted text section.
		/// </param>
		/// <remarks>
		/// Places the newly appended text at the very end.
		/// </remarks>
		public void Append(XmlFormattedTextSection section)
		{
			Sections.Add(section);
		}

		/// <summary>
		/// Converts to its XML representation.
		/// </summary>
		/// <returns>
		/// The XML representation.
		/// </returns>
		public string ToXml()
		{
			StringBuilder sb=new StringBuilder();

			sb.Append("<");
			sb.Append(TagCollection);
			sb.Append(">\r\n");

			foreach(XmlFormattedTextSection t in Sections)
				sb.Append(t.ToXml());

			sb.Append("</");
			sb.Append(TagCollection);
			sb.Append(">\r\n");

			return sb.ToString();
		}
		
		/// <summary>
		/// Create a formatted text collection instance from a parsed XML node.
		/// </summary>
		/// <param name="node">
		/// Holds the formatted text collection node.
		/// </param>
		/// <returns>
		/// New instance or null.
		/// </returns>
		public static XmlFormattedTextCollection FromXml(XmlNode node)
		{
			try
			{
				XmlFormattedTextCollection col=new XmlFormattedTextCollection();

				if(node.Name!=TagCollection) return null;

				foreach(XmlNode child in node.ChildNodes)
				{
					XmlFormattedTextSection sect=XmlFormattedTextSection.FromXml(child);
					if(sect!=null)
						col.Append(sect);
				}

				return col;
			}
			catch(Exception)
			{
				Debug.WriteLine("ERROR: Cannot parse text collection from XML node!");
				return null;
			}
		}
	}
	
	/// <summary>
	/// Represents a formatted text section object.
	/// </summary>
	public class XmlFormattedTextSection
	{
		//The paragraph tag.
		public const string TagSection="p";
		//The format id attribute.
		public const string AttrFormatId="fid";

		/// <summary>
		/// Gets or sets the body of the text section.
		/// </summary>
		/// <value>
		/// The body.
		/// </value>
		public string Body
		{
			get;
			set;
		}
		/// <summary>
		/// Gets or sets the format id.
		/// </summary>
		/// <value>
		/// The format id.
		/// </value>
		public string FormatId
		{
			get;
			set;
		}
		/// <summary>
		/// Gets or sets the position in the entire string.
		/// </summary>
		/// <value>
		/// The position.
		/// </value>
		public int Position { get; set; }


		/// <summary>
		/// Initializes a new instance of the <see cref="XmlFormattedTextSection"/> class.
		/// </summary>
		/// <param name="id">
		/// The id of a format.
		/// </param>
		/// <param name="body">
		/// The content of the text section.
		/// </param>
		public XmlFormattedTextSection(string id, string body)
		{
			// A missing id falls back to the default format id.
			FormatId=string.IsNullOrEmpty(id)?XmlFormatDescription.DefaultId:id;
			Body=body;
			Position=-1;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="XmlFormattedTextSection"/> class.
		/// </summary>
		public XmlFormattedTextSection() : this(null, null) {}

		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <returns>
		/// The newly cloned object.
		/// </returns>
		public XmlFormattedTextSection Clone()
		{
			// string.Copy throws on a null Body, which the parameterless constructor leaves null.
			// Position is not copied and resets to -1.
			return new XmlFormattedTextSection(string.Copy(FormatId), string.Copy(Body));
		}
		/// <summary>
		/// Converts to its XML representation.
		/// </summary>
		/// <returns>
		/// The XML representation.
		/// </returns>
		public string ToXml()
		{
			// Empty sections are left out of the XML, so they do not come back after a save and
			// reload.
			if(string.IsNullOrEmpty(Body))
				return string.Empty;

			StringBuilder sb=new StringBuilder();

			sb.Append("<");
			sb.Append(TagSection);
			sb.Append(" ");
			sb.Append(AttrFormatId);
			sb.Append("=\"");
			sb.Append(SecurityElement.Escape(FormatId));
			sb.Append("\" ");

			sb.Append(" >");
			if(!string.IsNullOrEmpty(Body))
				sb.Append(SecurityElement.Escape(Body));
			sb.Append("</");
			sb.Append(TagSection);
			sb.Append(">\r\n");

			return sb.ToString();
		}
		/// <summary>
		/// Create a format text section instance from a parsed XML node.
		/// </summary>
		/// <param name="node">
		/// Holds the format text node.
		/// </param>
		/// <returns>
		/// New instance or null.
		/// </returns>
		public static XmlFormattedTextSection FromXml(XmlNode node)
		{
			try
			{
				XmlNode cur;
				XmlFormattedTextSection sect=new XmlFormattedTextSection();

				if(node.Name!=TagSection) return null;

				cur=node.Attributes.GetNamedItem(AttrFormatId);
				sect.FormatId=(cur==null)?XmlFormatDescription.DefaultId:cur.InnerText;

				// InnerText joins all nested text and drops child markup.
				sect.Body=node.InnerText;

				return sect;
			}
			catch(Exception)
			{
				Debug.WriteLine("ERROR: Cannot parse section from XML node!");
				return null;
			}
		}
	}
}
