/*
 * A favorite is a captioned, data-contract serializable list of field paths with values, which it
 * renders as text in three ways: an indented caption view, a path=value listing and a
 * semicolon-joined caption suggestion. Each rendering walks FieldValues in order and writes a
 * separator only before the second and later entries. Cloning is shallow.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;

namespace Nordato.Runtime.MetadataSystem.Favorites
{
	[DataContract( Namespace = "http://metadata.example/ent/ws/1/d/metadata" )]
	public class Favorite : ICloneable
	{
		public Favorite()
		{
			Id = Guid.NewGuid();
		}

		[DataMember( Order = 0, IsRequired = true )]
		public Guid Id { get; set; }

		[DataMember( Order = 1, IsRequired = true )]
		public string Caption { get; set; }

		[DataMember( Order = 2, IsRequired = false )]
		public string Scope { get; set; }

		ObservableCollection<FieldPathAndValue> fieldValues;

		[DataMember( Order = 3, IsRequired = false )]
		public ObservableCollection<FieldPathAndValue> FieldValues
		{
			get
			{
				if ( fieldValues == null )
				{
					fieldValues = new ObservableCollection<FieldPathAndValue>();
				}
				return fieldValues;
			}

			set
			{
				// Assignment only takes effect while the backing field is still null, so once the
				// getter has created a collection or a value was set, later assignments are
				// silently ignored.
				if ( fieldValues == null )
				{
					fieldValues = value;
				}
			}
		}

		public string TextRepresentation
		{
			get
			{
				StringBuilder sb = new StringBuilder();

				bool firstTime = true;
				foreach ( FieldPathAndValue fieldValue in FieldValues )
				{
					if ( !firstTime )
					{
						sb.AppendLine();
						// A path with three segments gets two indents of three spaces; the first
						// entry is never indented.
						for ( int i = 0; i < ( fieldValue.Path.Segments.Count - 1 ); i++ ) // Indent to navigate hierarchy
						{
							sb.Append( "   " );
						}
					}

					sb.Append( fieldValue.Caption );

					if ( fieldValue.ValueAsCaptions != null )
					{
						sb.Append( "=" );
						sb.Append( fieldValue.ValueAsCaptions );
					}

					firstTime = false;
				}

				return sb.ToString();
			}
		}

		public override string ToString()
		{
			var sb = new StringBuilder();
			bool firstTime = true;
			foreach ( FieldPathAndValue fieldValue in FieldValues )
			{
				if ( !firstTime ) sb.AppendLine();

				sb.Append( fieldValue.Path );
				sb.Append( "=" );
				sb.Append( fieldValue.ValueAsText );
				firstTime = false;
			}
			return sb.ToString();
		}

		object ICloneable.Clone()
		{
			return Clone();
		}

		public Favorite Clone()
		{
			// The clone shares the same FieldValues collection and items with the original and
			// keeps the same Id.
			return (Favorite)this.MemberwiseClone();
		}

		public string GenerateCaptionSuggestion()
		{
			var sb = new StringBuilder();
			bool firstTime = true;
			foreach ( FieldPathAndValue fieldValue in FieldValues )
			{
				if ( !firstTime ) sb.Append( ";" );

				// Each path needs at least one segment, since Last throws on an empty sequence.
				sb.Append( fieldValue.Path.Segments.Last().Name );
				// If there is no valuecaption then the field has no value. Do not
				// include it.
				if ( fieldValue.ValueAsCaptions != null )
				{
					sb.Append( "=" );
					sb.Append( fieldValue.ValueAsCaptions );
				}
				firstTime = false;
			}
			return sb.ToString();
		}
	}
}
