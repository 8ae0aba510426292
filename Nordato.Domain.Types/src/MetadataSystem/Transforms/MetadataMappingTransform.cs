/*
 * Rewrites metadata between an external namespace and the target schema view using an ordered list
 * of field and value mappings. TransformFrom walks every property path of the source depth-first.
 * For each value it picks the first mapping whose From side matches and writes the To side into
 * new metadata in the target schema namespace. TransformTo runs the other way, matching on the To
 * side and writing the From side into a given namespace. TransformAndCombine merges a list of
 * metadata into one result, transforming only items from other namespaces first. A target field
 * whose schema item allows more than one selection goes through AddValues, others through
 * SetValues, and each applied mapping is reported through a callback that defaults to debug
 * logging.
 */
namespace Nordato.Domain.Types.MetadataSystem.Transforms
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using log4net;
    using Nordato.Domain.Types.Extensions;
    using Nordato.Domain.Types.MetadataSystem.MetadataStringParsers;
    using Nordato.Domain.Types.MetadataSystem.Schemas;
    using Nordato.Domain.Types.MetadataSystem.Schemas.Extensions;
    using Nordato.Domain.Types.MetadataSystem.Serialization.Data;

    public class MetadataMappingTransform : IMetadataTransform
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(MetadataMappingTransform));
        /// <summary>
        /// Shared by all instances and used only to render the combined result for debug logging.
        /// </summary>
        private static UserStringMetadataStringParser formatter = new UserStringMetadataStringParser();
        private readonly SchemaView targetView;

        /// <summary>
        /// Kept sorted by Index, which makes Index the priority order for the first-match lookups.
        /// </summary>
        private readonly List<SchemaFieldValueMapping> mappings;

        public MetadataMappingTransform(List<SchemaFieldValueMapping> mappings, SchemaView targetView)
        {
            mappings.CheckNotNull("mappings");
            targetView.CheckNotNull("targetView");
            // The schema is required because every transform reads its NamespaceUri.
            targetView.Schema.CheckNotNull("targetView.Schema");

            // OrderBy is stable, so mappings with equal Index keep their given order; the sorted
            // copy is also unaffected by later changes to the caller's list.
            this.mappings = mappings.OrderBy(n => n.Index).ToList();
            this.targetView = targetView;
        }

        public SerializableMetadata TransformFrom(IMetadataContainer source, Action<TransformationEventArgs> transformEventCallback = null)
        {
            if (transformEventCallback == null)
            {
                transformEventCallback = DefaultEventHandler;
            }

            var result = new SerializableMetadata { Namespace = this.targetView.Schema.NamespaceUri };

            // Every property at every depth is visited with its dotted path, so parents and nested
            // children are each mapped on their own.
            foreach (var current in RecurseProperties(source, null))
            {
                SchemaFieldValueMapping appropriateMapping = null;

                var values = current.Item2.Values.ToEnumerable().ToList();
                if (values.Count == 0)
                {
                    // A property without values gets one empty placeholder whose Value is null.
                    // The placeholder matches only mappings whose FromValue is "*", so only those
                    // can map a bare property.
                    values.Add(new SerializableMetadataValue());
                }

                foreach (var value in values)
                {
                    appropriateMapping = FindAppropriateReadMapping(this.mappings, source.Namespace, current.Item1, value);

                    if (appropriateMapping != null)
                    {
                        // A "*" ToPath keeps the source path. A "*" ToValue passes the source
                        // value through unchanged. Otherwise the literal text is written with "\*"
                        // unescaped, so ToValue "\*" writes a literal "*".
                        var thePath = appropriateMapping.ToPath.Equals("*") ? (MetaPath)current.Item1 : new MetaPath(appropriateMapping.ToPath);
                        var theValue = appropriateMapping.ToValue.Equals("*") ? value.Value : appropriateMapping.ToValue.Replace("\\*", "*");

                        var multiSelect = false;
                        // A path missing from the target view counts as single-select.
                        var item = this.targetView.Find(thePath);
                        if (item != null)
                        {
                            multiSelect = item.SchemaItem.MaxSelections.GetValueOrDefault() > 1;
                        }

                        if (multiSelect)
                        {
                            result.AddValues(thePath, theValue);
                        }
                        else
                        {
                            result.SetValues(thePath, theValue);
                        }

                        // The event carries the mapping's ToPath as written, possibly "*", not the
                        // resolved path, and a null value appears as empty text.
                        transformEventCallback(new SetValueTransformationEventArgs(appropriateMapping.TextualRepresentationIn, this.targetView.Schema.NamespaceUri, appropriateMapping.ToPath, string.Empty + theValue));
                    }
                }
            }

            return result;
        }

        public SerializableMetadata TransformAndCombine(List<SerializableMetadata> list, Action<TransformationEventArgs> transformEventCallback = null)
        {
            if (transformEventCallback == null)
            {
                transformEventCallback = DefaultEventHandler;
            }

            var result = new SerializableMetadata { Namespace = this.targetView.Schema.NamespaceUri };

            foreach (var resultItem in list)
            {
                // When several items carry a TrackingId, the last non-empty one wins.
                if (resultItem.TrackingId != Guid.Empty)
                {
                    result.TrackingId = resultItem.TrackingId;
                }

                var transformedResultingMetadata = resultItem;

                // Items with a null namespace, or the target namespace in any case, are merged as
                // they are, without mapping.
                if (resultItem.Namespace != null && !resultItem.Namespace.Equals(this.targetView.Schema.NamespaceUri, StringComparison.InvariantCultureIgnoreCase))
                {
                    Log.DebugFormat("Transforming data from namespace {0}", resultItem.Namespace);
                    transformedResultingMetadata = TransformFrom(resultItem, transformEventCallback);
                }
                else
                {
                    Log.DebugFormat("Transform not needed for data from namespace {0}", resultItem.Namespace);
                }

                // Because RecurseProperties yields parents as well as children, each level's own
                // values are merged separately.
                foreach (var current in RecurseProperties(transformedResultingMetadata, null))
                {
                    var multiSelect = false;
                    var item = this.targetView.Find(current.Item1);
                    if (item != null)
                    {
                        multiSelect = item.SchemaItem.MaxSelections.GetValueOrDefault() > 1;
                    }

                    if (!multiSelect)
                    {
                        result.SetValues(current.Item1, current.Item2.Values.ToEnumerable().Select(n => n.Value).ToArray());
                    }
                    else
                    {
                        result.AddValues(current.Item1, current.Item2.Values.ToEnumerable().Select(n => n.Value).ToArray());
                    }
                }

                // Logged after each item, so the message shows the result accumulated so far.
                Log.Debug("Combined metadata: " + formatter.Serialize(result));
            }

            return result;
        }

        public SerializableMetadata TransformTo(IMetadataContainer source, string targetNamespace, Action<TransformationEventArgs> transformEventCallback = null)
        {
            if (transformEventCallback == null)
            {
                transformEventCallback = DefaultEventHandler;
            }

            var result = new SerializableMetadata { Namespace = targetNamespace };

            foreach (var current in RecurseProperties(source, null))
            {
                SchemaFieldValueMapping appropriateMapping = null;

                var values = current.Item2.Values.ToEnumerable().ToList();
                if (values.Count == 0)
                {
                    values.Add(new SerializableMetadataValue());
                }

                foreach (var value in values)
                {
                    // Write mappings are matched on their To side against the source and on
                    // FromNamespace against the requested namespace.
                    appropriateMapping = FindAppropriateWriteMapping(this.mappings, current.Item1, value, targetNamespace);

                    if (appropriateMapping != null)
                    {
                        var thePath = appropriateMapping.FromPath.Equals("*") ? (MetaPath)current.Item1 : new MetaPath(appropriateMapping.FromPath);
                        var theValue = appropriateMapping.FromValue.Equals("*") ? value.Value : appropriateMapping.FromValue.Replace("\\*", "*");

                        var multiSelect = false;
                        // The source here is in the target schema, so the multi-select check uses
                        // the source path rather than the written path.
                        var item = this.targetView.Find(current.Item1);
                        if (item != null)
                        {
                            multiSelect = item.SchemaItem.MaxSelections.GetValueOrDefault() > 1;
                        }

                        if (multiSelect)
                        {
                            result.AddValues(thePath, theValue);
                        }
                        else
                        {
                            result.SetValues(thePath, theValue);
                        }

                        transformEventCallback(new SetValueTransformationEventArgs(appropriateMapping.TextualRepresentationOut, targetNamespace, appropriateMapping.FromPath, string.Empty + theValue));
                    }
                }
            }

            return result;
        }

        private static void DefaultEventHandler(TransformationEventArgs transformationEventArgs)
        {
            Log.Debug(transformationEventArgs);
        }

        /// <summary>
        /// Namespace matches when FromNamespace is "*" or equals the external namespace exactly,
        /// case-sensitive, after "\*" is unescaped. Path matches on "*" or a case-insensitive full
        /// dotted path. Value matches on "*" or Matches against the FromValue text, so a string
        /// value "Yes" matches "yes", but int 5 does not match "5", since non-string values compare
        /// with Equals.
        /// </summary>
        internal static SchemaFieldValueMapping FindAppropriateReadMapping(IEnumerable<SchemaFieldValueMapping> sortedMappings, string externalNamespace, string sourcePath, IMetadataValue value)
        {
            SchemaFieldValueMapping result = null;

            foreach (var mapping in sortedMappings)
            {
                if (string.Equals("*", mapping.FromNamespace)
                    || string.Equals(externalNamespace, mapping.FromNamespace.Replace("\\*", "*")))
                {
                    if (string.Equals("*", mapping.FromPath)
                        || string.Equals(sourcePath, mapping.FromPath, StringComparison.InvariantCultureIgnoreCase))
                    {
                        if (string.Equals("*", mapping.FromValue)
                            || value.Matches(mapping.FromValue.Replace("\\*", "*")))
                        {
                            result = mapping;
                            // The loop stops at the first hit, so a lower Index beats any later
                            // and more specific mapping.
                            break;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Mirrors the read lookup using ToPath and ToValue, comparing the MetaPath's FullPath; the
        /// namespace is still checked against FromNamespace.
        /// </summary>
        internal static SchemaFieldValueMapping FindAppropriateWriteMapping(IEnumerable<SchemaFieldValueMapping> sortedMappings, MetaPath sourcePath, IMetadataValue value, string externalNamespace)
        {
            SchemaFieldValueMapping result = null;

            foreach (var mapping in sortedMappings)
            {
                if (string.Equals("*", mapping.FromNamespace)
                    || string.Equals(externalNamespace, mapping.FromNamespace.Replace("\\*", "*")))
                {
                    if (string.Equals("*", mapping.ToPath)
                        || string.Equals(sourcePath.FullPath, mapping.ToPath, StringComparison.InvariantCultureIgnoreCase))
                    {
                        if (string.Equals("*", mapping.ToValue)
                            || value.Matches(mapping.ToValue.Replace("\\*", "*")))
                        {
                            result = mapping;
                            break;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Pre-order and lazy: a property is yielded before its children, so "a" comes before
        /// "a.b", and each property is itself searched for nested properties.
        /// </summary>
        internal static IEnumerable<Tuple<string, IMetadataProperty>> RecurseProperties(IHaveProperties container, string parentPath)
        {
            foreach (var currentProp in container.Properties.ToEnumerable())
            {
                var propertyName = currentProp.Name;
                var currentPath = parentPath != null ? parentPath + "." + propertyName : propertyName;

                yield return new Tuple<string, IMetadataProperty>(currentPath, currentProp);

                foreach (var item in RecurseProperties(currentProp, currentPath))
                {
                    yield return item;
                }
            }
        }
    }
}
