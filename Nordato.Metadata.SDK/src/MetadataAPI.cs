using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

using MetadataDomainTypes =  Nordato.Domain.Types.MetadataSystem;
using MetadataDomainSerializationData = Nordato.Domain.Types.MetadataSystem.Serialization.Data;
using PluginInterface = Nordato.Plugin.Interface;
using MetadataSDK = Nordato.Metadata.SDK.Types;

namespace Nordato.Metadata.SDK
{
    public class MetadataAPI : IMetadataAPI
    {
        private readonly MetadataServiceWithValidation metadataService;
        public List<MetadataSDK.ResponseChangeClassification> ResponseChange { get; set; }
        /// <summary>
        /// TypeNameHandling.All writes "$type" entries into the JSON, so readers can restore the
        /// concrete result and target types.
        /// </summary>
        private readonly JsonSerializerSettings jsonSettings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.All
        };
        /// <summary>
        /// Creates the API from a configuration package and the name of a configuration within that package.
        /// </summary>
        /// <param name="packageName">The name of the package, with or without the .package extension</param>
        /// <param name="configName">The name of the config file within the package, without the .config extension</param>
        public MetadataAPI(string packageName, string configName)
        {
            if (string.IsNullOrEmpty(packageName))
            {
                throw new ArgumentException("The package name is invalid.", nameof(packageName));
            }
            if (string.IsNullOrEmpty(configName))
            {
                throw new ArgumentException("The configuration name is invalid.", nameof(configName));
            }
            // Initialize reports problems as messages. Any message at Warning level or above makes
            // the constructor throw, so a created instance has a configuration that loaded without
            // warnings.
            metadataService = new MetadataServiceWithValidation(new PluginCache(), GetTmsConfigurationCollection(packageName, configName));
            var messages = metadataService.Initialize();
            ThrowExceptionForWarnOrErrorMessages(messages);
        }

