using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Xml;
using Nordato.Domain.Common.Licensing;
using Nordato.Domain.Common.Template.Licensing;
using Nordato.Domain.Common.Template.Tco.Events;
using Nordato.Domain.Types;
using Nordato.Common;
using Nordato.Domain.Types.Licensing;
using Rhino.Licensing;
using Xunit;

namespace Nordato.Domain.Common.Tests
{
    /// <summary>
    /// Every licence here must fail the signature check, and each public LicenseHelper path is
    /// expected to refuse it in its own way.
    /// </summary>
    public class LicenseHelperTests
    {
        /// <summary>
        /// A licence in Rhino.Licensing's XML form, signed with a key the test makes: not the
        /// product's key (which the repository does not hold), so it is a forgery.
        /// </summary>
        private static string ForgedLicense()
        {
            var doc = new XmlDocument();
            // The expiration lies far ahead and the type is set, so neither expiry nor a missing
            // type can explain a refusal; only the signing key can.
            doc.LoadXml("<license id=\"" + Guid.NewGuid() + "\" expiration=\"2099-01-01T00:00:00.0000000\" type=\"Standard\"><name>Forger Ltd</name></license>");
            using (var rsa = new RSACryptoServiceProvider(1024))
            {
                var signed = new SignedXml(doc) { SigningKey = rsa };
                // An empty Uri references the whole document, and the enveloped transform leaves
                // the Signature element out of the digest, so it can be appended inside the signed
                // root afterwards.
                var reference = new Reference { Uri = string.Empty };
                reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
                signed.AddReference(reference);
                signed.ComputeSignature();
                // The signature element belongs to another XmlDocument and has to be imported
                // before it can be appended. The signature is well-formed; only its key is
                // foreign.
                doc.DocumentElement.AppendChild(doc.ImportNode(signed.GetXml(), true));
            }

            return doc.OuterXml;
        }

        [Fact]
        public void ForgedLicenseIsRefusedOnEveryPath()
        {
            var license = ForgedLicense();

            Assert.False(LicenseHelper.IsLicenseAuthentic(license));
            Assert.False(LicenseHelper.IsLicenseValid(license));

            // The result form does not throw: it reports both flags false and carries neither a
            // licence nor a summary.
            var result = LicenseHelper.LicenseStringToLicenseResult(license);
            Assert.False(result.IsAuthentic);
            Assert.False(result.IsValid);
            Assert.Null(result.License);
            Assert.Null(result.LicenseSummary);

            // The paths that hand out a DTO throw LicenseNotFoundException rather than returning
            // anything built from the forged licence.
            Assert.Throws<LicenseNotFoundException>(() => LicenseHelper.LicenseStringToDto(license));
            Assert.Throws<LicenseNotFoundException>(() => LicenseHelper.LicenseStringToSummaryDto(license));
            Assert.Throws<LicenseNotFoundException>(() => LicenseHelper.ValidateLicense(license));
        }

        [Fact]
        public void UnsignedOrEmptyLicenseIsRefused()
        {
            // A licence with no Signature element, an empty string and a string that is not XML
            // are all refused without an exception escaping.
            Assert.False(LicenseHelper.IsLicenseAuthentic("<license id=\"" + Guid.NewGuid() + "\" type=\"Standard\"/>"));
            Assert.False(LicenseHelper.IsLicenseAuthentic(string.Empty));
            Assert.False(LicenseHelper.LicenseStringToLicenseResult("not xml").IsAuthentic);
        }
    }

    /// <summary>
    /// The steps behind an authentic licence: its product dictionary parsed into the DTO, edition
    /// features filled in, then the DTO validated and asked for features.
    /// </summary>
    public class LicenseDtoTests
    {
        /// <summary>
        /// The first licensable product that is not bundable. The tests below rely on such a
        /// product requiring a seat count.
        /// </summary>
        private static LicensableProductInfo SeatProduct()
        {
            return ProductFeatureList.LicensableProducts.First(p => !p.IsBundable);
        }

