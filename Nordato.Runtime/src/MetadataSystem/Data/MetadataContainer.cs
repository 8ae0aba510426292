/*
 * Holds one namespace's tree of metadata fields and hands loading, exporting, editing, cloning and
 * comparison baselines to a MetadataController. It also keeps the policy obligations from the
 * latest evaluation and the warnings the user has dismissed, and derives validity, error and
 * justification state from them. Update(IEvalContext) is the main path: it refreshes obligations,
 * forgets dismissals on fields that were disabled or changed by the user, updates each field, and
 * then raises property notifications and broadcasts to subscribers. If that update throws, the
 * metadata snapshot taken on entry is reloaded, and a second failure leaves the container
 * permanently invalid.
 */
using log4net;
using System;
using System.Activities;
using System.Activities.Expressions;
using System.Activities.Statements;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Nordato.Domain.Types.Api.ProductFeatures;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Extensions;
using Nordato.Domain.Types.Helpers.Observation;
using Nordato.Domain.Types.MetadataSystem;
using Nordato.Domain.Types.MetadataSystem.Behaviors;
using Nordato.Domain.Types.MetadataSystem.Policy;
using Nordato.Domain.Types.MetadataSystem.Schemas;
using Nordato.Domain.Types.MetadataSystem.Serialization.Data;
using Nordato.Runtime.Events.Metadata;
using Nordato.Runtime.MetadataSystem.Controllers;
using Nordato.Runtime.MetadataSystem.Data.Nodes;
using Nordato.Runtime.MetadataSystem.Favorites;
using Nordato.Runtime.MetadataSystem.Ui;
using Nordato.Runtime.Ui;

namespace Nordato.Runtime.MetadataSystem.Data
{
    /// <summary>
    /// Raises property notifications through RuntimeObject and pushes a ContainerEventArgs to
    /// IObservable subscribers each time RaiseAllPropertyChanges runs.
    /// </summary>
    public sealed class MetadataContainer : RuntimeObject, IObservable<ContainerEventArgs>
    {
        /// <summary>
        /// Set true only when a controller is given to the constructor. It drives IsEditing,
        /// IsReadOnly and ShowCancelButton, and IsEditingInternal can change it later.
        /// </summary>
        private bool isEditing;
        /// <summary>
        /// Recomputed by UpdateObligations: true when any non-dismissed obligation has Prevent
        /// severity.
        /// </summary>
        private bool isPreventedByPolicy;
        private bool isUpdating;
        /// <summary>
        /// Set when reloading the snapshot fails in Update, and nothing in this class clears it. It
        /// makes IsValid false but forces HasErrors and ShouldAskForJustification to false.
        /// </summary>
        private bool isPermanentlyInvalid;
        /// <summary>
        /// True only while Update's catch block reloads the snapshot, so an Update that fails
        /// during that reload does not start another reload.
        /// </summary>
        private bool isRestoringSnapshot;
        private string policyAlertJustification;
        private string schemaObligationJustification;
        private string justificationText;

        /// <summary>
        /// Separates entries in the semicolon-style configuration lists parsed by
        /// GetKeysRequiringDetail.
        /// </summary>
        private const char DELIMITER = ';';

        /// <summary>
        /// Receives one broadcast at the end of each RaiseAllPropertyChanges call, sent to the
        /// observers registered through Subscribe.
        /// </summary>
        private readonly ObserverSet<ContainerEventArgs> publicContainerEventsDispatcher =
            new ObserverSet<ContainerEventArgs>();

        /// <summary>
        /// Obligations dismissed one by one. Matching uses List.Contains, so PolicyObligation
        /// equality decides what counts as already dismissed.
        /// </summary>
        private readonly List<PolicyObligation> dismissedWarnings = new List<PolicyObligation>();
        /// <summary>
        /// Types dismissed for current and future evaluations. IsDismissed matches them with
        /// IsInstanceOfType.
        /// </summary>
        private readonly List<Type> dismissedWarningTypes = new List<Type>();
        /// <summary>
        /// Every obligation from the last evaluation, dismissed ones included. The list instance is
        /// never replaced; the AllObligations setter refills it.
        /// </summary>
        private readonly IList<PolicyObligation> obligations = new List<PolicyObligation>();

        /// <summary>
        /// Guards reads and writes of isUpdating made through the IsUpdating property.
        /// </summary>
        private readonly object syncLock = new object();
        /// <summary>
        /// Serialises StartInternalUpdate and EndInternalUpdate while they walk every field.
        /// </summary>
        private readonly object updateLock = new object();

        /// <summary>
        /// Keyed by field path text, ignoring case. It is rebuilt by UpdateFieldsFromService or
        /// merged from another container, and it feeds every justification rule below.
        /// </summary>
        public IDictionary<string, FieldAdditionalInfo> FieldAdditionalInfoFor { get; } =
            new Dictionary<string, FieldAdditionalInfo>(StringComparer.OrdinalIgnoreCase);

        public String Caption { get; set; } = string.Empty;
        public bool AllowSettingDefaults { get; set; } = true;