        /// <summary>
        /// Read the metadata properties from a file using the file name.
        /// </summary>
        /// <param name="fileName">File path-name</param>
        /// <returns>Metadata results</returns>
        public IList<MetadataSDK.ReadMetadataResultItem> ReadAllMetadataProperties(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentException("The file name is invalid.", nameof(fileName));
            }
            // Argument errors above are thrown to the caller. Failures from here on are returned
            // as a single FileError result instead.
            try
            {
                // The Uri must be absolute, so a relative path throws here and ends up as a
                // FileError result.
                MetadataSDK.ReadMetadataRequest request = CreateReadMetadataRequest(CreateMetadataTargetCollection(fileName));
                return metadataService.ReadMetadata(request).Results;
            }
            catch (Exception ex)
            {
                return CreateReadMetadataErrorResult(ex);
            }
        }

        /// <summary>
        /// Read the metadata properties from a file using the file name.
        /// </summary>
        /// <param name="fileName">File path-name</param>
        /// <returns>Metadata results</returns>
        public string ReadMetadataProperties(string fileName)
        {
            var allResults = ReadAllMetadataProperties(fileName);
            return JsonConvert.SerializeObject(allResults, jsonSettings);
        }

        /// <summary>
        /// Read the metadata properties from a file using the file handle.
        /// </summary>
        /// <param name="fileHandle">File handle (e.g. from a call to open a file)</param>
        /// <returns>Metadata results</returns>
        public IList<MetadataSDK.ReadMetadataResultItem> ReadAllMetadataProperties(IntPtr fileHandle)
        {
            // Both zero and -1 (INVALID_HANDLE_VALUE) are rejected before any plugin sees the
            // handle.
            if (fileHandle == IntPtr.Zero || fileHandle.ToInt64() == -1) // INVALID_HANDLE_VALUE
            {
                throw new ArgumentException("The file handle is invalid.", nameof(fileHandle));
            }
            try
            {
                MetadataSDK.ReadMetadataRequest request = CreateReadMetadataRequest(CreateMetadataTargetCollection(fileHandle));
                return metadataService.ReadMetadata(request).Results;
            }
            catch (Exception ex)
            {
                return CreateReadMetadataErrorResult(ex);
            }
        }

        /// <summary>
        /// Read the metadata properties from a file using the file handle.
        /// </summary>
        /// <param name="fileHandle">File handle (e.g. from a call to open a file)</param>
        /// <returns>Metadata results</returns>
        public string ReadMetadataProperties(IntPtr fileHandle)
        {
            var allResults = ReadAllMetadataProperties(fileHandle);
            return JsonConvert.SerializeObject(allResults, jsonSettings);
        }

        /// <summary>
        /// Write the metadata properties found in the values dictionary string to the
        /// file, of the form '[[name,value][name,value]...]'.
        /// </summary>
        /// <param name="fileName">The target file</param>
        /// <param name="valuesDictionaryString">The metadata string - names and texts</param>
        /// <returns>Metadata results</returns>
        public IList<MetadataSDK.WriteMetadataResultItem> WriteAllMetadataProperties(string fileName, string valuesDictionaryString)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentException("The file name is invalid.", nameof(fileName));
            }
            if (string.IsNullOrEmpty(valuesDictionaryString))
            {
                throw new ArgumentException("The values dictionary is invalid.", nameof(valuesDictionaryString));
            }

            // The current metadata is read before writing so the requested change can be checked
            // against it. ReadAllMetadataProperties turns failures into a one-item error list, so
            // index 0 exists whenever it returns.
            var _results = ReadAllMetadataProperties(fileName);
            try
            {
                var targetCollection = CreateMetadataTargetCollection(fileName);
                // This performs a second read of the file to take the namespace of its combined
                // metadata.
                var _nameSpace = GetNamespace(fileName);
                ResponseChange = null;
                var Request = CreateWriteMetadataRequest(targetCollection, _nameSpace, valuesDictionaryString);
                // The result is kept on the public ResponseChange property so callers can inspect
                // it after the call. The request serializer also reads it.
                ResponseChange = metadataService.ValidateChangeUpgradeDowngrade(_results[0], Request);

                if (ResponseChange != null && ResponseChange.Count > 0)
                {
                    // Any single denied field triggers the rebuild below. Allowed or upgraded
                    // fields go through the first request unchanged.
                    if (ResponseChange.Exists(res => res.ChangeLevel == Nordato.Domain.Types.MetadataSystem.Behaviors.SimpleFieldChangedActivity.AllowLevel.NotAllow))
                    {
                        // The request is rebuilt only after ResponseChange has been assigned,
                        // because SerializeMetadataFromString reads that property to drop denied
                        // fields. Those fields are left out of the write, so they keep their
                        // original classification on the file.
                        Request = CreateWriteMetadataRequest(targetCollection, _nameSpace, valuesDictionaryString);
                        // If every requested field was denied, nothing is left to write. A single
                        // SchemaValidationError result is returned and the file is not touched.
                        if (Request.Metadata.Properties.Count == 0)
                        {
                            return new MetadataSDK.WriteMetadataResponse
                            {
                                Results =
                                {
                                    new MetadataSDK.WriteMetadataResultItem
                                    {
                                        Target = new MetadataSDK.MetadataUriTarget(new Uri(fileName, UriKind.Absolute) ),
                                        Status = MetadataSDK.WriteMetadataResultItem.StatusCode.SchemaValidationError,
                                        Messages =
                                        {
                                            new PluginInterface.MetadataMessage
                                            {
                                                Level = (PluginInterface.MetadataMessage.MessageLevel.Error),
                                                Message =
                                                    $"Schema Validation Error: Classification change not permitted"
                                            }
                                        },
                                    }
                                },
                                Status = new MetadataSDK.ResponseStatus
                                {
                                    Status = MetadataSDK.ResponseStatus.StatusCode.RequestError
                                }
                            }.Results;
                        }
                    }
                }

                return metadataService.WriteMetadata(Request).Results;
            }
            catch (Exception ex)
            {
                return CreateWriteMetadataErrorResult(ex);
            }
        }

        /// <summary>
        /// Write the metadata properties found in the values dictionary string to the
        /// file, of the form '[[name,value][name,value]...]'.
        /// </summary>
        /// <param name="fileName">The target file</param>
        /// <param name="valuesDictionaryString">The metadata string - names and texts</param>
        /// <returns>Metadata results</returns>
        public string WriteMetadataProperties(string fileName, string valuesDictionaryString)
        {
            var allResults = WriteAllMetadataProperties(fileName, valuesDictionaryString);
            return JsonConvert.SerializeObject(allResults, jsonSettings);
        }

        /// <summary>
        /// This function is performs the same as WriteAllMetadataProperties, except that it will preserve
        /// the files last modified date.
        /// </summary>
        /// <param name="fileName">The target file</param>
        /// <param name="valuesDictionaryString">The metadata string - names and texts</param>
        /// <returns>Metadata results</returns>
        public IList<MetadataSDK.WriteMetadataResultItem> WriteAllMetadataPropertiesAndResetLastModifiedDate(string fileName, string valuesDictionaryString)
        {
            List<MetadataSDK.WriteMetadataResultItem> results = new List<MetadataSDK.WriteMetadataResultItem>();
            try
            {
                // The timestamp is captured before the write so it can be put back afterwards.
                // WriteAllMetadataProperties returns most failures as results rather than
                // throwing, so the date is reset even when the write reports an error.
                var lastModifiedTime = File.GetLastWriteTime(fileName);
                results.AddRange(WriteAllMetadataProperties(fileName, valuesDictionaryString));
                File.SetLastWriteTime(fileName, lastModifiedTime);
            }
            catch (Exception ex)
            {
                // Argument exceptions thrown by WriteAllMetadataProperties, and file timestamp
                // failures, end up here as a FileError result instead of reaching the caller.
                results.AddRange(CreateWriteMetadataErrorResult(ex));
            }
            return results;
        }

        public string WriteMetadataPropertiesAndResetLastModifiedDate(string fileName, string valuesDictionaryString)
        {
            return JsonConvert.SerializeObject(WriteAllMetadataPropertiesAndResetLastModifiedDate(fileName, valuesDictionaryString), jsonSettings);
        }

        /// <summary>
        /// Write the metadata properties found in the values dictionary string to the
        /// file, of the form '[[name,value][name,value]...]'.
        /// </summary>
        /// <param name="fileHandle">The target file (from e.g. a call to open the file)</param>
        /// <param name="valuesDictionaryString">The metadata string - names and texts</param>
        /// <returns>Metadata results</returns>
        public IList<MetadataSDK.WriteMetadataResultItem> WriteAllMetadataProperties(IntPtr fileHandle, string valuesDictionaryString)
        {
            // Both zero and -1 (INVALID_HANDLE_VALUE) are rejected before any plugin sees the
            // handle.
            if (fileHandle == IntPtr.Zero || fileHandle.ToInt64() == -1) // INVALID_HANDLE_VALUE
            {
                throw new ArgumentException("The file handle is invalid.", nameof(fileHandle));
            }
            if (string.IsNullOrEmpty(valuesDictionaryString))
            {
                throw new ArgumentException("The values dictionary is invalid.", nameof(valuesDictionaryString));
            }

            // The current metadata is read before writing so the requested change can be checked
            // against it. ReadAllMetadataProperties turns failures into a one-item error list, so
            // index 0 exists whenever it returns.
            var _results = ReadAllMetadataProperties(fileHandle);
            try
            {
                var targetCollection = CreateMetadataTargetCollection(fileHandle);
                var _nameSpace = GetNamespace(fileHandle);
                ResponseChange = null;
                var Request = CreateWriteMetadataRequest(targetCollection, _nameSpace, valuesDictionaryString);
                // The result is kept on the public ResponseChange property so callers can inspect
                // it after the call. The request serializer also reads it.
                ResponseChange = metadataService.ValidateChangeUpgradeDowngrade(_results[0], Request);

                if (ResponseChange != null && ResponseChange.Count > 0)
                {
                    // Any single denied field triggers the rebuild below. Allowed or upgraded
                    // fields go through the first request unchanged.
                    if (ResponseChange.Exists(res => res.ChangeLevel == Nordato.Domain.Types.MetadataSystem.Behaviors.SimpleFieldChangedActivity.AllowLevel.NotAllow))
                    {
                        // The request is rebuilt only after ResponseChange has been assigned,
                        // because SerializeMetadataFromString reads that property to drop denied
                        // fields. Those fields are left out of the write, so they keep their
                        // original classification on the file.
                        Request = CreateWriteMetadataRequest(targetCollection, _nameSpace, valuesDictionaryString);
                        // If every requested field was denied, nothing is left to write. A single
                        // SchemaValidationError result is returned and the handle's file is not
                        // touched.
                        if (Request.Metadata.Properties.Count == 0)
                            return new MetadataSDK.WriteMetadataResponse
                            {
                                Results =
                                {
                                    new MetadataSDK.WriteMetadataResultItem
                                    {
                                        Target =
                                        new MetadataSDK.MetadataFileHandleTarget(fileHandle),
                                        Status = MetadataSDK.WriteMetadataResultItem.StatusCode.SchemaValidationError,
                                        Messages =
                                        {
                                            new PluginInterface.MetadataMessage
                                            {
                                                Level = (PluginInterface.MetadataMessage.MessageLevel.Error),
                                                Message =
                                                    $"Schema Validation Error: Classification change not permitted"
                                            }
                                        },
                                    }
                                },
                                Status = new MetadataSDK.ResponseStatus
                                {
                                    Status = MetadataSDK.ResponseStatus.StatusCode.RequestError
                                }
                            }.Results;
                    }
                }

                return metadataService.WriteMetadata(Request).Results;
            }
            catch (Exception ex)
            {
                return CreateWriteMetadataErrorResult(ex);
            }
        }

        /// <summary>
        /// Write the metadata properties found in the values dictionary string to the
        /// file, of the form '[[name,value][name,value]...]'.
        /// </summary>
        /// <param name="fileHandle">The target file (from e.g. a call to open the file)</param>
        /// <param name="valuesDictionaryString">The metadata string - names and texts</param>
        /// <returns>Metadata results</returns>
        public string WriteMetadataProperties(IntPtr fileHandle, string valuesDictionaryString)
        {
            var allResults = WriteAllMetadataProperties(fileHandle, valuesDictionaryString);
            return JsonConvert.SerializeObject(allResults, jsonSettings);
        }

        #region private
        /// <summary>
        /// This function is used to check if there are any error or warn level messages that were returned when a validation is attempted at the time of initialization
        /// </summary>
        /// <param name="messages"></param>
        private void ThrowExceptionForWarnOrErrorMessages(IEnumerable<PluginInterface.MetadataMessage> messages)
        {
            var dataString = string.Empty;
            // Collect all messages
            foreach (var m in messages)
            {
                // This relies on MessageLevel being ordered, so that Error and higher compare
                // greater than Warning.
                if (m.Level >= PluginInterface.MetadataMessage.MessageLevel.Warning)
                {
                    // Start messages with a comma (aggregation of multiple messages)
                    if (!string.IsNullOrEmpty(dataString))
                    {
                        dataString += ", ";
                    }
                    dataString += m.Message;
                }
            }
            // There must be at least one message (because the string is not empty)
            if (!string.IsNullOrEmpty(dataString))
            {
                // All warning and error texts are joined with ", " into one ArgumentException. For
                // example, "A" and "B" become "A, B".
                throw new ArgumentException(dataString);
            }
        }

        private MetadataSDK.MetadataTargetCollection CreateMetadataTargetCollection(string fileName)
        {
            return new MetadataSDK.MetadataTargetCollection()
            {
                Targets = new List<PluginInterface.IMetadataTarget>
                {
                    new MetadataSDK.MetadataUriTarget(new Uri(fileName, UriKind.Absolute))
                }
            };
        }

        private MetadataSDK.MetadataTargetCollection CreateMetadataTargetCollection(IntPtr fileHandle)
        {
            return new MetadataSDK.MetadataTargetCollection()
            {
                Targets = new List<PluginInterface.IMetadataTarget>
                {
                    new MetadataSDK.MetadataFileHandleTarget(fileHandle)
                }
            };
        }

        private static MetadataSDK.ReadMetadataRequest CreateReadMetadataRequest(MetadataSDK.MetadataTargetCollection targetCollection)
        {
            return new MetadataSDK.ReadMetadataRequest()
            {
                TargetCollection = targetCollection,
                Options = new MetadataSDK.ReadMetadataOptions()
                {
                    ReturnCommonMetadata = true,
                    RecurseDirectory = false,
                    ReturnCombinedMetadata = true,
                    VerbosePluginMetadata = true
                }
            };
        }

        private MetadataSDK.WriteMetadataRequest CreateWriteMetadataRequest(MetadataSDK.MetadataTargetCollection targetCollection, string nameSpace, string valuesDictionaryString)
        {
            return new MetadataSDK.WriteMetadataRequest()
            {
                TargetCollection = targetCollection,
                Options = new MetadataSDK.WriteMetadataOptions()
                {
                    CombineMode = MetadataSDK.WriteMetadataOptions.MetadataCombineMode.Overwrite,
                    SpecificPlugins = null,
                    Verbose = true
                },
                Metadata = SerializeMetadataFromString(nameSpace, valuesDictionaryString)
            };
        }

        private MetadataDomainSerializationData.SerializableMetadata SerializeMetadataFromString(string Namespace, string valuesDictionaryString)
        {
            var newMetadata = new MetadataDomainSerializationData.SerializableMetadata
            {
                Namespace = Namespace
            };
            // Each name/value pair from the '[[name,value]...]' string becomes one property
            // holding a single value.
            foreach (var value in DictionaryStringConverter.FromString(valuesDictionaryString))
            {
                // Skip fields whose classification change is denied
                if (ResponseChange?.Exists(res => 
                    res.Field.Name.Equals(value.Key, StringComparison.InvariantCultureIgnoreCase) && 
                    res.ChangeLevel == Nordato.Domain.Types.MetadataSystem.Behaviors.SimpleFieldChangedActivity.AllowLevel.NotAllow) == true)
                {
                    continue; // skip adding this to properties list to revert back to the original classification
                }

                var mp = new MetadataDomainSerializationData.SerializableMetadataProperty(value.Key);
                var mv = new MetadataDomainSerializationData.SerializableMetadataValue(value.Value);
                mp.Values.Add(mv);
                newMetadata.Properties.Add(mp);
            }
            return newMetadata;
        }
        private string GetNamespace(string fileName)
        {
            // The combined metadata of the first result supplies the namespace that written
            // properties must carry.
            return ReadAllMetadataProperties(fileName)[0].CombinedMetadata?.Namespace;
        }
        private string GetNamespace(IntPtr fileHandle)
        {
            // The combined metadata of the first result supplies the namespace that written
            // properties must carry.
            return ReadAllMetadataProperties(fileHandle)[0].CombinedMetadata?.Namespace;
        }

        private TmsConfigurationCollection GetTmsConfigurationCollection(string packageName,
            string configName)
        {
            // The provider is disposed after the collection is fetched, so the returned collection
            // is used after its provider has closed.
            using (var provider = new TmsConfigurationCollectionProvider(packageName))
            {
                return provider.GetTmsConfigurationCollection(configName);
            }
        }

        private List<MetadataSDK.ReadMetadataResultItem> CreateReadMetadataErrorResult(Exception ex)
        {
            return new List<MetadataSDK.ReadMetadataResultItem>
            {
                // We had a DLL problem, or some serious problem before we could process the requests, return only one error result
                new MetadataSDK.ReadMetadataResultItem
                {
                    Status = MetadataSDK.ReadMetadataResultItem.StatusCode.FileError,
                    ErrorMessage = ex.Message
                }
            };
        }

        private List<MetadataSDK.WriteMetadataResultItem> CreateWriteMetadataErrorResult(Exception ex)
        {
            return new List<MetadataSDK.WriteMetadataResultItem>
            {
                // We had a DLL problem, or some serious problem before we could process THIS request
                new MetadataSDK.WriteMetadataResultItem
                {
                   Status = MetadataSDK.WriteMetadataResultItem.StatusCode.FileError,
                    ErrorMessage = ex.Message
                }
            };
        }
        #endregion
    }
}
