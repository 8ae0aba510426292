using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Nordato.Domain.Common.Properties;
using log4net;
using Nordato.Domain.Types.MetadataSystem.ValueSetProvider;
using Nordato.Common;

namespace Nordato.Domain.Common.ValueSetProvider.FlatFile
{
    /// <summary>
    /// Provides a simple flat file provider reader that reads from a path (either file path or uri path) and
    /// reads each line putting each line in its own value.
    /// </summary>
    [ValueSetProvider("{CC88E11B-8A36-492C-93FC-6A67023DA486}")]
    public sealed class LineBreakSeparatedValueAttributeProvider : FlatFileValueAttributeProviderBase, IValueSetProvider
    {
        /// <summary>
        /// The parameter name for the flat file path for the file to read
        /// </summary>
        public const string Name_FlatFilePath = "FilePath";
        /// <summary>
        /// The UI display name for the flat file path
        /// </summary>
        public const string Caption_FlatFilePath = "File path";
        /// <summary>
        /// The description of the flat file path
        /// </summary>
        public const string Description_FlatFilePath = "Full path to a text file to be read";

        /// <summary>
        /// The name of the header parameter
        /// </summary>
        public const string Name_Header = "Header";
        /// <summary>
        /// The UI display name for the header
        /// </summary>
        public const string Caption_Header = "Header Text";
        /// <summary>
        /// The description of the header text
        /// </summary>
        public const string Description_Header = "Looks for this header (surrounded by angle brackets) in file";
        private static readonly ILog Logger = LogManager.GetLogger(typeof(LineBreakSeparatedValueAttributeProvider));

        /// <summary>
        /// Initializes a new instance of the <see cref="LineBreakSeparatedValueAttributeProvider"/> class.
        /// </summary>
        public LineBreakSeparatedValueAttributeProvider()
        {
            // Id comes from the class's ValueSetProvider attribute, so that attribute must stay on
            // the class or construction throws.
            ProviderInfo = new ValueSetProviderTemplate
            {
                Caption = Resources.VSProvider_Caption_LineBreakDelimited,
                Description = Resources.VSProvider_Description_LineBreakDelimited,
                Id = GetProviderId(this),
                Parameters = GetParameters()
            };
        }

        /// <summary>
        /// Gets the provider unique identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public override Guid Id => ProviderInfo.Id;

        /// <summary>
        /// Gets the provider that does the actual work.
        /// </summary>
        /// <returns></returns>
        public override IValueSetProvider GetProvider()
        {
            return this;
        }

        /// <summary>
        /// Gets the value set.
        /// </summary>
        /// <param name="id">The value set provider identifier.</param>
        /// <param name="parameters">The parameters required</param>
        /// <returns></returns>
        /// <exception cref="ValueSetProviderRuntimeException"></exception>
        public ProviderValueSet GetValueSet(Guid id, Dictionary<string, string> parameters)
        {
            ValidateValueSetInformation(id, parameters);

            ProviderValueSet providerValueSet = null;
            try
            {
                // Missing keys would throw here, but ValidateValueSetInformation has already
                // required both names.
                var flatFilePath = parameters[Name_FlatFilePath];
                // Brackets are stripped so a header given with or without angle brackets matches
                // the same way.
                var header = parameters[Name_Header].Replace("<", "").Replace(">", "").Trim();

                providerValueSet = GetValueSet(flatFilePath, header);
            }
            catch (Exception ex)
            {
                // Any failure while building the set is wrapped in
                // ValueSetProviderRuntimeException.
                throw new ValueSetProviderRuntimeException($"The {ex.GetType().FullName} exception was caught when creating the provider value set. See inner exception for details", ex);
            }

            return providerValueSet;
        }

        private ProviderValueSet GetValueSet(string flatFilePath, string header)
        {
            var providerValueSet = new ProviderValueSet { Values = new List<ProviderValue>() };
            // GetTempFileName creates an empty file; the finally block deletes it even on error.
            var tempFileName = Path.GetTempFileName();

            try
            {
                if (!String.IsNullOrEmpty(flatFilePath))
                {
                    // An invalid path or URI throws here and is logged below, giving an empty set
                    // rather than an exception.
                    var fileDownloadHelper = new FileDownloadHelper { SourceFileUri = new Uri(flatFilePath) };

                    if (fileDownloadHelper.VerifyDownloadRequest("")
                        && fileDownloadHelper.DownloadFile(tempFileName))
                    {
                        var matchHeader = false;
                        // Without a header every value line is read; with one, values are taken
                        // only after the matching <header> line.
                        var hasHeader = !String.IsNullOrWhiteSpace(header);

                        if (hasHeader)
                        {
                            header = "<" + header + ">";
                            // While matchHeader is true, lines are skipped until the wanted header
                            // appears.
                            matchHeader = true;
                        }

                        // Lines containing any of , ; | * + = < > [ ] are treated as not single
                        // values and dropped.
                        Regex regex = new Regex(@"[,;|*+=\<\>\[\]]+");

                        using (var stream = File.OpenText(tempFileName))
                        {
                            while (!stream.EndOfStream)
                            {
                                var line = stream.ReadLine();
                                if (!string.IsNullOrWhiteSpace(line))
                                {
                                    // A bracketed line is a header; without a wanted header,
                                    // headers are just skipped.
                                    if (line.StartsWith("<") && line.EndsWith(">"))
                                    {
                                        if (hasHeader)
                                        {
                                            // Reaching the next header after the wanted section
                                            // ends reading.
                                            if (!matchHeader)
                                                break;

                                            // Case-insensitive; a different header keeps skipping.
                                            matchHeader = !line.Equals(header, StringComparison.OrdinalIgnoreCase);
                                        }
                                    }
                                    else if (!matchHeader && !regex.IsMatch(line) && !providerValueSet.Values.Contains(line))
                                    {
                                        providerValueSet.Values.Add(line);
                                    }
                                }
                            }
                        }

                        if (!providerValueSet.Values.Any())
                        {
                            Logger.Warn(hasHeader
                                            ? "\"" + flatFilePath + "\" contained no values within header \"" + header + "\""
                                            : "\"" + flatFilePath + "\" contained no values");
                        }
                        else
                        {
                            Logger.Info(hasHeader
                                            ? $"Read {providerValueSet.Values.Count} values from \"{flatFilePath}\" within header \"{header}\""
                                            : $"Read {providerValueSet.Values.Count} values from \"{flatFilePath}\"");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Download and read errors are logged, and whatever values were collected so far
                // are returned.
                Logger.Error("Error downloading/processing \"" + flatFilePath + "\"", ex);
            }
            finally
            {
                if (File.Exists(tempFileName))
                {
                    File.Delete(tempFileName);
                }
            }

            return providerValueSet;
        }

        /// <summary>
        /// Gets the parameters required by the provider.
        /// </summary>
        /// <returns></returns>
        private List<ParameterTemplate> GetParameters()
        {
            var parameters = new List<ParameterTemplate>();
            var param1 = new ParameterTemplate
            {
                Name = Name_FlatFilePath,
                Caption = Caption_FlatFilePath,
                Description = Description_FlatFilePath
            };
            parameters.Add(param1);

            var param2 = new ParameterTemplate
            {
                Name = Name_Header,
                Caption = Caption_Header,
                Description = Description_Header
            };
            parameters.Add(param2);

            return parameters;
        }
    }
}