        /// <summary>
        /// With a controller, builds an editable container whose metadata and fields come from that
        /// controller, then lets the controller process the initial state. Without one, builds an
        /// empty read-only container backed by EmptyContainerController, with no CurrentMetadata.
        /// </summary>
        public MetadataContainer(MetadataController controller = null, string name = null,
            bool initializeWithDefaults = true)
        {
            Name = string.Empty;
            if (controller != null)
            {
                Name = name ?? string.Empty;
                Controller = controller;
                CurrentMetadata = new SerializableMetadata {Namespace = Controller.TargetNamespace};
                // The collection is owned by this container, and EnsureFields then fills in its
                // fields.
                Nodes = new MetaNodeCollection(this, (MetaNode) null, (FieldValue) null);
                Nodes.EnsureFields();
                isEditing = true;

                // Assigned before InitFieldChanged and ProcessState run.
                AllowSettingDefaults = initializeWithDefaults;

                // Hooks only the fields that exist at this point.
                InitFieldChanged();

                // Runs last, once the name, metadata, nodes and editing flag are all set.
                Controller.ProcessState(this);
            }
            else
            {
                Controller = new EmptyContainerController();
                Nodes = new MetaNodeCollection();
                isEditing = false;
            }

            ShowPreamble = isEditing;
        }

        /// <summary>
        /// Convenience constructor that wraps the schema view in a SchemaBasedMetadataController
        /// and names the container "Metadata".
        /// </summary>
        public MetadataContainer(SchemaView view, IMetadataTransformSource metadataTransformSource = null,
            bool initializeWithDefaults = true)
            : this(
                new SchemaBasedMetadataController(view, metadataTransformSource), "Metadata",
                initializeWithDefaults)
        {
        }

        public string Namespace => Controller.TargetNamespace;

        public Guid TrackingId
        {
            get { return CurrentMetadata.TrackingId; }
            internal set { CurrentMetadata.TrackingId = value; }
        }

        public bool NeedsUpdate { get; internal set; }

        public IEnumerable<Field> FieldsRecursive => Fields.Recurse(@field => @field.Fields);

        /// <summary>
        /// The setter copies items into the existing list instead of replacing it. The
        /// ReferenceEquals check matters when the list is assigned to itself, as
        /// UpdateObligations(AllObligations) does: without it, Clear would empty the very list
        /// being copied, leaving zero obligations.
        /// </summary>
        public IList<PolicyObligation> AllObligations
        {
            get { return obligations; }
            set
            {
                if (ReferenceEquals(obligations, value))
                {
                    return;
                }

                obligations.Clear();

                foreach (var val in value)
                {
                    obligations.Add(val);
                }
            }
        }

        /// <summary>
        /// Builds a new filtered list on each access, leaving out anything IsDismissed reports.
        /// </summary>
        public IList<PolicyObligation> Obligations => obligations.Where(n => !IsDismissed(n)).ToList();

        /// <summary>
        /// True when an undismissed required-value objection exists, or when any top-level field is
        /// enabled, visible and required.
        /// </summary>
        public bool ShowRequiredFieldMessage => HasRequiredFieldError ||
                                                Fields.Any(f => f.IsEnabled && f.IsVisible && f.IsRequired);

        public bool ShowConflictedFieldsMessage =>
            IsInMultiTargetMode && MultiTargetContext.ConflictingFieldIds.Count > 0;

        /// <summary>
        /// Dismissed obligations are not counted, because this reads Obligations rather than
        /// AllObligations.
        /// </summary>
        public bool HasRequiredFieldError => Obligations.Any(obligation => obligation is FieldValueIsRequiredObjection);
        /// <summary>
        /// Each justification setter raises notifications for the computed properties that read the
        /// value.
        /// </summary>
        public String PolicyAlertJustification
        {
            get { return policyAlertJustification; }
            set
            {
                policyAlertJustification = value;

                RaisePropertyChanged("ShouldShowJustificationText");
                RaisePropertyChanged("IsMissingJustification");
            } 
        }

        public String SchemaObligationJustification
        {
            get { return schemaObligationJustification; }
            set
            {
                schemaObligationJustification = value;
                RaisePropertyChanged("ShouldShowJustificationText");
                RaisePropertyChanged("IsMissingJustification");
            } 
        }

        public String JustificationText
        {
            get { return justificationText; }
            set
            {
                justificationText = value;
                RaisePropertyChanged("IsMissingJustification");
            }
        }

        /// <summary>
        /// Clears all three values through their setters so the dependent notifications still fire.
        /// </summary>
        public void ClearJustificationFields()
        {
            PolicyAlertJustification = null;
            SchemaObligationJustification = null;
            JustificationText = null;
        }

        /// <summary>
        /// Once the container is permanently invalid it never asks for a justification.
        /// </summary>
        public bool ShouldAskForJustification => !isPermanentlyInvalid && IsMissingJustification;

        public bool IsMissingJustification => IsMissingJustificationReason || IsMissingJustificationText;

        private bool IsMissingJustificationReason => ShouldShowJustification &&
                                                     String.IsNullOrEmpty(JustificationReason);

        private bool IsMissingJustificationText => ShouldShowJustificationText &&
                                                    String.IsNullOrEmpty(JustificationText);

        public bool HasUnresolvedConflictedFields =>
            Obligations.Any(obligation => obligation is FieldConflictedObjection);

        /// <summary>
        /// Differs from !IsValid: when isPermanentlyInvalid is set, HasErrors is false while
        /// IsValid is also false.
        /// </summary>
        public bool HasErrors => !isPermanentlyInvalid && (isPreventedByPolicy || IsMissingJustification );

