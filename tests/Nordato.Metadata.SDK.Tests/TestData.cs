using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Xml;
using Newtonsoft.Json;
using Nordato.Domain.Common.DataAccess;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;
using Nordato.Domain.Types.Api.ProductFeatures;
using Nordato.Domain.Types.Helpers;
using Nordato.Domain.Types.MetadataSystem.Schemas;
using ConfigContainer = Nordato.Domain.Client.Entities.ConfigContainer;
using License = Nordato.Domain.Client.Entities.License;

namespace Nordato.Metadata.SDK.Tests
{
    /// <summary>
    /// What a caller of the SDK has on disk: a configuration package in the app domain's
    /// "DataDirectory" and the plug-in folder the PlugInFolder app setting names ("plugins",
    /// beside the test assembly). Package contents are cached per process, so one package serves
    /// every test: configuration "Default" without a licence, "Licensed" with a licence that the
    /// product's key did not sign.
    /// </summary>
    internal static class TestData
    {
        /// <summary>
        /// File name of the package that WritePackage writes into Directory once per process.
        /// </summary>
        public const string PackageName = "metadata-tests.package";
        public const string OpcPluginId = "D0D47BCF-B81C-4D5A-9C63-91A0E7DB4B25";

        /// <summary>
        /// A new folder for each process, so a run never reads a package left behind by an earlier
        /// run.
        /// </summary>
        public static readonly string Directory = Path.Combine(Path.GetTempPath(), "nordato-010-tests-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Runs once, before the first use of any member. DataDirectory must be set before
        /// WritePackage builds its path and before any test reaches the SDK.
        /// </summary>
        static TestData()
        {
            System.IO.Directory.CreateDirectory(Directory);
            AppDomain.CurrentDomain.SetData("DataDirectory", Directory);

            // The plug-in folder holds this assembly, which exports the test plug-in.
            System.IO.Directory.CreateDirectory("plugins");
            // "plugins" is relative, so it resolves against the working directory. Overwriting
            // lets a second run replace the copy instead of throwing.
            var self = typeof(TestData).Assembly.Location;
            File.Copy(self, Path.Combine("plugins", Path.GetFileName(self)), true);

            WritePackage();
        }

        /// <summary>
        /// Empty on purpose. Calling it forces the static constructor to run, so the folder,
        /// plug-in copy and package exist before a test starts.
        /// </summary>
        public static void Touch()
        {
        }

        public static string NewFile(string name, string content)
        {
            // The Guid prefix (32 hex digits, then a dash) keeps files that share a name apart
            // inside the one shared Directory.
            var path = Path.Combine(Directory, Guid.NewGuid().ToString("N") + "-" + name);
            File.WriteAllText(path, content);
            return path;
        }

        /// <summary>
        /// Each call gives a new SchemaId. The caller's behaviour settings go on Classification
        /// only.
        /// </summary>
        public static Schema CorporateSchema(SchemaItemBehaviorSettings classificationBehavior = null)
        {
            var schema = new Schema { SchemaId = Guid.NewGuid(), Name = "Corporate", IsDefault = true, NamespaceUri = "urn:corp" };
            var values = new SchemaValueSet(true) { Name = "Levels", SchemaValues = new List<SchemaValue>() };
            foreach (var level in new[] { "Public", "Internal", "Secret" })
                values.SchemaValues.Add(new SchemaValue(true) { Value = level, ValueType = ItemType.String, Index = values.SchemaValues.Count, Rank = values.SchemaValues.Count, IsEnabled = true, IsVisible = true, SchemaValueSet = values, SchemaValueSetId = values.SchemaValueSetId });
            schema.SchemaValueSets.Add(values);
            schema.SchemaItems.Add(new SchemaItem(true) { Name = "Classification", Index = 0, ItemType = ItemType.String, IsEnabled = true, IsVisible = true, SchemaValueSet = values, SchemaValueSetId = values.SchemaValueSetId, BehaviorSettings = classificationBehavior });
            // Owner has an empty value set and allows unknown values, so free text is its only
            // input.
            schema.SchemaItems.Add(new SchemaItem(true) { Name = "Owner", Index = 1, ItemType = ItemType.Text, IsEnabled = true, IsVisible = true, AllowUnknownValues = true, SchemaValueSet = new SchemaValueSet(true) { SchemaValues = new List<SchemaValue>() } });
            schema.SchemaViews.Add(new SchemaView(true) { Name = "All", IsDefault = true, IncludeUnreferencedSchemaItems = true });
            // Called last, after every item, value set and view has been added.
            schema.PrepareForUse();
            return schema;
        }

        /// <summary>
        /// One OPC plug-in at priority 1, enabled for read and write and mapped to ".docx" only.
        /// The setting and the plug-in carry the same id.
        /// </summary>
        public static TmsConfiguration TmsWithOpcPlugin()
        {
            var pluginId = Guid.Parse(OpcPluginId);
            var tms = new TmsConfiguration();
            tms.PluginRuntimeSettings.Add(new PluginRuntimeSetting
            {
                PluginId = pluginId,
                Priority = 1,
                Enabled = true,
                ReadEnabled = true,
                WriteEnabled = true,
                PluginRuntimeSettingValues = new List<PluginRuntimeSettingValue>(),
                Plugin = new Domain.Types.Api.Plugin
                {
                    PluginId = pluginId,
                    Name = "OPC",
                    PluginExtensionMappings = new List<PluginExtensionMapping>
                    {
                        new PluginExtensionMapping { Enabled = true, FileExtension = new FileExtension { Extension = ".docx" } }
                    }
                }
            });
            return tms;
        }

        public static TmiConfiguration Tmi()
        {
            var tmi = new TmiConfiguration();
            tmi.Schemas.Add(CorporateSchema());
            return tmi;
        }

        /// <summary>
        /// A licence in Rhino.Licensing's XML form, signed with a key made here, not the product's.
        /// </summary>
        public static string ForgedLicense()
        {
            var doc = new XmlDocument();
            // A new licence id on every call.
            doc.LoadXml("<license id=\"" + Guid.NewGuid() + "\" expiration=\"2099-01-01T00:00:00.0000000\" type=\"Standard\"><name>Forger Ltd</name></license>");
            using (var rsa = new RSACryptoServiceProvider(1024))
            {
                // The key is made here and dropped after signing. No KeyInfo is added, so the
                // signature carries no key.
                var signed = new SignedXml(doc) { SigningKey = rsa };
                // An empty Uri covers the whole document. The enveloped transform leaves the
                // Signature element out of the digest, which is needed because it is appended
                // inside the signed element.
                var reference = new Reference { Uri = string.Empty };
                reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
                signed.AddReference(reference);
                signed.ComputeSignature();
                // Appended only after ComputeSignature. ImportNode brings the element into this
                // document before it is added.
                doc.DocumentElement.AppendChild(doc.ImportNode(signed.GetXml(), true));
            }

            return doc.OuterXml;
        }

        private static void WritePackage()
        {
            // The licence body is the XML that ForgedLicense signed.
            var license = License.CreateLicense(Guid.NewGuid(), "Forger Ltd", Guid.NewGuid(), ForgedLicense());
            var unlicensed = ConfigContainer.CreateConfigContainer(Guid.NewGuid(), "Default", 1, true, false, true, 1, 1, DateTime.UtcNow, true);
            var licensed = ConfigContainer.CreateConfigContainer(Guid.NewGuid(), "Licensed", 2, true, false, true, 1, 1, DateTime.UtcNow, false);
            // Only "Licensed" points to the licence. "Default" has no LicenseId.
            licensed.LicenseId = license.LicenseId;

            using (var package = new NordatoPackageDataProvider(Path.Combine(Directory, PackageName), true))
            {
                package.SaveEntities(new List<ConfigContainer> { unlicensed, licensed });
                package.SaveEntities(new List<License> { license });
                // Both configurations get identical TMS and TMI parts, so the licence is the only
                // difference between them.
                foreach (var container in new[] { unlicensed, licensed })
                {
                    // TMS is stored as Json.NET output, and TMI through SimpleSerializer.
                    SavePart(package, container.ConfigContainerId, NordatoProduct.Tms, JsonConvert.SerializeObject(TmsWithOpcPlugin()));
                    SavePart(package, container.ConfigContainerId, NordatoProduct.Tmi, SimpleSerializer.Serialize(Tmi()));
                }
            }
        }

        private static void SavePart(NordatoPackageDataProvider package, Guid containerId, NordatoProduct product, string part)
        {
            // Under the package's section name, and under the name the cached reader asks for
            // (NordatoPackageDataProviderCache.GetJsonPart joins the two with "/").
            package.SaveEntities(new List<string> { part }, NordatoPackageDataProvider.GetSectionName(containerId, (int)product));
            package.SaveEntities(new List<string> { part }, containerId + "/" + (int)product);
        }
    }
}