        /// <summary>
        /// The dictionary is semicolon-separated Key:Value pairs, for example
        /// "Version:&lt;v&gt;;Seats:25;Edition:Standard;Features:". An empty Features value leaves
        /// only the edition's own features. The same License is passed as both targets.
        /// </summary>
        private static License ParsedLicense(LicensableProductInfo product, string features)
        {
            var license = new License { LicenseType = NordatoLicenseType.Standard };
            license.LicensedProductVersions = new List<LicensedProduct>();
            license.LicensedProductFeatures = new List<LicensedProductFeatures>();
            var version = product.Versions.First().Version;
            LicenseHelper.ParseFeatures(license, license, product.Product,
                "Version:" + version.Value + ";Seats:25;Edition:Standard;Features:" + features);
            return license;
        }

        [Fact]
        public void ProductDictionaryBecomesLicensedProductWithEditionFeatures()
        {
            var product = SeatProduct();
            var version = product.Versions.First().Version;
            // This must be non-empty, or the containment check below would pass without proving
            // anything.
            var editionFeatures = ProductFeatureList.ProductFeaturesForEdition(
                EditionList.LicensableEditions.Single(e => e.Description == "Standard").Edition, product.Product, version);
            Assert.NotEmpty(editionFeatures);

            var license = ParsedLicense(product, string.Empty);

            var row = Assert.Single(license.LicensedProductVersions);
            Assert.Equal(product.Product, row.Product);
            Assert.Equal(25, row.Seats);
            Assert.Equal(version, row.Version);
            var features = Assert.Single(license.LicensedProductFeatures).LicensedFeatures;
            // This checks containment, not equality, because features listed explicitly may sit
            // beside the edition's.
            Assert.All(editionFeatures, f => Assert.Contains(f, features));

            Assert.True(license.IsLicensed(product.Product));
            Assert.True(license.IsLicensed(product.Product, editionFeatures.First()));
            Assert.True(license.IsLicensed(product.Product, version));
            // Validate throws DtoValidationException on failure, so reaching the end means the
            // parsed licence is consistent.
            license.Validate();
        }

        [Fact]
        public void SeatProductWithoutSeatsIsRejected()
        {
            var product = SeatProduct();
            var license = new License { LicensedProductVersions = new List<LicensedProduct>() };
            // A missing Seats key and a bare "Seats" with no value both throw. Assert.Throws
            // matches the exact type, so a subclass of Exception would fail this test.
            Assert.Throws<Exception>(() => LicenseHelper.ParseFeatures(license, license, product.Product,
                "Version:" + product.Versions.First().Version.Value + ";Edition:Standard"));
            Assert.Throws<Exception>(() => LicenseHelper.ParseFeatures(license, license, product.Product, "Seats"));
        }

        [Fact]
        public void FeatureOutsideTheProductVersionFailsValidation()
        {
            var product = SeatProduct();
            // This picks a feature that some licensable version has but this product's first
            // version lacks. First throws if none exists.
            var foreign = ProductFeatureList.LicensableProducts
                .SelectMany(p => p.Versions.SelectMany(v => v.Features))
                .First(f => !product.Versions.First().Features.Contains(f));
            var license = ParsedLicense(product, string.Empty);
            license.LicensedProductFeatures.Single().LicensedFeatures.Add(foreign);

            var ex = Assert.Throws<DtoValidationException>(() => license.Validate());
            Assert.Contains("Feature " + foreign + " of Version", ex.Message);
        }

        [Fact]
        public void LicenseWithoutTypeOrProductsFailsValidation()
        {
            // A bare License gathers both failures into one message instead of stopping at the
            // first.
            var ex = Assert.Throws<DtoValidationException>(() => new License().Validate());
            Assert.Contains("No License Type specified.", ex.Message);
            Assert.Contains("No Products specified.", ex.Message);
        }
    }

