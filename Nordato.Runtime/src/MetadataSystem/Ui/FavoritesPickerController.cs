/*
 * An abstract base for a favorites picker: subclasses build an embeddable control from a metadata
 * container, a favorites list and a background colour, and push ApplyFavoriteOperationResult
 * values to subscribed observers.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Windows.Media;
using Nordato.Runtime.MetadataSystem.Controllers;
using Nordato.Runtime.MetadataSystem.Data;
using Nordato.Runtime.MetadataSystem.Favorites;

namespace Nordato.Runtime.MetadataSystem.Ui
{
	public abstract class FavoritesPickerController : IObservable<ApplyFavoriteOperationResult>
	{
		public virtual string Preamble { get; set; }

		public virtual string PreambleWhenEmpty { get; set; }

		public ICommand ShowSelectDialog { get; set; }

		public virtual string SelectionDialogTitle { get; set; }

		public abstract object GetEmbeddableControl( MetadataContainer container, ObservableCollection<Favorite> favorites, Color backColor );

		public abstract IDisposable Subscribe( IObserver<ApplyFavoriteOperationResult> observer );
	}
}