        public bool HasWarnings { get; private set; }
        private bool HasAllowedChanges { get; set; }

        public MetaNodeCollection Nodes { get; }

        /// <summary>
        /// The UI justification kinds marked Selected in configuration. Gives an empty array when
        /// SelectionTypes is null, so the Any/All checks below still work.
        /// </summary>
        private JustificationUiSelectionTypes[] JustificationFieldsAvailable =>
            MetadataSystemConfiguration.SelectionTypes?.Where(i => i.Selected).Select(i => i.JustificationUiSelectionTypes)
                .ToArray() ?? new JustificationUiSelectionTypes[0];

        /// <summary>
        /// Rebuilt from configuration on every access.
        /// </summary>
        public Dictionary<String, Boolean> PolicyAlertJustifications =>
            GetKeysRequiringDetail(MetadataSystemConfiguration.AlertDropdownSelections,
                MetadataSystemConfiguration.AlertSelectionsRequiringDetails);

        public Dictionary<String, Boolean> SchemaObligationJustifications =>
          GetKeysRequiringDetail(MetadataSystemConfiguration.SchemaDropdownSelections,
              MetadataSystemConfiguration.SchemaSelectionsRequiringDetails);


        /// <summary>
        /// Maps each trimmed key to whether it appears in the detail list, comparing without case.
        /// For example, keyList "A; B;C" with detail list "b" gives {A:false, B:true, C:false}. The
        /// dictionary uses the default case-sensitive comparer, and two keys that are equal after
        /// trimming make ToDictionary throw.
        /// </summary>
        private Dictionary<String, Boolean> GetKeysRequiringDetail(String keyList, String keysRequiringDetailList)
        {
            var keys = keyList?.Split(DELIMITER).Select(i => i.Trim()) ?? Enumerable.Empty<String>();
            var keysRequiringDetails = keysRequiringDetailList?.Split(DELIMITER).Select(i => i.Trim()) ??
                               Enumerable.Empty<String>();

            return keys.ToDictionary(i => i, i => keysRequiringDetails.Contains(i, System.StringComparer.OrdinalIgnoreCase));
        }


        public IEnumerable<Field> Fields => this.Nodes.OfType<Field>();

        public bool WasLoaded { get; private set; }

        /// <summary>
        /// Valid only when not permanently invalid, not blocked by a Prevent obligation, and not
        /// missing a needed justification.
        /// </summary>
        public bool IsValid => !isPermanentlyInvalid && !isPreventedByPolicy && !IsMissingJustification;

        public override bool IsEditing => isEditing;
        public bool ShowPreamble { get; set; }
        public bool ShowCancelButton => isEditing;

        public override bool IsReadOnly => !isEditing;

        public bool HasValues => FieldsRecursive.Any(f => f.Values.Any());

        /// <summary>
        /// Reads and writes go through syncLock. The change notification is raised outside the
        /// lock.
        /// </summary>
        public bool IsUpdating
        {
            get
            {
                lock (syncLock)
                {
                    return isUpdating;
                }
            }
            private set
            {
                lock (syncLock)
                {
                    isUpdating = value;
                }

                OnPropertyChanged("IsUpdating");
            }
        }
        [Obsolete("ValidationMode is no longer needed")]
        public ValidationMode ValidationMode { get; set; }

        /// <summary>
        /// Non-null means the container is in multi-target mode, which the conflicted-fields
        /// message depends on.
        /// </summary>
        public MultipleMetadataTargetContext MultiTargetContext { get; internal set; }

        public bool IsInMultiTargetMode => MultiTargetContext != null;

        internal MetadataController Controller { get; set; }

        internal IList<PolicyObligation> DismissedWarnings => dismissedWarnings;

        internal SerializableMetadata CurrentMetadata { get; set; }

        /// <summary>
        /// Setting it also keeps ShowPreamble in step with the editing state.
        /// </summary>
        internal bool IsEditingInternal
        {
            get { return isEditing; }
            set
            {
                isEditing = value;
                ShowPreamble = isEditing;
            }
        }

        public void Reset()
        {
            Controller.Reset(this);
        }

        /// <summary>
        /// WasLoaded becomes true before the load starts, so it stays true even if Commit throws.
        /// The operation is disposed after Commit.
        /// </summary>
        public LoadResponse Load(IMetadataContainer metadata, bool isIncremental = false, bool isTriggeredByUser = true)
        {
            WasLoaded = true;
            using (MetadataOperation<LoadRequest, LoadResponse> op =
                Controller.StartLoad(this, metadata, isIncremental, isTriggeredByUser))
            {
                op.Commit();
                return op.Response;
            }
        }

        /// <summary>
        /// The caller owns the returned operation and must commit it. WasLoaded is set only when
        /// the Committed event fires.
        /// </summary>
        public MetadataOperation<LoadRequest, LoadResponse> StartLoad(IMetadataContainer metadata,
            bool isIncremental = false, bool isTriggeredByUser = true)
        {
            MetadataOperation<LoadRequest, LoadResponse> op =
                Controller.StartLoad(this, metadata, isIncremental, isTriggeredByUser);
            op.Committed += (o, e) => WasLoaded = true;

            return op;
        }

