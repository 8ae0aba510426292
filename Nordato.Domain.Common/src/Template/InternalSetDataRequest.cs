using System.Collections.Generic;

namespace Nordato.Domain.Common.Template
{
	/// <summary>
	/// Container class for CRUD operations between the client and the service.
	/// Used to facilitate the movement of a given set of data without specific
	/// capture to any related logging.
	/// </summary>
	public class InternalSetDataRequest
	{
		public InternalSetDataRequest()
		{
		}

		public InternalSetDataRequest(BaseEntityObject objToSet)
		{
			// Wraps a single object in a one-element array; a null argument gives an array holding
			// null.
			this.Data = new[] {objToSet};
		}

		/// <summary>
		/// This keeps the caller's sequence as is, so a lazy query is re-evaluated on each
		/// enumeration.
		/// </summary>
		public InternalSetDataRequest(IEnumerable<BaseEntityObject> objectsToSet)
		{
			this.Data = objectsToSet;
		}

		/// <summary>
		/// Gets or sets the nordato Data
		/// </summary>
		public IEnumerable<BaseEntityObject> Data { get; set; }

		/// <summary>
		/// Gets or sets the objects to remove from the persistent store.
		/// </summary>
		public IEnumerable<BaseEntityObject> ObjectsToRemove { get; set; }
	}
}
