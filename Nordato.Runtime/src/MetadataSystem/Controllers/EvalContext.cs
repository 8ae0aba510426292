/*
 * Collects, for one container, the per-path properties and policy obligations produced while
 * behaviors run. GetProperty builds an EvalProperty from the container's field on first request,
 * seeds it with original values and disabled choices, and caches it by path; that cache is what
 * AffectedProperties reports. Obligations start as a copy of the container's existing ones, and
 * each FieldObligation added later pulls its target field into the cache. HasErrors and
 * HasWarnings stay null until HasProcessed is set true.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Nordato.Domain.Types.Extensions;
using Nordato.Domain.Types.MetadataSystem;
using Nordato.Domain.Types.MetadataSystem.Behaviors;
using Nordato.Domain.Types.MetadataSystem.Policy;
using Nordato.Domain.Types.MetadataSystem.Schemas;
using Nordato.Runtime.MetadataSystem.Data;
using Nordato.Runtime.MetadataSystem.Data.Nodes;

namespace Nordato.Runtime.MetadataSystem.Controllers
{
	internal class EvalContext : IEvalContext
	{
		private readonly MetadataContainer container;
		private readonly Dictionary<MetaPath, EvalProperty> requestedProperties = new Dictionary<MetaPath, EvalProperty>();
		private readonly ObservableCollection<PolicyObligation> outputObligations;
		private readonly IMetadataContainer originalValues;

		public EvalContext(SchemaView schemaView, MetadataContainer container, IMetadataContainer originalValues)
		{
			this.outputObligations = new ObservableCollection<PolicyObligation>(container.AllObligations);
			// Subscribed after the initial copy, so the seeded obligations do not pull their
			// fields into the affected set; only ones added afterwards do.
			this.outputObligations.CollectionChanged += HandleOnObligationsChanged;
			this.container = container;
			this.originalValues = originalValues;
			this.ApplyDefaults = container.AllowSettingDefaults;
		}

		public IList<PolicyObligation> CollectedObligations { get { return outputObligations; } }

		public bool ApplyDefaults
		{
			get;
			set;
		}

		public bool HasProcessed
		{
			get;
			set;
		}

		public bool? HasErrors
		{
			get
			{
				// Null means not yet evaluated; after that, any obligation with Prevent severity
				// counts as an error.
				return this.HasProcessed ? this.CollectedObligations.Any(n => n.Severity == ObligationSeverity.Prevent) : (bool?)null;
			}
		}

		public bool? HasWarnings
		{
			get
			{
				return this.HasProcessed ? this.CollectedObligations.Any(n => n.Severity == ObligationSeverity.Warn) : (bool?)null;
			}
		}

		public bool IsTriggeredByUser
		{
			get;
			set;
		}

		public System.Collections.Generic.IEnumerable<System.Tuple<MetaPath, IEvalProperty>> AffectedProperties
		{
			get
			{
				// A snapshot list: properties requested after this call do not appear in the
				// returned collection.
				return new ReadOnlyCollection<Tuple<MetaPath, IEvalProperty>>(this.requestedProperties.Select(pair => new Tuple<MetaPath, IEvalProperty>(pair.Key, pair.Value)).ToList());
			}
		}

		public bool RecalculateDateOffsets
		{
			get;
			set;
		}

		public bool IsLoadWithDefaults
		{
			get;
			set;
		}

		public IEvalProperty GetProperty(MetaPath path, bool editable)
		{
			EvalProperty result;
			// A path is cached only when its field is found; for an unknown path the method
			// returns null and stores nothing, so a later call tries the lookup again.
			if (!this.requestedProperties.TryGetValue(path, out result))
			{
				Field externalField;

				if (container.TryFindField(path, out externalField))
				{
					result = new EvalProperty(this, path, externalField);

					// if there is original values, add it to the new eval context as original values
					IMetadataProperty ps;
					if (originalValues != null && originalValues.TryFindProperty(path, out ps))
					{
						// Keeps only the raw Value of each original entry.
						var orig = ps?.Values?.ToEnumerable().Select(n => n.Value).ToList();
						result.SetOriginalValues(new ReadOnlyCollection<object>(orig));
					}

					if (externalField != null && externalField.HasAvailableValues)
					{
						foreach (var item in externalField.FieldValues)
						{
							// Choices the field marks as not enabled are recorded as disabled on
							// the property, so it starts with the field's availability.
							if (!item.IsEnabled)
							{
								result.DisableValue(item?.Definition);
							}
						}
					}

					requestedProperties[path] = result;
				}
			}

			return result;
		}

		public void AddObligation(PolicyObligation obligation)
		{
			this.outputObligations.Add(obligation);
		}

		public void RemoveObligations(Func<PolicyObligation, bool> predicate)
		{
			this.outputObligations.RemoveAll(predicate);
		}

		public void SetRuntimeData(string key, object value)
		{
			((IHaveRuntimeData)container).RuntimeData[key] = value;
		}

		public object GetRuntimeData(string key, object value)
		{
			return ((IHaveRuntimeData)container).RuntimeData[key];
		}

		public void Validate(MetaPath path, IList<PolicyObligation> obligations)
		{
			Field externalField;
			container.TryFindField(path, out externalField);
			externalField.Validate(this, path);
		}

		public bool IsConflicted(Guid fieldDefinitionId)
		{
			return container.MultiTargetContext != null && container.MultiTargetContext.ConflictingFieldIds.Contains(fieldDefinitionId);
		}

		private void HandleOnObligationsChanged(object sender, NotifyCollectionChangedEventArgs args)
		{
			if (args.Action == NotifyCollectionChangedAction.Add)
			{
				// Only FieldObligation additions matter; requesting the target path adds its
				// property to the affected set even if no behavior asked for it.
				foreach (var newobligation in args.NewItems.OfType<FieldObligation>())
				{
					this.GetProperty(new MetaPath(newobligation.TargetField), true);
				}
			}
		}
	}
}