        public MetadataOperation<LoadRequest, LoadResponse> StartLoad(MultipleMetadataTargetContext multiTargetContext)
        {
            MetadataOperation<LoadRequest, LoadResponse> op = Controller.StartLoad(this, multiTargetContext);
            op.Committed += (o, e) => WasLoaded = true;

            return op;
        }

        public SerializableMetadata Export()
        {
            return Controller.Export(this);
        }

        /// <summary>
        /// Returns null when the path is not found or the node found is not a Field.
        /// </summary>
        public Field Field(MetaPath path)
        {
            Field result;
            TryFindField(path, out result);

            return result;
        }

        public bool TryFind(MetaPath path, out MetaNode node)
        {
            Field field;
            bool result = TryFindField(path, out field);
            node = field;

            return result;
        }

        /// <summary>
        /// The returned flag comes straight from Nodes.TryFind starting at path index 0. field is
        /// that node cast to Field, so it is null when the node is of another type.
        /// </summary>
        public bool TryFindField(MetaPath path, out Field field)
        {
            MetaNode node;
            bool result = Nodes.TryFind(path, 0, out node);
            field = node as Field;

            return result;
        }

        public Field Child(string name)
        {
            return Fields.FirstOrDefault(n => n.NameMatches(name));
        }

        /// <summary>
        /// Returns null for a missing path, and also when the field's own value is null.
        /// </summary>
        public object GetValue(MetaPath path)
        {
            Field field;
            if (TryFindField(path, out field))
            {
                return field.Value;
            }

            return null;
        }

        /// <summary>
        /// A path that matches nothing is ignored without error.
        /// </summary>
        public void SetValue(MetaPath path, object value)
        {
            Field field;
            if (TryFindField(path, out field))
            {
                field.Value = value;
            }
        }

        /// <summary>
        /// Unwraps a single object[] argument. For example, values = [[1, 2]] becomes [1, 2], so an
        /// array passed as one object is treated as the value list.
        /// </summary>
        public void SetValues(MetaPath path, params object[] values)
        {
            if (values.Length == 1 && values[0] is object[])
            {
                values = (object[]) values[0];
            }

            Field field;
            if (TryFindField(path, out field))
            {
                field.Values = values;
            }
        }

        /// <summary>
        /// Only Warn-severity obligations are recorded. Others in the input are ignored.
        /// Duplicates are not added twice.
        /// </summary>
        public void DismissWarnings(IEnumerable<PolicyObligation> obligationsToDismiss)
        {
            // Records the qualifying obligations, rebuilds every field's messages from the
            // filtered Obligations, and notifies the four dependent properties.
            // isPreventedByPolicy and HasWarnings are recomputed only by UpdateObligations.
            obligationsToDismiss.Where(
                (obligation) => (
                    obligation.Severity == ObligationSeverity.Warn
                    )
                )
                .ForEach(
                    (obligation) =>
                    {
                        if (!dismissedWarnings.Contains(obligation))
                        {
                            dismissedWarnings.Add(obligation);
                        }
                    }
                );

            FieldsRecursive.ForEach(f => f.UpdateFieldMessages(Obligations));

            this.OnPropertyChanged("AllObligations");
            this.OnPropertyChanged("Obligations");
            this.OnPropertyChanged("HasRequiredFieldError");
            this.OnPropertyChanged("IsMissingJustification");

        }

        /// <summary>
        /// Dismisses only the instances of T present now. Later evaluations can bring new T
        /// obligations that show again.
        /// </summary>
        public void DismissCurrentWarningsOfType<T>()
        {
            DismissWarnings(obligations.Where(n => n is T).ToArray());
            FieldsRecursive.ForEach(f => f.UpdateFieldMessages(Obligations));

            this.OnPropertyChanged("AllObligations");
            this.OnPropertyChanged("Obligations");
            this.OnPropertyChanged("HasRequiredFieldError");
            this.OnPropertyChanged("IsMissingJustification");
        }

        /// <summary>
        /// Adds T to the type list, then calls UpdateObligations with the list itself. The setter's
        /// ReferenceEquals check keeps the contents, while the Prevent, Warn and Info flags are
        /// recomputed with T now filtered out.
        /// </summary>
        public void DismissCurrentAndFutureWarningsOfType<T>()
        {
            if (!dismissedWarningTypes.Contains(typeof(T)))
            {
                dismissedWarningTypes.Add(typeof(T));
            }

            UpdateObligations(AllObligations);
            FieldsRecursive.ForEach(f => f.UpdateFieldMessages(Obligations));

            this.OnPropertyChanged("AllObligations");
            this.OnPropertyChanged("Obligations");
            this.OnPropertyChanged("HasRequiredFieldError");
            this.OnPropertyChanged("IsMissingJustification");
        }

        /// <summary>
        /// Removes both the type dismissal and every individually dismissed instance of T, then
        /// recomputes the flags through the same self-assignment path as above.
        /// </summary>
        public void ResetDismissedWarningsOfType<T>()
        {
            dismissedWarningTypes.Remove(typeof(T));
            dismissedWarnings.RemoveAll(obligation => obligation is T);

            UpdateObligations(obligations);
            FieldsRecursive.ForEach(f => f.UpdateFieldMessages(Obligations));

            this.OnPropertyChanged("AllObligations");
            this.OnPropertyChanged("Obligations");
            this.OnPropertyChanged("HasRequiredFieldError");
            this.OnPropertyChanged("IsMissingJustification");
        }

