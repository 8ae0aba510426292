/*
 * Pairs a metadata path with a caption and two string forms of its value; Favorite builds its text
 * views from these.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using Nordato.Domain.Types.MetadataSystem;

namespace Nordato.Runtime.MetadataSystem.Favorites
{
	[DataContract( Namespace = "http://metadata.example/ent/ws/1/d/metadata" )]
	public class FieldPathAndValue : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		[DataMember]
		public MetaPath Path { get; set; }

		[DataMember]
		public string Caption { get; set; }

		[DataMember]
		public string ValueAsText { get; set; }

		[DataMember]
		public string ValueAsCaptions { get; set; }

		protected void OnPropertyChanged( string propertyName )
		{
			PropertyChanged?.Invoke( this, new PropertyChangedEventArgs( propertyName ) );
		}

		public override string ToString()
		{
			// Renders as path=text value; Path must not be null, since ToString is called on it
			// directly.
			return Path.ToString() + "=" + ValueAsText;
		}
	}
}