    public class LicensedFeatureManagerTests
    {
        private static readonly LicensedFeatureManager Manager = new LicensedFeatureManager();

        [Fact]
        public void EventNeedsItsFeatureForItsProduct()
        {
            // This is the id the manager registers the event under.
            var onNew = new TcoOnNewEventSpecification().PredefinedValueIdForEvent;

            Assert.True(Manager.IsEventLicensedForProduct(onNew, NordatoProduct.Tco, new[] { ProductFeature.OnNewDocumentEvent }));
            // An empty feature list and null both count as having no features.
            Assert.False(Manager.IsEventLicensedForProduct(onNew, NordatoProduct.Tco, new ProductFeature[0]));
            Assert.False(Manager.IsEventLicensedForProduct(onNew, NordatoProduct.Tco, null));
        }

        [Fact]
        public void UnregisteredItemsAreUnrestricted()
        {
            // Ids that were never registered are allowed whatever features are passed, even null.
            // The description lookup gives an empty string, not null.
            Assert.True(Manager.IsEventLicensedForProduct(Guid.NewGuid(), NordatoProduct.Tco, null));
            Assert.True(Manager.IsEventActionParameterLicensedForProduct(Guid.NewGuid(), NordatoProduct.Tco, null));
            Assert.Equal(string.Empty, Manager.GetActionEventDescription(Guid.NewGuid()));
        }

        [Fact]
        public void ProductNameGivesProductAndVersion()
        {
            // Entries are keyed "name.version", as AddUpdateProductNames stores them.
            var info = Manager.GetProductAndVersionFromProductName("TCO." + ConfigurationVersion.Four.GetDescription());
            Assert.NotNull(info);
            Assert.Equal(NordatoProduct.Tco.GetRegisteredProduct(), info.Product);
            Assert.Contains(info.Events, e => e is TcoOnNewEventSpecification);
            // An unknown name returns null rather than throwing.
            Assert.Null(Manager.GetProductAndVersionFromProductName("no such product"));
        }

        [Fact]
        public void ContainerMergesFeaturesAndAnyOneUnlocks()
        {
            // Registrations for the same id and product add up, so either feature unlocks it and
            // no feature does not. A product the id was never registered for is unrestricted.
            var container = new LicensedFeatureManager.LicensedFeatureContainer();
            var id = Guid.NewGuid();
            container.RegisterFeature(id, NordatoProduct.Tco, new[] { ProductFeature.OnNewDocumentEvent });
            container.RegisterFeature(id, NordatoProduct.Tco, new[] { ProductFeature.CloudStorage });

            Assert.True(container.IsLicensedForProduct(id, NordatoProduct.Tco, new[] { ProductFeature.CloudStorage }));
            Assert.False(container.IsLicensedForProduct(id, NordatoProduct.Tco, new ProductFeature[0]));
            Assert.True(container.IsLicensedForProduct(id, NordatoProduct.Tmc, new ProductFeature[0]));
        }

        [Fact]
        public void FeaturesComeFromTheLicenseForTheProduct()
        {
            var product = NordatoProduct.Tco.GetRegisteredProduct();
            var license = new License
            {
                LicensedProductFeatures = new List<LicensedProductFeatures>
                {
                    new LicensedProductFeatures { Product = product, LicensedFeatures = new List<ProductFeature> { ProductFeature.OnNewDocumentEvent } }
                }
            };

            Assert.Equal(new[] { ProductFeature.OnNewDocumentEvent }, LicensedFeatureManager.GetLicensedProductFeaturesForProductFromLicense(product, license));
            // A null licence and a product absent from the licence both give an empty list.
            Assert.Empty(LicensedFeatureManager.GetLicensedProductFeaturesForProductFromLicense(product, null));
            Assert.Empty(LicensedFeatureManager.GetLicensedProductFeaturesForProductFromLicense(NordatoProduct.Tmc.GetRegisteredProduct(), license));
        }
    }
}