        /// <summary>
        /// Drops the individual dismissals matched by the predicate. Type dismissals stay in place.
        /// </summary>
        public void ResetDismissedWarnings(Func<PolicyObligation, bool> predicate)
        {
            dismissedWarnings.RemoveAll(po => predicate.Invoke(po));
            FieldsRecursive.ForEach(f => f.UpdateFieldMessages(Obligations));
            this.OnPropertyChanged("AllObligations");
            this.OnPropertyChanged("Obligations");
            this.OnPropertyChanged("HasRequiredFieldError");
            this.OnPropertyChanged("IsMissingJustification");
        }

        /// <summary>
        /// Disposing the returned object ends the subscription with the dispatcher.
        /// </summary>
        public IDisposable Subscribe(IObserver<ContainerEventArgs> observer)
        {
            return publicContainerEventsDispatcher.Subscribe(observer);
        }

        /// <summary>
        /// The cast throws InvalidCastException unless the controller is a
        /// SchemaBasedMetadataController.
        /// </summary>
        public DirectSelectionTree GetDirectSelectionTree()
        {
            return ((SchemaBasedMetadataController) Controller).GetDirectSelectionTree(this);
        }

        public MetadataOperation<EditRequest, EditResponse> StartEdit()
        {
            return Controller.StartEdit(this);
        }

        /// <summary>
        /// A controller-made copy with editing switched off through IsEditingInternal, which also
        /// hides the preamble. Dismissed warnings are not added here.
        /// </summary>
        public MetadataContainer AsReadOnly()
        {
            var clone = Controller.CloneContainer(this);
            clone.IsEditingInternal = false;

            return clone;
        }

        /// <summary>
        /// Copies the individually dismissed warnings onto the controller's clone.
        /// dismissedWarningTypes is not copied by this method.
        /// </summary>
        public MetadataContainer Clone()
        {
            var clone = Controller.CloneContainer(this);
            clone.dismissedWarnings.AddRange(dismissedWarnings);

            return clone;
        }

        /// <summary>
        /// With onlyIfInUse true, the container re-baselines itself only if the controller already
        /// holds a comparison base for it.
        /// </summary>
        public void ResetComparisonBase(bool onlyIfInUse = false)
        {
            if (!onlyIfInUse || Controller.GetComparisonBase(this) != null)
            {
                SetComparisonBase(this);
            }
        }

        public void SetComparisonBase()
        {
            SetComparisonBase(this);
        }

        /// <summary>
        /// Merges entries from the source, overwriting any with the same key and keeping other
        /// existing entries.
        /// </summary>
        public void ReadFieldsAddtionalInfoFrom(MetadataContainer source)
        {
            foreach (var field in source.FieldAdditionalInfoFor.Keys)
            {
                FieldAdditionalInfoFor[field] = source.FieldAdditionalInfoFor[field];
            }
        }

        /// <summary>
        /// Rebuilds the dictionary from the service schema, then marks the listed fields as part of
        /// a policy. Names without an entry are ignored, and a null list stops after the rebuild.
        /// </summary>
        public void ReadFieldsAddtionalInfoFrom(IMetadataService metadataService, string[] fieldsWithPolicy)
        {
            this.UpdateFieldsFromService(metadataService);

            if (fieldsWithPolicy == null)
            {
                return;
            }

            foreach (var fieldWithPolicy in fieldsWithPolicy)
            {
                if (FieldAdditionalInfoFor.ContainsKey(fieldWithPolicy))
                {
                    FieldAdditionalInfoFor[fieldWithPolicy].IsIncludedInPolicy = true;
                }
            }
        }

        /// <summary>
        /// Each entry records the original values of its field as they are in this container now.
        /// </summary>
        public void ResetOriginalValuesOnFieldAdditionalInfoCollection()
        {
            foreach (var fieldAdditionalInfo in FieldAdditionalInfoFor.Keys)
            {
                FieldAdditionalInfoFor[fieldAdditionalInfo].SetFieldOriginalValuesFrom(this);
            }
        }

        /// <summary>
        /// Clears the dictionary, then reads each schema item's OnChange behavior. A Sequence is
        /// scanned one level deep and any other activity is checked directly. Only
        /// SimpleFieldChangedActivity entries with a literal path that resolves to a field create
        /// an entry.
        /// </summary>
        private void UpdateFieldsFromService(IMetadataService metadataService)
        {
            void UpdateMetadataContainerFields(Activity activity)
            {
                var simpleFieldChangedActivity = activity as SimpleFieldChangedActivity;

                if (simpleFieldChangedActivity == null)
                {
                    return;
                }

                // Gives the default value when the argument is null or not a Literal expression,
                // and such paths find no field.
                var fieldId = GetInArgumentValue(simpleFieldChangedActivity.AffectedFieldMetaPath);
                Field field;
                if (!this.TryFindField(fieldId, out field))
                {
                    return;
                }

                // When several activities name the same field, the last one processed replaces the
                // earlier entries.
                FieldAdditionalInfoFor[fieldId] =
                    new FieldAdditionalInfo(field, simpleFieldChangedActivity);
            }

            FieldAdditionalInfoFor.Clear();

            foreach (var metaSchemaItem in metadataService.GetSchema(this.Namespace, null).SchemaItems)
            {
                var sequence = metaSchemaItem.BehaviorSettings.OnChange as Sequence;

                if (sequence != null)
                {
                    foreach (var activity in sequence.Activities)
                    {
                        UpdateMetadataContainerFields(activity);
                    }
                }
                else
                {
                    UpdateMetadataContainerFields(metaSchemaItem.BehaviorSettings.OnChange);
                }
            }
        }

