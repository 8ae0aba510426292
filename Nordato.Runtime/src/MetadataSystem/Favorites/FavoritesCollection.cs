/*
 * An observable, data-contract serializable list of Favorite items, used as the root type for XML
 * conversion.
 */
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace Nordato.Runtime.MetadataSystem.Favorites
{
	[CollectionDataContract( Namespace = "http://metadata.example/ent/ws/1/d/metadata" )]
	public class FavoritesCollection : ObservableCollection<Favorite>
	{
		public FavoritesCollection()
		{
		}
	}
}
