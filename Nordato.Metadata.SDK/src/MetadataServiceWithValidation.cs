/*
 * Puts schema validation in front of the base metadata write. WriteMetadata checks the request and
 * builds a filtered copy of the metadata that holds only the properties the schema knows and whose
 * values it accepts. It then maps those values onto the schema's direct selection tree to find
 * dependent child fields, and requires those children to be present and allowed before handing the
 * request to the write manager. Failures come back as statuses and messages in the response rather
 * than as exceptions. The copy is made by a BinaryFormatter round trip whose binder resolves types
 * even when the serialized assembly version differs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Nordato.Domain.Types.Licensing;
using Nordato.Domain.Types.MetadataSystem;
using Nordato.Domain.Types.MetadataSystem.Schemas;
using Nordato.Domain.Types.MetadataSystem.Serialization.Data;
using Nordato.Metadata.SDK.Types;

using Nordato.Plugin.Interface;
using Nordato.Runtime.MetadataSystem;
using Nordato.Runtime.MetadataSystem.Data;
using ApiTmsConfiguration = Nordato.Domain.Types.Api.ProductFeatures.TmsConfiguration;
using ApiTmiConfiguration=Nordato.Domain.Types.Api.ProductFeatures.TmiConfiguration;

namespace Nordato.Metadata.SDK
{
    public class MetadataServiceWithValidation : MetadataService
    {
        #region Constructors

        public MetadataServiceWithValidation(ApiTmsConfiguration tmsConfiguration, ApiTmiConfiguration tmiConfiguration, LicenseSummary licenseSummary)
            : base(tmsConfiguration, tmiConfiguration, licenseSummary)
        {
        }

        public MetadataServiceWithValidation(IPluginCache pluginCache, TmsConfigurationCollection tmsConfigurationCollection) : base(pluginCache, tmsConfigurationCollection)
        {
        }

        #endregion

        #region Public Methods

        public override WriteMetadataResponse WriteMetadata(WriteMetadataRequest request)
        {
            var stopWatch = new System.Diagnostics.Stopwatch();
            stopWatch.Start();

            var response = new WriteMetadataResponse();

            try
            {

                // Each ArgumentNullException here is an ArgumentException, so it lands in the
                // first catch below and becomes a RequestError response; an empty target list is
                // rejected the same way.
                if (request == null)
                    throw new ArgumentNullException("request", "No request was passed in");
                if (request.TargetCollection == null || !request.TargetCollection.Any())
                    throw new ArgumentNullException("request", "The metadata request has no targets");
                if (request.Metadata == null)
                    throw new ArgumentNullException("request", "The metadata request has no metadata");
                if (request.Options == null)
                    throw new ArgumentNullException("request", "The metadata request has no options set");

                if (TmsConfigurationCollection == null)
                {
                    response.Status = new ResponseStatus { Status = ResponseStatus.StatusCode.ConfigurationError };
                    response.Status.Messages.Add(new MetadataMessage
                    {
                        Level = MetadataMessage.MessageLevel.Critical,
                        Message = "Unable to write metadata. No TMS configuration found."
                    });
                }
                else
                {
                    // STEP 1: Validate metadata.
                    var metadata = request.Metadata;
                    // Order matters: the tree lookup and the conditionality test both read the
                    // validated copy, so values the schema rejected can neither open nor satisfy a
                    // conditional branch.
                    var validatedMetadata = ValidateMetadata(metadata, Schema);
                    // Only the first schema view is used to build the tree.
                    var directSelectionTree = new MetadataContainer(Schema.SchemaViews.FirstOrDefault(), null, true).GetDirectSelectionTree();

                    var children = new Dictionary<DirectSelectionNode, IList<DirectSelectionNode>>();
                    GetCurrentNodeAndChildren(validatedMetadata, directSelectionTree, children);

                    // Step 2a: Write metadata if validated and we pass the conditionality test.
                    bool passesConditionalityTest = EvaluateConditionality(children, validatedMetadata);

                    // An empty validated copy means no request property survived filtering. The
                    // write manager receives the original request metadata, not the filtered copy;
                    // validation only decides whether the write happens.
                    if (validatedMetadata.Properties.Any() && passesConditionalityTest)
                    {
                        response.Results = writeManager.WriteMetadata(request, metadata, TmsConfigurationCollection, PluginCache, Schema);
                        response.Status = new ResponseStatus { Status = ResponseStatus.StatusCode.Success };
                    }
                    else
                    {
                        var result = new WriteMetadataResultItem();
                        response.Status = new ResponseStatus { Status = ResponseStatus.StatusCode.SchemaValidationError };

                        // Both checks can fail together, and then both messages are added to the
                        // status and to the single result item.
                        if (!validatedMetadata.Properties.Any())
                        {
                            result.Status = WriteMetadataResultItem.StatusCode.SchemaValidationError;
                            response.Status.Messages.Add(new MetadataMessage { Level = MetadataMessage.MessageLevel.Critical, Message = "Invalid metadata." });
                            result.Messages.Add(new MetadataMessage { Level = MetadataMessage.MessageLevel.Critical, Message = "Invalid metadata." });
                        }

                        if (!passesConditionalityTest)
                        {
                            result.Status = WriteMetadataResultItem.StatusCode.SchemaValidationError;
                            response.Status.Messages.Add(new MetadataMessage { Level = MetadataMessage.MessageLevel.Critical, Message = "Missing conditional value." });
                            result.Messages.Add(new MetadataMessage { Level = MetadataMessage.MessageLevel.Critical, Message = "Missing conditional value." });
                        }

                        result.ErrorMessage = "Error writing metadata.";
                        response.Results.Add(result);
                    }
                }
            }
            catch (ArgumentException ae)
            {
                // Catches the request checks above and also the ArgumentException that DeepClone
                // throws for a type not marked serializable.
                response.Status = new ResponseStatus();
                response.Status.Status = ResponseStatus.StatusCode.RequestError;
                response.Status.Messages.Add(new MetadataMessage { Level = MetadataMessage.MessageLevel.Critical, Message = "Metadata request failure caught with " + ae.GetType().FullName, Exception = ae });
            }
            catch (Exception e)
            {
                response.Status = new ResponseStatus();
                response.Status.Status = ResponseStatus.StatusCode.RequestError;
                response.Status.Messages.Add(new MetadataMessage { Level = MetadataMessage.MessageLevel.Critical, Message = string.Format("Unexpected {0} exception caught at {1}", e.GetType().FullName, e.TargetSite), Exception = e });
            }

            // Every branch above sets response.Status, so the elapsed time can always be recorded;
            // it covers validation as well as the write.
            stopWatch.Stop();

            response.Status.ElapsedMs = stopWatch.ElapsedMilliseconds;
            return response;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Collects, for each property, the tree nodes its value selects that have sub-nodes; two
        /// properties hitting the same node share one entry.
        /// </summary>
        private void GetCurrentNodeAndChildren(SerializableMetadata validMetadata,
           DirectSelectionTree dst, Dictionary<DirectSelectionNode, IList<DirectSelectionNode>> children)
        {
            foreach (SerializableMetadataProperty property in validMetadata.Properties)
            {
                foreach (DirectSelectionNode node in dst.Nodes)
                {
                    // GetStartingNode compares only the property's value, not its name, with the
                    // direct sub-nodes of each top-level node, and returns null for no match or
                    // for a leaf match.
                    DirectSelectionNode startingNode = GetStartingNode(node, property);
                    if (startingNode != null)
                        children[startingNode] = startingNode.Nodes;
                }
            }
        }

        private SerializableMetadata ValidateMetadata(SerializableMetadata metadata, Schema schema)
        {
            // A missing schema or schema item list yields null instead of a copy.
            List<SchemaItem> schemaFields = schema?.SchemaItems;

            if (schemaFields == null)
                return null;

            // The deep clone keeps every non-property field of the request metadata, while the
            // cleared list is refilled only with property objects from the original that pass
            // validation.
            SerializableMetadata metadataCopy = DeepClone(metadata);
            metadataCopy.Properties.Clear();
            SerializableMetadataProperty[] serializableMetadataProperties = this.GetSerializableMetadataProperties(metadata, schemaFields);
            // When nothing matches the schema, the copy is returned with an empty property list,
            // which WriteMetadata reports as invalid metadata.
            if (!serializableMetadataProperties.Any())
                return metadataCopy;
            // Properties are re-added in schema field order, not request order.
            foreach (SchemaItem field in schemaFields)
                this.AddValidProperties(metadataCopy, serializableMetadataProperties, field.SchemaValueSet?.SchemaValues, field);

            return metadataCopy;
        }

        static T DeepClone<T>(T obj)
        {
            using (var ms = new MemoryStream())
            {
                // Checks the static type T for the serializable flag before serializing; the
                // binder lets deserialization succeed when assembly versions in the stream differ
                // from the loaded ones.
                if (typeof(T).IsSerializable)
                {
                    var formatter = new BinaryFormatter { Binder = new AllowAllAssemblyVersionsDeserializationBinder() };
                    formatter.Serialize(ms, obj);
                    // Rewinds the stream so Deserialize reads from the start of what was just
                    // written.
                    ms.Position = 0;

                    return (T)formatter.Deserialize(ms);
                }
                throw new ArgumentException("Type {0} is not serializable", typeof(T).Name);
            }
        }

        private SerializableMetadataProperty[] GetSerializableMetadataProperties(SerializableMetadata metadata, List<SchemaItem> schemaFields)
        {
            // Keeps properties with a non-null value whose name equals some schema item name,
            // ignoring case. Example: schema items Client and Matter with request properties
            // client=X, Other=Y and Matter=null leave only client=X.
            IEnumerable<SerializableMetadataProperty> source = metadata.Properties.Where(p => !p.IsValueNull() &&
                schemaFields.Any(p2 => string.Equals(p2.Name, p.Name, StringComparison.InvariantCultureIgnoreCase)));
            return source as SerializableMetadataProperty[] ?? source.ToArray();
        }

        private void AddValidProperties(SerializableMetadata metadataCopy, SerializableMetadataProperty[] serializableMetadataProperties, List<SchemaValue> validValues, SchemaItem schemaValue)
        {
            // A schema item with no value list accepts any value, and one with values goes through
            // the list check.
            SerializableMetadataProperty[] array = serializableMetadataProperties.Where(i => i.Name.Equals(schemaValue.Name, StringComparison.InvariantCultureIgnoreCase)).ToArray();
            foreach (SerializableMetadataProperty property in array)
            {
                if (validValues != null && validValues.Any())
                    this.AddPropertiesForFieldWithListOfValues(metadataCopy, property, validValues, schemaValue);
                else
                    this.AddPropertiesForFieldWithoutListOfValues(metadataCopy, property, schemaValue);
            }
        }
        private void AddPropertiesForFieldWithListOfValues(SerializableMetadata metadataCopy, SerializableMetadataProperty property, List<SchemaValue> validValues, SchemaItem schemaItemField)
        {
            var tagValue = property.Value;
            bool? allowUnknownValues = schemaItemField.AllowUnknownValues;
            // An unset AllowUnknownValues counts as true, so the property is kept without its
            // value being compared.
            if (allowUnknownValues.HasValue ? allowUnknownValues.GetValueOrDefault() : true)
            {
                metadataCopy.Properties.Add(property);
            }
            else
            {
                // Otherwise the value is kept only if it equals a listed value after trimming,
                // compared case-insensitively; for example, " Open " matches a schema value
                // "open".
                foreach (SchemaValue validValue in validValues)
                {
                    string trimmedTagValue = tagValue.ToString().Trim();
                    string trimmedValidValue = validValue.Value.ToString().Trim();
                    if (string.Equals(trimmedTagValue, trimmedValidValue, StringComparison.InvariantCultureIgnoreCase))
                        metadataCopy.Properties.Add(property);
                }
            }
        }
        private void AddPropertiesForFieldWithoutListOfValues(SerializableMetadata metadataCopy, SerializableMetadataProperty property, SchemaItem schemaItemField)
        {
            metadataCopy.Properties.Add(property);
        }

        private static bool EvaluateConditionality(Dictionary<DirectSelectionNode, IList<DirectSelectionNode>> children,
            SerializableMetadata validMetadata)
        {
            // Flattens the sub-nodes of every selected node into one list of child fields; when
            // none were selected there is nothing conditional to check.
            DirectSelectionNode[] array = children.Values.SelectMany(i => i).ToArray();

            if (!array.Any())
            {
                return true;
            }

            foreach (DirectSelectionNode childNode in array)
            {
                // Matches by trimmed property name, case-insensitively; only the first property
                // with that name is checked.
                SerializableMetadataProperty property = validMetadata.Properties.FirstOrDefault(p =>
                    p.Name.Trim().Equals(childNode.Name, StringComparison.InvariantCultureIgnoreCase));
                if (property == null)
                {
                    // A missing child fails only when the node is marked required; optional
                    // children may be absent.
                    if (childNode.IsRequired)
                        return false;
                }
                else
                {
                    // When the child lists allowed values, every value the property carries must
                    // be one of them after trimming. Example: a child Region with sub-nodes EU and
                    // US fails for values [" eu ", "APAC"] because APAC is not listed.
                    string[] childNodeValues = childNode.Nodes.Select(n => n.Value).ToArray();
                    if (childNodeValues.Any() && !property.Values.Select(v => v.Value.ToString().Trim()).ToArray().All(candidateValue => childNodeValues.Any(allowedValue => candidateValue.Equals(allowedValue, StringComparison.InvariantCultureIgnoreCase))))
                        return false;
                }
            }
            return true;
        }

        private DirectSelectionNode GetStartingNode(DirectSelectionNode node, SerializableMetadataProperty property)
        {
            for (int index = 0; index < node.Nodes.Count; ++index)
            {
                // The property value is trimmed and lower-cased, while the node value is only
                // lower-cased. The first matching sub-node decides, so a leaf match returns null
                // even if a later sibling with the same value has sub-nodes.
                if (property.Value.ToString().Trim().ToLowerInvariant() == node.Nodes[index].Value.ToLowerInvariant())
                {
                    if (!node.Nodes[index].HasSubNodes)
                        return null;

                    return node.Nodes[index];
                }
            }
            return null;
        }
        #endregion
    }

    /// <summary>
    /// Resolves serialized type names to loaded types by trying progressively looser matches, and
    /// stores each answer in a static cache.
    /// </summary>
    sealed class AllowAllAssemblyVersionsDeserializationBinder : SerializationBinder
    {
        /// <summary>
        /// Shared across all binders and guarded by a lock; null results are cached too, so a lookup
        /// that failed once keeps failing for the process lifetime.
        /// </summary>
        static Dictionary<string, Type> typeBindings = new Dictionary<string, Type>();
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type typeToDeserialize;
            // The cache key joins the type and assembly names exactly as given, so the same type
            // from two assembly versions gets two entries.
            string typeWithAssemblyName = $"{typeName}, {assemblyName}";
            // Saving this typeBindings Dictionary just so that we don't have to lookup the type info from the assembly metadata every time
            // performance optimization
            lock (typeBindings)
            {
                if (typeBindings.TryGetValue(typeWithAssemblyName, out typeToDeserialize))
                {
                    return typeToDeserialize;
                }
            }
            // The lock is released while resolving, so two threads may resolve the same name at
            // once; the later write overwrites the earlier with its own result.
            try
            {
                // First try: the exact type and full assembly name; any exception from
                // Type.GetType counts as not found.
                typeToDeserialize = Type.GetType(typeWithAssemblyName);
            }
            catch
            {
                typeToDeserialize = null;
            }

            if (typeToDeserialize == null)
            {
                // Keeps the assembly's simple name by dropping everything from the first comma on,
                // such as version, culture and public key token, so a differently versioned loaded
                // assembly can satisfy the lookup.
                string currentAssemblyName = assemblyName.Remove(assemblyName.IndexOf(','));

                string typeInCurrentAssemblyName = $"{typeName}, {currentAssemblyName}";
                try
                {
                    typeToDeserialize = Type.GetType(typeInCurrentAssemblyName);
                }
                catch
                {
                    typeToDeserialize = null;
                }
            }

            if (typeToDeserialize == null)
            {
                try
                {
                    // Third try: search the exported types of every loaded assembly for the full
                    // type name, whatever the assembly.
                    typeToDeserialize = AppDomain.CurrentDomain.GetAssemblies()
                        .SelectMany(a => a.ExportedTypes)
                        .Where(a => a.FullName == typeName)
                        .FirstOrDefault();
                }
                catch
                {
                    typeToDeserialize = null;
                }
            }

            if (typeToDeserialize == null)
            {
                // Last try: match only the short name after the final dot, taking the first
                // exported type in the order GetAssemblies returns them, whatever its namespace.
                string nameWithoutNameSpace = typeName.Split('.').Last();
                try
                {
                    typeToDeserialize = AppDomain.CurrentDomain.GetAssemblies()
                        .SelectMany(a => a.ExportedTypes)
                        .Where(a => a.Name == nameWithoutNameSpace)
                        .FirstOrDefault();
                }
                catch
                {
                    typeToDeserialize = null;
                }
            }
            lock (typeBindings)
            {
                typeBindings[typeWithAssemblyName] = typeToDeserialize;
            }
            return typeToDeserialize;
        }
    }
}