        /// <summary>
        /// Reads only literal expressions. Any other expression kind, or a null argument, gives
        /// default(T).
        /// </summary>
        private static T GetInArgumentValue<T>(InArgument<T> inArgument)
        {
            var arg = inArgument?.Expression as Literal<T>;
            return arg == null ? default(T) : arg.Value;
        }

        public bool HasOriginalMetadata { get; set; }

        public bool ShowJustificationOnly { get; set; }


        /// <summary>
        /// Takes the text before the first comma, with brackets removed, from each selected reason,
        /// and appends the free text after ": ". For example, schema reason "[Legal, x]", no policy
        /// reason and text "needed" give "Legal: needed". When both reasons are set they are joined
        /// with no separator.
        /// </summary>
        public string JustificationReason
        {
            get
            {
                var reason = (!String.IsNullOrEmpty(SchemaObligationJustification) ? SchemaObligationJustification.Replace("[", "").Replace("]", "").Split(new char[] { ',' })[0] : string.Empty) + (!String.IsNullOrEmpty(PolicyAlertJustification) ? PolicyAlertJustification.Replace("[", "").Replace("]", "").Split(new char[] { ',' })[0] : string.Empty);
                return reason + (!String.IsNullOrEmpty(reason) && !string.IsNullOrEmpty(JustificationText) ? ": " : String.Empty) + (!String.IsNullOrEmpty(JustificationText) ? JustificationText : String.Empty);
            }
        }

        public bool IsSendAnyway { get; set; }

        public bool IsFromFlyout { get; set; }

        public bool IsClassificationDialogOpenAlready { get; set; }

        /// <summary>
        /// Policy reasons are used when the user chose to send anyway or when any field with extra
        /// info is part of a policy.
        /// </summary>
        private bool ShowReasonFromPolicy
        {
            get { return IsSendAnyway || FieldAdditionalInfoFor.Any(i=> i.Value.IsIncludedInPolicy); }
        }

        /// <summary>
        /// Needs original metadata, no entry that prevents a justification, and at least one entry
        /// that requires one from the schema.
        /// </summary>
        private bool RequiresJustificationFromSchema => HasOriginalMetadata && !FieldAdditionalInfoFor.Any(f => f.Value.PreventsJustification(this)) &&
                                                        FieldAdditionalInfoFor.Any(
                                                            f => f.Value.RequiresJustificationFromSchema(this)) ;

        private bool RequiresJustificationFromPolicy => FieldAdditionalInfoFor.Any(f=>f.Value.RequiresJustificationFromPolicy(this));

        public bool ShowPreambleTextBox => !ShowJustificationOnly && ShowPreamble;
        /// <summary>
        /// Any one of the four conditions is enough to show the justification area.
        /// </summary>
        public bool ShouldShowJustification => IsSendAnyway || RequiresJustificationFromSchema || RequiresJustificationFromPolicy || IsFromFlyout;
        
        /// <summary>
        /// Together with ShowSchemaReasons, at most one of the two is true, and both are false when
        /// the dropdown kind is not selected.
        /// </summary>
        public Boolean ShowPolicyReasons => ShowReasonFromPolicy && JustificationFieldsAvailable.Any(i => i == JustificationUiSelectionTypes.DropdownList);

        public Boolean ShowSchemaReasons => !ShowReasonFromPolicy && JustificationFieldsAvailable.Any(i => i == JustificationUiSelectionTypes.DropdownList);

        /// <summary>
        /// Looks up the chosen schema reason by its exact text in a dictionary rebuilt from
        /// configuration, and takes its "requires detail" flag.
        /// </summary>
        private Boolean SchemaReasonRequiresJustification => ShowSchemaReasons && SchemaObligationJustifications != null && SchemaObligationJustification != null && SchemaObligationJustifications.ContainsKey(SchemaObligationJustification) && SchemaObligationJustifications[SchemaObligationJustification];

        private Boolean PolicyReasonRequiresJustification => ShowPolicyReasons && PolicyAlertJustifications != null && PolicyAlertJustification != null && PolicyAlertJustifications.ContainsKey(PolicyAlertJustification) && PolicyAlertJustifications[PolicyAlertJustification];

        private Boolean ReasonRequiresJustification => SchemaReasonRequiresJustification || PolicyReasonRequiresJustification;
        /// <summary>
        /// False when no kind is configured, because All would otherwise be true for an empty set.
        /// </summary>
        private Boolean OnlyTextEntryIsSelected => JustificationFieldsAvailable.Any() && JustificationFieldsAvailable.All(i => i == JustificationUiSelectionTypes.TextEntry);
        private Boolean DropDownListAndTextEntryAreSelected => JustificationFieldsAvailable.Contains(JustificationUiSelectionTypes.TextEntry) && JustificationFieldsAvailable.Contains(JustificationUiSelectionTypes.DropdownList);
        
