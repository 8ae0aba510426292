using System.Collections.Generic;
using Nordato.Domain.Types.MetadataSystem.Policy;

namespace Nordato.Runtime.MetadataSystem.Controllers
{
	/// <summary>
	/// The response given after the FavoritesController has applied a favorite.
	/// </summary>
	public class ApplyFavoriteOperationResult
	{
		/// <summary>
		/// True if the user accepted all of the changes in the edit mode dialog or if there were no changes to apply.
		/// This could also mean the act of applying a favorite was canceled by the user.
		/// </summary>
		public bool UserAccepted { get; set; }

		/// <summary>
		/// The obligations returned from the edit mode dialog.
		/// </summary>
		public IList<PolicyObligation> ObligationsFromEditMode { get; set; }
	}
}
