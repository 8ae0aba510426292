/*
 * Binds metadata containers to one schema view. It loads values into a container, edits through a
 * clone, sets values, evaluates state and exports values back. Loads and edits are wrapped as
 * delegates in MetadataOperation objects, and InternalLoad keeps each load in a locked pending
 * list until it is committed, abandoned or cancelled. Each state change follows one order: build
 * an EvalContext from the container (with the stored baseline while editing), fill or flag its
 * properties, run the shared EvalContextProcessor, then apply the context to the container between
 * StartInternalUpdate and EndInternalUpdate. The comparison baseline lives in the container's
 * runtime data under one key. It also builds a direct selection tree of string values with their
 * dependent fields nested under them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using log4net;
using Nordato.Domain.Types.Extensions;
using Nordato.Domain.Types.MetadataSystem;
using Nordato.Domain.Types.MetadataSystem.Behaviors;
using Nordato.Domain.Types.MetadataSystem.Schemas;
using Nordato.Domain.Types.MetadataSystem.Schemas.Extensions;
using Nordato.Domain.Types.MetadataSystem.Serialization.Data;
using Nordato.Runtime.Events.Metadata;
using Nordato.Runtime.MetadataSystem.Data;
using Nordato.Runtime.MetadataSystem.Data.Nodes;
using Nordato.Runtime.MetadataSystem.Favorites;
using Nordato.Runtime.Properties;
using System.Collections;

namespace Nordato.Runtime.MetadataSystem.Controllers
{
	/// <summary>
	/// Implementation os a <see cref="MetadataController"/> which changes between two sets
	/// of metadata, one defined by a regular schema, and the other one by a classification schema
	/// without leaving an empty context.
	/// </summary>
	public class SchemaBasedMetadataController : MetadataController
	{
		#region Fields

		private static readonly ILog Log = LogManager.GetLogger(typeof(SchemaBasedMetadataController));

		/// <summary>
		/// Used only when incoming metadata is in a different namespace; when null, such metadata
		/// loads as an empty SerializableMetadata.
		/// </summary>
		private readonly IMetadataTransformSource metadataTransformSource;
		/// <summary>
		/// Every node lookup, field creation and evaluation context is based on this view.
		/// </summary>
		private readonly SchemaView targetView;

		/// <summary>
		/// Runtime data key for the comparison baseline; written or cleared by SetComparisonBase
		/// and read by GetComparisonBase and GetOriginalMetadata.
		/// </summary>
		private const string BaselineMetadataKey = "BaselineMetadata";

        /// <summary>
        /// One evaluator per controller, built from the same view, shared by every Evaluate call.
        /// </summary>
        private readonly EvalContextProcessor stateEvaluator;
		/// <summary>
		/// Loads created by InternalLoad that have not yet raised Committed, Abandonned or
		/// Cancelled; guarded by syncLock.
		/// </summary>
		private readonly List<IMetadataOperation> pendingOperations = new List<IMetadataOperation>();
		private readonly Object syncLock = new Object();

		#endregion

		/// <summary>
		/// Instantiates a new instance of the <see cref="SchemaBasedMetadataController"/> type.
		/// </summary>
		/// <param name="view"></param>
		/// <param name="metadataTransformSource"></param>
		public SchemaBasedMetadataController (SchemaView view, IMetadataTransformSource metadataTransformSource)
		{
			this.targetView = view;
			this.metadataTransformSource = metadataTransformSource;
			this.stateEvaluator = new EvalContextProcessor (view);
		}

		#region Properties

		/// <summary/>
		internal SchemaView TargetView
		{
			get { return targetView; }
		}

		internal override string TargetNamespace
		{
			get { return targetView.Schema.NamespaceUri; }
		}

		#endregion

		#region Container Lifecycle

		/// <inheritdoc />
		public override void Reset(MetadataContainer destination)
		{
			// Loads an empty metadata set with the container's own namespace and tracking id, so
			// no transform is needed; because the load is full (not partial), fields that receive
			// no values are reset, and the load is committed at once.
			MetadataContainer tempContainer = destination;
			var tempMetadata = new SerializableMetadata
			{
				Namespace = destination.Namespace,
				TrackingId = destination.TrackingId
			};

			this.InternalLoad(tempContainer, tempMetadata, false, false).Commit();
		}

		internal override void RecalculateDateOffsets(MetadataContainer metadataContainer)
		{
			// Same evaluation path as ProcessState, with the date offset flag raised on the
			// context before evaluation.
			this.ProcessState(metadataContainer,
				context => context.RecalculateDateOffsets = true);
		}
		#endregion

		#region Load

		/// <summary/>
		/// <param name="container"></param>
		/// <param name="source"></param>
		/// <param name="isPartial"></param>
		/// <param name="isTriggeredByUser"> Whether this was triggered by user manually (in which case we are working with new values) or automatically (in which case we do not want to disturb previous values) </param>
		/// <returns></returns>
		private MetadataOperation<LoadRequest,LoadResponse> InternalLoad(MetadataContainer container,
		                                                                 IMetadataContainer source, bool isPartial, bool isTriggeredByUser, MultipleMetadataTargetContext multiTargetContext = null)
		{
			// The lock covers the argument checks, building the operation and registering it in
			// pendingOperations.
			lock (syncLock)
			{
				container.CheckNotNull("destination");
				source.CheckNotNull("source");

				// The delegate reads RecalculateDateOffsets and SplitMultiValues from this request
				// when it runs, not when the operation is created.
				var request = new LoadRequest();

				var loadOperation = new MetadataOperation<LoadRequest, LoadResponse>(request, (o) =>
				{
					Log.Debug("-- Loading --");
					this.targetView.CheckNotNull("Cannot load if target view is null");
					this.targetView.Schema.CheckNotNull("Cannot load if Schema is null");
				
					// translate if necessary
					var metadata = this.GetMetadataInTargetNamespace(container, source);

					// Filled by SetValues and handed back in the response; it is never null here,
					// so resets of empty fields are always recorded on full loads.
					var events = new Collection<MetadataPropertyEventArgs>();

					// update fields
					int numberOfFieldsInView;
					int numberOfAffectedFields;
					int numberOfChangedFields;

					// The context carries the comparison baseline only if the container is editing
					// (see CreateEvalContext).
					var evalContext = this.CreateEvalContext(container);
					evalContext.IsTriggeredByUser = isTriggeredByUser;
					evalContext.RecalculateDateOffsets = request.RecalculateDateOffsets;
					evalContext.IsLoadWithDefaults = !isPartial;
                    // Assigned on every load, so a plain load (multiTargetContext null) clears any
                    // earlier multi-target context.
                    container.MultiTargetContext = multiTargetContext;
					
					// Only a full load takes over the source's tracking id; a partial load keeps
					// the container's own.
					if (!isPartial)
					{
						container.TrackingId = source.TrackingId;
					}

					SetValues(evalContext, container, metadata,
						out numberOfFieldsInView,
						out numberOfAffectedFields,
						out numberOfChangedFields,
						events,
						request.SplitMultiValues,
						isPartial);

					// Evaluation must follow SetValues so behaviors and defaults see the loaded
					// values before the container is updated.
					this.Evaluate(evalContext);

					container.StartInternalUpdate();
					container.Update(evalContext);
					container.EndInternalUpdate();
					
					return new LoadResponse(init =>
					{
						init.NumberOfFieldsInView = numberOfFieldsInView;
						init.TotalFieldsAffected = numberOfAffectedFields;
						init.NumberOfFieldsWithNewValues = numberOfChangedFields;
						init.MetadataPropertyEvents = events;
					});
				});

				// Each of the three outcome handlers below removes this entry by Id, so the list
				// holds only unresolved loads.
				this.pendingOperations.Add(loadOperation);

				loadOperation.Committed += delegate
				                           {
					                           this.RemoveOperation(loadOperation.Id);
				                           };

				loadOperation.Abandonned += delegate
				                            {
					                            this.RemoveOperation(loadOperation.Id);
				                            };

				loadOperation.Cancelled += delegate
				                           {
					                           this.RemoveOperation(loadOperation.Id);
				                           };

				return loadOperation;
			}
		}

		/// <summary>
		/// The editability check happens here, outside the lock; Reset calls InternalLoad directly
		/// and so skips it.
		/// </summary>
		internal override MetadataOperation<LoadRequest, LoadResponse> StartLoad(MetadataContainer destination, IMetadataContainer source, bool isPartial = false, bool isTriggeredByUser = true)
		{
			this.CheckEditable (destination);
			return InternalLoad (destination, source, isPartial, isTriggeredByUser);
		}

		internal override MetadataOperation<LoadRequest, LoadResponse> StartLoad(MetadataContainer destination, MultipleMetadataTargetContext multipleTargetContext)
		{
			this.CheckEditable(destination);
			// A multi-target load is always full and user-triggered, with the shared
			// CommonMetadata as its source.
			return InternalLoad(destination, multipleTargetContext.CommonMetadata, false, true, multipleTargetContext);
		}

		#endregion

		#region Container Operations

		internal override MetadataOperation<EditRequest, EditResponse> StartEdit(MetadataContainer container)
		{
			MetadataContainer editableClone;
			// The clone is taken with AllowSettingDefaults raised, then the original's flag is
			// restored, so the original container keeps its setting.
			if (!container.AllowSettingDefaults)
			{
				container.AllowSettingDefaults = true;
				editableClone = container.Clone();
				container.AllowSettingDefaults = false;
			}
			else
			{
				editableClone = container.Clone();
			}

			// These flags and the obligation state are copied onto the clone one by one after
			// cloning.
			editableClone.HasOriginalMetadata = container.HasOriginalMetadata;
			editableClone.ReadFieldsAddtionalInfoFrom(container);

			editableClone.AllObligations = container.AllObligations;
			editableClone.ShowJustificationOnly = container.ShowJustificationOnly;
			editableClone.IsSendAnyway = container.IsSendAnyway;
			editableClone.IsFromFlyout = container.IsFromFlyout;
			editableClone.IsClassificationDialogOpenAlready = container.IsClassificationDialogOpenAlready;
			editableClone.ShowPreamble = container.ShowPreamble;
			// The edit starts with empty justification fields; on commit the original takes
			// whatever justification the clone then holds.
			editableClone.ClearJustificationFields ();
            // Marks the clone as the editing copy; CreateEvalContext attaches the baseline only to
            // containers whose IsEditing is true.
            editableClone.IsEditingInternal = true;

			var request = new EditRequest(editableClone);

			Log.InfoFormat("++ Duplicated container {0} as {1} and started edit ++", container.RuntimeId, editableClone.RuntimeId);

			return new MetadataOperation<EditRequest, EditResponse>(request, req =>
			{
				// req.Container is the clone passed into the EditRequest; its state is evaluated
				// and pushed into the original without applying defaults.
				this.AbsorbState(container, req.Container, false);

				Log.InfoFormat("++ Edit from {0} committed to container {1} ++", editableClone.RuntimeId, container.RuntimeId);

				container.PolicyAlertJustification = editableClone.PolicyAlertJustification;
                container.SchemaObligationJustification = editableClone.SchemaObligationJustification;
                container.JustificationText = editableClone.JustificationText;

				// Success reflects the validity of the edited clone, not of the original
				// container.
				return new EditResponse { Success = req.Container.IsValid };
			});
		}

		#endregion

		/// <inheritdoc />
		public override MetadataContainer CloneContainer(MetadataContainer container)
		{
			// Clean any invalid tags before comparison, and properly set AllowSettingDefaults as it is used in clean up
			var exportedData = container.Export();
			// The new container shares this controller, the name and the AllowSettingDefaults flag
			// of the source.
			var newContainer = new MetadataContainer(this, container.Name, container.AllowSettingDefaults);
            if (container.IsInMultiTargetMode)
            {
                // In multi-target mode the copy is loaded from a rebuilt context so the current
                // conflict set carries over; otherwise it loads the exported values.
                newContainer.StartLoad(GetUpdatedMultiTargetContext(container)).Commit();
            }
            else
            {
                newContainer.Load(exportedData, false, true);
            }
			
			// The cast yields null for any baseline that is not SerializableMetadata, and a null
			// baseline clears the key on the new container.
			this.SetComparisonBase(newContainer, this.GetComparisonBase(container) as SerializableMetadata);
			return newContainer;
		}

        /// <summary>
        /// Conflicting ids are taken from fields that are conflicted now, and CommonMetadata is the
        /// container's current export, so the context matches the present state while keeping the
        /// original target count.
        /// </summary>
        private MultipleMetadataTargetContext GetUpdatedMultiTargetContext(MetadataContainer container)
        {
            //we recreate the MultipleTargetContext here with refreshed conflicting fields
            var conflictingFields = container.FieldsRecursive.Where(n => n.IsConflicted).Select(n => n.DefinitionId).ToList();
            return new MultipleMetadataTargetContext
            {
                TargetCount = container.MultiTargetContext.TargetCount,
                CommonMetadata = container.Export(),
                ConflictingFieldIds = conflictingFields
            };
        }

		/// <summary>
		/// Takes the same lock as InternalLoad; an id that is not in the list is ignored.
		/// </summary>
		private void RemoveOperation(Guid operationId)
		{
			lock (syncLock)
			{
				var operationToRemove = pendingOperations.FirstOrDefault(n => n.Id.Equals(operationId));
				if (operationToRemove != null)
				{
					pendingOperations.Remove(operationToRemove);
				}
			}
		}

		/// <summary>
		/// Returns the source in the destination namespace and never returns null. Same namespace:
		/// the source itself if it is SerializableMetadata. Different namespace: the transformed
		/// result when a transform source exists. Every other case yields an empty
		/// SerializableMetadata.
		/// </summary>
		private SerializableMetadata GetMetadataInTargetNamespace(MetadataContainer destination, IMetadataContainer source)
		{
			SerializableMetadata result = null;

			// Ensure correct namespace is set for context (since transform engine needs that)
			// but only when we are not transforming between namespace (since namespace we are comparing from is 
			// always null, and namespace set in context is different than what we are trying to compare 
			if ((source is SerializableMetadata) && source.Namespace == null)
			{
				((SerializableMetadata)source).Namespace = destination.Namespace;
			}

			// string.Equals treats two nulls as equal; with destination "urn:a" and a
			// SerializableMetadata source with no namespace, the step above sets it to "urn:a", so
			// this branch is skipped.
			if (!string.Equals(destination.Namespace, source.Namespace))
			{
				Log.InfoFormat("Received metadata in namespace {0}, is different than target namespace {1}.", source.Namespace, destination.Namespace);
				
				if (metadataTransformSource != null)
				{
					result = metadataTransformSource
                        .GetMetadataTransform(this.targetView)
                        .TransformFrom(source, null);
				}
			}
			else
			{
				result = source as SerializableMetadata;
			}

			return result ?? new SerializableMetadata();
		}

        /// <summary>
        /// Walks every field recursively and writes accepted values into the context properties. It
        /// counts fields seen, fields with non-null values and fields whose values were written.
        /// The results go out through the three out parameters.
        /// </summary>
        internal void SetValues(IEvalContext evalContext, MetadataContainer container, SerializableMetadata metadata,
            out int numberOfFieldsInView,
            out int numberOfFieldsAffected,
            out int numberOfFieldsWithChangedValues,
            ICollection<MetadataPropertyEventArgs> events,
            bool splitMultivalues,
            bool isPartial)
        {
            var totalFieldsInView = 0;
            var totalFieldsAffected = 0;
            var totalFieldsWithChangedValues = 0;


            foreach (var field in container.FieldsRecursive)
            {
                totalFieldsInView += 1;

                // A conflicted field is given an empty value list rather than null, so it counts
                // as affected and its property is cleared and flagged for update.
                bool isConflicted = evalContext.IsConflicted(field.DefinitionId);
                var values = isConflicted ? new object[0] : metadata.GetValues(field.Path);

                // Example: with splitting on, a multi-select text field whose only value is "A;B"
                // is turned into the two values "A" and "B".
                if (splitMultivalues && field.IsMultiSelect && field is TextField
                    && values != null && values.Length == 1 && values[0].ToString().Contains(';'))
                {
                    values = values[0].ToString().Split(';').Cast<object>().ToArray();
                }

                if (values != null)
                {
                    totalFieldsAffected += 1;

                    IList<Object> acceptedValues = new List<object>();

                    bool valuesChanged;
                    // Values are written only if the controller accepts them and either its
                    // valuesChanged output is false or the field is conflicted; acceptedValues
                    // receives what the controller accepted.
                    if (field.Controller.AcceptsValues(field, values, acceptedValues, out valuesChanged, true) && (!valuesChanged || isConflicted))
                    {
                        var property = evalContext.GetProperty(field.Path, true);
                        if (isConflicted)
                        {
                            property.NeedsUpdate = true;
                        }
                        property.CurrentValues = new ReadOnlyCollection<object>(acceptedValues);

                        if (events != null)
                            events.Add(new MetadataPropertyValuesChangedEventArgs(container.RuntimeId, field.Path, field.Values));

                        totalFieldsWithChangedValues += 1;
                    }
                }
                else if (events != null)
                {
                    // Only a full load clears a field that got null values, and only when an
                    // events collection was supplied; partial loads leave such fields as they are.
                    if (!isPartial)
                    {
                        evalContext.GetProperty(field.Path, true).CurrentValues = new ReadOnlyCollection<object>(new List<object>());
                        events.Add(new MetadataPropertyValuesResetEventArgs(container.RuntimeId, field.Path, field.Values));
                    }
                }
            }

            numberOfFieldsInView = totalFieldsInView;
            numberOfFieldsAffected = totalFieldsAffected;
            numberOfFieldsWithChangedValues = totalFieldsWithChangedValues;
        }

		internal MetadataOperation<SetValuesRequest, SetValuesResponse> StartSetValues(MetadataContainer container, MetaPath path, object[] values, bool isTriggeredByUser)
		{
			// The context, and so the baseline, is captured when the operation is created, not
			// when it is committed.
			var evalContext = this.CreateEvalContext(container);
			evalContext.IsTriggeredByUser = isTriggeredByUser;

			// IsUserInput is set to true whatever isTriggeredByUser is.
			var request = new SetValuesRequest(this, container, evalContext)
			{
				Path = path,
				Values = values,
				IsUserInput = true
			};

			return new MetadataOperation<SetValuesRequest, SetValuesResponse>(request, req =>
			{
				// Validation runs here only if it has not already run; then the request's context
				// is applied to the container.
				if (!req.HasValidated)
				{
					req.Validate();
				}

				container.StartInternalUpdate();
				container.Update(req.evalContext);
				container.EndInternalUpdate();

				return new SetValuesResponse() { Success = true };
			});
		}

		/// <summary>
		/// Returns Serializable metadata representing the current container state.
		/// </summary>
		/// <param name="metadataContainer"> The container for which to export metadata from</param>
		/// <returns></returns>
		public override SerializableMetadata Export(MetadataContainer metadataContainer)
		{
			// Namespace and tracking id come from CurrentMetadata; only top-level fields are
			// walked because ExportFieldToContainer recurses into sub fields.
			var sourceMetadata = metadataContainer.CurrentMetadata;

			var result = new SerializableMetadata()
			{
				Namespace = sourceMetadata.Namespace,
				TrackingId = sourceMetadata.TrackingId
			};

			foreach (var field in metadataContainer.Fields)
			{
				this.ExportFieldToContainer(result, field);
			}

			return result;
		}

		/// <summary>
		/// Roots are fields with available values that have no behavior or no OnOtherChange rule;
		/// dependent fields appear nested under the value nodes of the fields they depend on.
		/// </summary>
		public DirectSelectionTree GetDirectSelectionTree(MetadataContainer container)
		{
			var metdataTree = new DirectSelectionTree();
			foreach (var field in container.Fields)
			{
				if (field.HasAvailableValues && (!field.HasBehavior || field.Definition.BehaviorSettings.OnOtherChange == null))
				{
					ProcessSelectionTreeField(metdataTree, container, field, null);
				}
			}

			return metdataTree;
		}

		private void ProcessSelectionTreeField(DirectSelectionTree root, MetadataContainer container, Field field, DirectSelectionNode parentNode)
		{
			if (field.HasAvailableValues)
			{
				var currentFieldNode = new DirectSelectionNode(root)
				{
					Caption = field.Caption,
					Name = field.Name,
					IsRequired = field.IsRequired,
					AllowUnknownValues = field.AllowUnknownValues,
					Value = field.Value!=null ? field.Value.ToString() : null
				};

				// The field node is attached only if at least one of its values is visible, the
				// field is single-select and its item type is string; its value nodes are still
				// built when it is not attached.
				if (FillDirectSelectionValueNodes(root, container, field, currentFieldNode, (parentNode != null) ? parentNode.Favorite : null) && !field.IsMultiSelect)
				{
					if (field.Definition.ItemType is StringFieldType)
					{
						if (parentNode == null)
						{
							root.Nodes.Add(currentFieldNode);
						}
						else
						{
							parentNode.Nodes.Add(currentFieldNode);
						}
					}
				}
			}
		}

		/// <summary>
		/// For each string value that is visible under the field's dependency rule, given the
		/// values chosen in the ancestors, this builds a value node. The node's Favorite holds the
		/// path and value pairs from the root down to this value, and every other field with an
		/// OnOtherChange rule is then tried under it. Returns whether any value was visible.
		/// </summary>
		private bool FillDirectSelectionValueNodes(DirectSelectionTree root, MetadataContainer container, Field currentField, DirectSelectionNode parentNode, Favorite ancestorFavorite)
		{
			ConditionalDependencyReader conditionalDependencyReader = null;
			if (currentField.Definition.BehaviorSettings.OnOtherChange != null)
			{
				conditionalDependencyReader = BehaviorReader.StartVisiting<ConditionalDependencyReader>(currentField.Definition.BehaviorSettings.OnOtherChange);
			}
			bool isMetadataFieldVisible = false;

			foreach (var selectFieldNode in currentField.FieldValues.Where(n => n.Value is String))
			{
				var stringValue = (string)selectFieldNode.Value;

				// ancestorFavorite is read only when a dependency reader exists; root calls pass
				// null for it.
				if ((conditionalDependencyReader == null) || conditionalDependencyReader.IsValueVisibleWhen(currentField.Path, stringValue, ancestorFavorite.FieldValues))
				{
					isMetadataFieldVisible = true;
					var mdFieldValueNode = new DirectSelectionNode(root)
                    {
                        Caption = selectFieldNode.Caption, Name = selectFieldNode.Name, Value = (selectFieldNode.Value != null) ? selectFieldNode.Value.ToString() : null,
						Favorite = new Favorite()
						{
							FieldValues = ConcatenateFieldValues(ancestorFavorite, new FieldPathAndValue()
							{
								Path = currentField.Path,
								ValueAsText = currentField.GetValueAsParseableString(selectFieldNode)
							})
						}
					};

					// Each dependent is processed once per visible value, so a dependent's nodes
					// are repeated under every parent value where the rule shows them.
					var currentDependents = container.FieldsRecursive.Where(n => n.RuntimeId != currentField.RuntimeId);
					
					foreach (var childDependent in currentDependents)
					{
						if (!childDependent.Equals(currentField) && childDependent.HasBehavior &&
							childDependent.Definition.BehaviorSettings.OnOtherChange != null)
						{
							ProcessSelectionTreeField(root, container, childDependent, mdFieldValueNode);
						}
					}
					parentNode.Nodes.Add(mdFieldValueNode);
				}
			}
			return isMetadataFieldVisible;
		}

		/// <summary>
		/// Builds a new collection, so the ancestor's list is not changed; a null favorite or null
		/// list yields just the new pair.
		/// </summary>
		private ObservableCollection<FieldPathAndValue> ConcatenateFieldValues(Favorite favorite, FieldPathAndValue newValue)
		{
			var allFieldValues = new ObservableCollection<FieldPathAndValue>();

			if (favorite != null && favorite.FieldValues != null)
			{
				foreach (var fieldPathAndValue in favorite.FieldValues)
				{
					allFieldValues.Add(fieldPathAndValue);
				}
			}

			allFieldValues.Add(newValue);

			return allFieldValues;
		}

		internal override PolicyObligationCollector GetObligations(MetadataContainer container)
		{
		    // A missing entry, or one of another type, gives a fresh collector that is not stored
		    // back.
		    PolicyObligationCollector collector = ((IHaveRuntimeData) container.CurrentMetadata).RuntimeData["Obligations"] as PolicyObligationCollector;
			return collector ?? new PolicyObligationCollector(true);
		}

		internal override void SetObligations(MetadataContainer container, PolicyObligationCollector collector)
		{
			((IHaveRuntimeData)container.CurrentMetadata).RuntimeData["Obligations"] = collector;
		}

		internal override void ProcessState(MetadataContainer container)
		{
			ProcessState(container, context => { });
		}

		/// <summary>
		/// The callback can change the context after it is created and before evaluation;
		/// evaluation always runs as not user-triggered.
		/// </summary>
		private void ProcessState(MetadataContainer container, Action<EvalContext> evalContextCreated)
		{
			var evalContext = this.CreateEvalContext(container);
		    evalContext.IsTriggeredByUser = false;
			evalContextCreated(evalContext);
			
			this.Evaluate(evalContext);
		    container.StartInternalUpdate();
			container.Update(evalContext);
		    container.EndInternalUpdate();
		}

		internal void AbsorbState(MetadataContainer destination, MetadataContainer source, bool applyDefaults)
		{
			var evalContext = this.CreateEvalContext(source);

			// set all as needing updates (some might have been updated from schema view on other side, 
			// and we do not evaluate those) - and set all for update means default values, ObClasses, etc 
			// would be retained even when we do not need them 
			evalContext.IsTriggeredByUser = true;
			// Every field path of the source is flagged, so evaluation retains values for all of
			// them, not only those it recalculates.
			foreach (var field in source.FieldsRecursive.Select(n => n.Path))
			{
				var property = evalContext.GetProperty(field, true);

				if (property != null)
				{
					property.NeedsUpdate = true;
				}
			}

			// Reset before evaluation, so only the flagging above ran as user-triggered.
			evalContext.IsTriggeredByUser = false;
			evalContext.ApplyDefaults = applyDefaults;
			this.Evaluate(evalContext);
		    destination.StartInternalUpdate();
			destination.Update(evalContext);
		    destination.EndInternalUpdate();
		}

		internal void Evaluate(IEvalContext evalContext)
		{
		    stateEvaluator.Evaluate(evalContext);
		}

	    internal override void SetComparisonBase(MetadataContainer metadataContainer, IMetadataContainer comparisonBase)
	    {
	        // A null baseline removes the key instead of storing null.
	        if (comparisonBase == null)
            {
                ((IHaveRuntimeData)metadataContainer).RuntimeData.Clear(BaselineMetadataKey);
                return;
	        }
            ((IHaveRuntimeData)metadataContainer).RuntimeData[BaselineMetadataKey] = comparisonBase;
	    }

        internal EvalContext CreateEvalContext(MetadataContainer container)
	    {
	        IMetadataContainer baseline = null;

            // Only editing containers are compared with a baseline; for others the context gets
            // null.
            if (container.IsEditing)
            {
                baseline = this.GetComparisonBase(container);
            }


            return new EvalContext(this.targetView, container, baseline);
	    }

	    internal override MetaNode CreateNode(MetadataContainer metadataContainer, MetaNode parentNode, FieldValue value, string name)
        {
			MetaPath path = null;

			// Child paths are built by joining the parent's path and the name; a root node uses
			// the name alone as its path.
			if (parentNode != null)
			{
				path = parentNode.Path + (MetaPath)name;
			}
			else
			{
				path = name;
			}

			return CreateNode(metadataContainer, path);
		}

		/// <summary>
		/// Lazy iterator. Root children also get their sub fields ensured. A schema item that
		/// FromDefinition cannot map is yielded as null.
		/// </summary>
		internal override IEnumerable<MetaNode> GetChildNodes(MetadataContainer container, MetaNode node)
		{
			if (node != null)
			{
				var viewNode = this.targetView.Find(node.Path);

				foreach (var child in viewNode.Nodes)
				{
                    var field = this.FromDefinition(container, child.SchemaItem);
					yield return field;
				}
			}
			else
			{
				foreach (var child in this.targetView.SchemaViewNodes)
				{
				    var field = this.FromDefinition(container, child.SchemaItem);
                    field.Nodes.EnsureFields();
                    yield return field;
				}
			}
		}

		/// <summary>
		/// Only string and date item types produce a field; any other type returns null.
		/// </summary>
		private Field FromDefinition(MetadataContainer container, SchemaItem definition)
		{
			Field field = null;

			if (definition.ItemType is StringFieldType)
            {
                field = new TextField(container, definition.FullPath, new FieldController(this, definition));
            }
            else if (definition.ItemType is DateTimeFieldType)
            {
                field = new DateField(container, definition.FullPath, new FieldController(this, definition));
            }
            
			return field;
		}

		internal override bool HasChildNodes(MetadataContainer metadataContainer, MetaNode node)
		{

			if (node != null)
			{
				return this.targetView.Find(node.Path).Nodes.Count > 0;
			}
            
			return this.targetView.SchemaViewItems.Any();
		}

	    internal override IMetadataContainer GetComparisonBase(MetadataContainer metadataContainer)
	    {
            return ((IHaveRuntimeData)metadataContainer).RuntimeData[BaselineMetadataKey] as IMetadataContainer;
	    }

        /// <summary>
        /// Same lookup as GetComparisonBase, but static, so it can be used without a controller
        /// instance.
        /// </summary>
        internal static IMetadataContainer GetOriginalMetadata(MetadataContainer metadataContainer)
        {
            return ((IHaveRuntimeData) metadataContainer).RuntimeData[BaselineMetadataKey] as IMetadataContainer;
        }

		private void CheckEditable(MetadataContainer container)
		{
			if (container.IsReadOnly)
			{
				throw new InvalidOperationException(ErrorMessages.ContainerIsNotEditable);
			}
		}

		#region Node Creation

		/// <summary>
		/// Returns null when the path is not in the view.
		/// </summary>
		protected virtual MetaNode CreateNode(MetadataContainer container, MetaPath path)
		{
			var viewNode = this.targetView.Find(path);

			if (viewNode != null)
				return FromDefinition(container, viewNode.SchemaItem);

			return null;
		}

		/// <summary>
		/// Always adds a property for the field, even one with no values. A disabled field exports
		/// no values but still exports its sub fields. Sub fields of a selected value nest under
		/// that value; the field's own sub fields nest under the property.
		/// </summary>
		private void ExportFieldToContainer(SerializableMetadataBase parent, Field field)
		{
			var valuesToSerialize = new SerializableMetadataProperty(field.Name);

			if (field.IsEnabled)
			{
				// Only values that are both selected and enabled are written.
				foreach (var value in field.FieldValues.Where(n => n.IsSelected && n.IsEnabled))
				{
                    // Don't serialize invalid values
                    if (value is InvalidFieldValue)
                        continue;

                    object theValue = value.Value;

                    // need to export date fields as text not int64 to support relative values
                    if (field is DateField && field.HasAvailableValues)
                    {
                        // Each such value is written as the field's ValueAsText, so every selected
                        // date value gets the same text.
                        theValue = field.ValueAsText;
                    }

                    var valueToSerialize = new SerializableMetadataValue(theValue);

					// add sub values
					foreach (var subField in value.Fields)
					{
						this.ExportFieldToContainer(valueToSerialize, subField);
					}

					valuesToSerialize.Values.Add(valueToSerialize);
				}
			}

			// add sub fields
			foreach (var subField in field.Fields)
			{
				this.ExportFieldToContainer(valuesToSerialize, subField);
			}

			parent.Properties.Add(valuesToSerialize);
		}

	    #endregion
	}
}