        /// <summary>
        /// For example, with dropdown and text entry both configured and a schema reason mapped to
        /// true, the text box shows. With text entry alone, it always shows.
        /// </summary>
        public bool ShouldShowJustificationText => OnlyTextEntryIsSelected || (DropDownListAndTextEntryAreSelected && ReasonRequiresJustification);

        /// <summary>
        /// Any change to a field's ValueAsText re-notifies ShouldShowJustification. The handlers
        /// are never removed and cover only the fields present when this runs.
        /// </summary>
        private void InitFieldChanged()
        {
            this.FieldsRecursive.ForEach(f =>
            {
                f.PropertyChanged += (sender, args) =>
                {
                    if (args.PropertyName == "ValueAsText")
                    {
                        this.RaisePropertyChanged("ShouldShowJustification");
                    }
                };
            });

        }

        /// <summary>
        /// Exports the given container and stores that export as the comparison base for this
        /// container.
        /// </summary>
        public void SetComparisonBase(MetadataContainer container)
        {
            log.Info("Capturing current metadata as baseline for Change/Upgrade/Downgrade comparisons.");
            Controller.SetComparisonBase(this, container.Export());
        }

        /// <summary>
        /// Passing null to the controller removes the stored base.
        /// </summary>
        public void ClearComparisonBase()
        {
            Controller.SetComparisonBase(this, null);
        }

        public ApplyFavoriteOperationResult TryApplyFavorite(IUiService uiService, String dialogTitle, string preamble,
            Favorite favorite)
        {
            return Controller.TryApplyFavorite(uiService, this, dialogTitle, preamble, favorite);
        }

        public bool TryCollectFromUser(IMetadataUiService metadataUiService, Action<SelectionDialogController> init)
        {
            return Controller.TryCollectFromUser(metadataUiService, this, init);
        }

        public void RecalculateDateOffsets()
        {
            Controller.RecalculateDateOffsets(this);
        }

        /// <summary>
        /// Matches only when at least one favorite path is found and every found path has an
        /// enabled, selected value whose parseable string equals the favorite text by
        /// case-sensitive comparison. Paths that are not found are skipped. For example, A="x"
        /// found and selected with B missing gives true; A found with only "z" selected gives
        /// false; an empty favorite gives false.
        /// </summary>
        internal bool IsSelected(Favorite favorite)
        {
            bool anyFound = false;
            bool allFound = true;
            foreach (FieldPathAndValue fieldPathAndValue in favorite.FieldValues)
            {
                Field field;
                if (TryFindField(fieldPathAndValue.Path, out field))
                {
                    var foundThisOneYet = false;
                    foreach (
                        FieldValue fieldValue in
                        field.FieldValues.Where(fv => fv.IsEnabled && fv.IsSelected))
                    {
                        String fieldValueStr = field.GetValueAsParseableString(fieldValue);
                        if (fieldPathAndValue.ValueAsText.Equals(fieldValueStr))
                        {
                            anyFound = true;
                            foundThisOneYet = true;
                            break;
                        }
                    }

                    if (!foundThisOneYet)
                    {
                        allFound = false;
                        break;
                    }
                }
            }

            return anyFound && allFound;
        }

