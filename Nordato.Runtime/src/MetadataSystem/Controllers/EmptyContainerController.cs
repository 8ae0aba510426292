/*
 * Acts as the controller for a container that has no schema behind it: every override either does
 * nothing or returns an empty or null result. Loads and edits still come back as MetadataOperation
 * objects whose commit handlers produce a ready-made response, so callers can run the same
 * start-then-commit sequence as for other controllers without reaching any field data.
 */
using System.Collections.Generic;
using Nordato.Domain.Types.MetadataSystem;
using Nordato.Domain.Types.MetadataSystem.Serialization.Data;
using Nordato.Runtime.Events.Metadata;
using Nordato.Runtime.MetadataSystem.Data;
using Nordato.Runtime.MetadataSystem.Data.Nodes;

namespace Nordato.Runtime.MetadataSystem.Controllers
{
	public class EmptyContainerController : MetadataController
	{
		public override void Reset(MetadataContainer destination)
		{

		}

		public override SerializableMetadata Export(MetadataContainer metadataContainer)
		{
			return null;
		}

		public override MetadataContainer CloneContainer(MetadataContainer container)
		{
			// The clone is a new container built with no controller and no string argument rather
			// than a copy of the given one, so nothing from the source container carries over.
			return new MetadataContainer(null as MetadataController, null as string, true);
		}

		internal override PolicyObligationCollector GetObligations(MetadataContainer container)
		{
			return new PolicyObligationCollector();
		}

		internal override void SetObligations(MetadataContainer container, PolicyObligationCollector collector)
		{
		}

		internal override void ProcessState(MetadataContainer container)
		{
		}

		internal override void SetComparisonBase(MetadataContainer metadataContainer, IMetadataContainer comparisonBase)
		{
		}

		internal override IMetadataContainer GetComparisonBase(MetadataContainer metadataContainer)
		{
			return null;
		}

		internal override IEnumerable<MetaNode> GetChildNodes(MetadataContainer metadataContainer, MetaNode node)
		{
			// An empty array rather than null, so enumerating the children of any node yields
			// nothing.
			return new MetaNode[0];
		}

		internal override bool HasChildNodes(MetadataContainer metadataContainer, MetaNode node)
		{
			return false;
		}

		internal override string TargetNamespace
		{
			get { return string.Empty; }
		}

		internal override void RecalculateDateOffsets(MetadataContainer metadataContainer)
		{
		}

		/// <summary>
		/// There are no fields to load, so the load reports none affected.
		/// </summary>
		internal override MetadataOperation<LoadRequest, LoadResponse> StartLoad(MetadataContainer destination, IMetadataContainer source, bool isIncremental = false, bool isTriggeredByUser = true)
		{
			// The commit handler sets only the event list, to an empty one; the three field counts
			// keep their default of zero, and the response locks against further changes once
			// built.
			return new MetadataOperation<LoadRequest, LoadResponse>(new LoadRequest(), req => new LoadResponse(init => init.MetadataPropertyEvents = new List<MetadataPropertyEventArgs>()));
		}

		internal override MetadataOperation<LoadRequest, LoadResponse> StartLoad(MetadataContainer destination, MultipleMetadataTargetContext multipleMetadataTarget)
		{
			// Delegates to the single-source overload with the shared common metadata, as a
			// non-incremental, user-triggered load.
			return this.StartLoad(destination, multipleMetadataTarget.CommonMetadata, false, true);
		}

		/// <summary>
		/// The container itself is the edit target; with nothing to change the commit always succeeds.
		/// </summary>
		internal override MetadataOperation<EditRequest, EditResponse> StartEdit(MetadataContainer container)
		{
			return new MetadataOperation<EditRequest, EditResponse>(new EditRequest(container), req => new EditResponse { Success = true });
		}

		/// <summary>
		/// No node exists without a schema.
		/// </summary>
		internal override MetaNode CreateNode(MetadataContainer metadataContainer, MetaNode parentNode, FieldValue value, string name)
		{
			return null;
		}
	}
}
