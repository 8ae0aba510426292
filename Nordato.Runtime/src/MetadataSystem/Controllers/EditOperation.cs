/*
 * Holds the container an edit targets and the success flag its commit produces; the container is
 * fixed when the request is built.
 */
using Nordato.Domain.Types.Extensions;
using Nordato.Runtime.MetadataSystem.Data;

namespace Nordato.Runtime.MetadataSystem.Controllers
{
	public class EditRequest
	{
		public EditRequest(MetadataContainer containerToEdit)
		{
			this.Container = containerToEdit;
		}

		public MetadataContainer Container { get; private set; }
	}

	public class EditResponse
	{
		public bool Success { get; set; }
	}
}