        /// <summary>
        /// Lets code elsewhere in the assembly raise notifications for this container.
        /// </summary>
        internal void RaisePropertyChanged(string propertyName)
        {
            OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// Notifies every derived state property, then broadcasts one event carrying this
        /// container's RuntimeId.
        /// </summary>
        internal void RaiseAllPropertyChanges()
        {
            OnPropertyChanged("IsEditing");
            OnPropertyChanged("ShowPreamble");
            OnPropertyChanged("ShowJustificationOnly");
            OnPropertyChanged("ShowCancelButton");
            OnPropertyChanged("IsReadOnly");
            OnPropertyChanged("HasRequiredFieldError");
            OnPropertyChanged("HasConflictedFieldsError");
            OnPropertyChanged("ShowRequiredFieldMessage");
            OnPropertyChanged("ShowConflictedFieldsMessage");
            OnPropertyChanged("WasLoaded");
            OnPropertyChanged("MultiTargetContext");
            OnPropertyChanged("IsInMultiTargetMode");
            OnPropertyChanged("PolicyAlertJustification");
            OnPropertyChanged("SchemaObligationJustification");
            OnPropertyChanged("JustificationText");
            OnPropertyChanged("IsMissingJustification");
            OnPropertyChanged("IsValid");
            OnPropertyChanged("HasErrors");

            publicContainerEventsDispatcher.Broadcast(new ContainerEventArgs(this.RuntimeId));
        }

        /// <summary>
        /// Marks the container as updating, then puts each current field into internal-update mode.
        /// EndInternalUpdate must follow.
        /// </summary>
        internal void StartInternalUpdate()
        {
            IsUpdating = true;
            lock (updateLock)
            {
                isUpdating = true;
                foreach (Field field in FieldsRecursive)
                {
                    field.StartInternalUpdate();
                }
            }
        }

        /// <summary>
        /// Ends the fields' internal updates first, and only then clears IsUpdating.
        /// </summary>
        internal void EndInternalUpdate()
        {
            lock (updateLock)
            {
                foreach (Field field in FieldsRecursive)
                {
                    field.EndInternalUpdate();
                }
            }
            IsUpdating = false;
        }

        /// <summary>
        /// Clones the metadata before any change, so a failed update can reload the earlier state.
        /// An unprocessed context returns with nothing changed.
        /// </summary>
        internal void Update(IEvalContext evalContext)
        {
            IMetadataContainer currentMetadataContainer =
                CurrentMetadata.Clone() as IMetadataContainer;

            try
            {
                if (!evalContext.HasProcessed)
                {
                    return;
                }

                // Only logs each obligation and whether it is dismissed.
                foreach (PolicyObligation collectedObligation in evalContext.CollectedObligations)
                {
                    bool isDismissed = IsDismissed(collectedObligation);
                    log.DebugFormat("{0}Obligation {1}", isDismissed ? "Ignoring Dismissed " : String.Empty,
                        collectedObligation);
                }

                // Runs before the loop and again after it. The loop can remove dismissals, which
                // changes IsDismissed, so the second call recomputes the Prevent, Warn and Info
                // flags.
                UpdateObligations(evalContext.CollectedObligations);

                // Works on an array of the fields taken before any field is updated.
                foreach (var field in this.FieldsRecursive.ToArray())
                {
                    MetaPath path = field.Path;
                    IEvalProperty evalProperty = evalContext.GetProperty(path, false);
                    // A field with no evaluated property is left alone and does not even get
                    // field.Update.
                    if (evalProperty == null)
                    {
                        continue;
                    }

                    // A disabled field loses its individually dismissed alert warnings, so they
                    // appear again if the field is enabled later.
                    if (!evalProperty.IsEnabled)
                    {
                        dismissedWarnings.RemoveAll(obligation =>
                        {
                            var fieldAlertObligation = obligation as FieldAlertObligation;
                            return fieldAlertObligation != null &&
                                   path.EqualsString(fieldAlertObligation.TargetField);
                        });
                    }
                    else if (evalContext.IsTriggeredByUser && evalProperty.HasChanged)
                    {
                        if (!FieldController.AreSame(field.Definition.ItemType,
                            evalProperty.PreviousValues,
                            evalProperty.CurrentValues))
                        {
                            dismissedWarnings.RemoveAll(obligation =>
                            {
                                var fieldAlertObligation = obligation as FieldAlertObligation;
                                return fieldAlertObligation != null &&
                                       path.EqualsString(fieldAlertObligation.TargetField);
                            });
                        }
                    }

                    field.Update(evalContext, evalProperty);
                }

                UpdateObligations(evalContext.CollectedObligations);
                RaiseAllPropertyChanges();
            }
            catch (Exception exception)
            {
                // Logs the failure and clears IsUpdating before any recovery.
                log.ErrorFormat("Failed to update metadata container. Exception: {0}.", exception);

                IsUpdating = false;

                // The reload updates this container again; a failure there is not reloaded once
                // more but counts as a failed reload.
                if (isRestoringSnapshot)
                {
                    isPermanentlyInvalid = true;
                    return;
                }

                // Reloads the snapshot as a full, user-triggered load and commits it. That reload
                // can call Update again while the flag is set.
                isRestoringSnapshot = true;
                try
                {
                    using (MetadataOperation<LoadRequest, LoadResponse> op =
                        Controller.StartLoad(this, currentMetadataContainer, false, true))
                    {
                        op.Commit();
                    }
                }
                catch (Exception)
                {
                    // Whether the reload throws or its nested Update fails, the result is the same
                    // permanent invalid state. The flag is always reset afterwards.
                    isPermanentlyInvalid = true;
                }
                finally
                {
                    isRestoringSnapshot = false;
                }
            }
        }

        /// <summary>
        /// Replaces the stored obligations and derives the three severity flags from the
        /// undismissed ones. Because Prevent obligations are never dismissed, every Prevent
        /// obligation sets isPreventedByPolicy.
        /// </summary>
        private void UpdateObligations(IList<PolicyObligation> sourceObligations)
        {
            AllObligations = sourceObligations;
            isPreventedByPolicy = Obligations.Any((po) => po.Severity == ObligationSeverity.Prevent);
            HasWarnings = Obligations.Any((po) => po.Severity == ObligationSeverity.Warn);
            HasAllowedChanges = Obligations.Any((po) => po.Severity == ObligationSeverity.Info);

            if (isPreventedByPolicy || HasWarnings)
            {
                log.DebugFormat("Container HasErrors={0}, HasWarnings={1}", isPreventedByPolicy, HasWarnings);
            }

            if (HasAllowedChanges)
            {
                log.DebugFormat("Container HasAllowedChanges={0}", HasAllowedChanges);
            }
        }

        /// <summary>
        /// Prevent-severity obligations can never be dismissed, either one by one or by type. A type
        /// dismissal also covers subclasses, because it uses IsInstanceOfType.
        /// </summary>
        private bool IsDismissed(PolicyObligation obligation)
        {
            return obligation.Severity != ObligationSeverity.Prevent && 
                (dismissedWarnings.Contains(obligation) || dismissedWarningTypes.Any(dismissedType => dismissedType.IsInstanceOfType(obligation)));
        }

        /// <summary>
        /// One logger shared by all containers.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(MetadataContainer));

    }
}
