/*
 * Checks the product registry, product id parsing, editions and the attributes used for licensing.
 * After AssemblyInitializer.InitializeMetadata, enum values, aliases and parsed ids resolve to
 * products equal to the registered ones. The attribute checks read LicensedFeatureAttribute from
 * feature classes by reflection and build ConfigurationFeatureSettingDefaultsAttribute with null
 * edit tags.
 */
using System;
using System.Linq;
using System.Reflection;
using Nordato.Domain.Types.Api.ProductFeatures;
using Nordato.Domain.Types.Licensing;
using Xunit;

namespace Nordato.Domain.Types.Tests
{
    public class LicensingTests
    {
        [Fact]
        public void WellKnownProductsAreRegisteredWithTheirDetails()
        {
            // Initialization is called before the lookups in this test; the other tests in this
            // class do not call it.
            AssemblyInitializer.InitializeMetadata();

            var word = NordatoProduct.TcoWord.GetRegisteredProduct();

            Assert.Equal(NordatoProducts.TcoWord, word);
            Assert.True(word.IsRegistered);
            Assert.Equal("TcoWord", word.GetShortName());
            Assert.Equal(NordatoProducts.Tco, word.GetParent());
            Assert.True(word.GetShowInAppSettings());
            // Aliases name the same registered product.
            Assert.Equal(word, NordatoProduct.ClientOfficeWord.GetRegisteredProduct());
            // Tms is registered but kept out of the app settings list.
            Assert.False(NordatoProducts.Tms.GetShowInAppSettings());
        }

        [Fact]
        public void ParseGivesAProductEqualToTheRegisteredOne()
        {
            // The id is wrapped in braces and upper-cased, yet it still parses to the registered
            // product, and IdAsString gives back the form held in Ids.Tmc.
            var parsed = RegisteredProduct.Parse("{" + NordatoProducts.Ids.Tmc.ToUpperInvariant() + "}");

            Assert.Equal(NordatoProducts.Tmc, parsed);
            Assert.Equal(NordatoProduct.Tmc, parsed.GetNordatoProduct());
            Assert.Equal(NordatoProducts.Ids.Tmc, parsed.IdAsString());
            // An empty GUID parses to null, while a well-formed but unknown GUID gives a product
            // whose IsRegistered is false.
            Assert.Null(RegisteredProduct.Parse(Guid.Empty.ToString()));
            Assert.False(RegisteredProduct.Parse(Guid.NewGuid().ToString()).IsRegistered);
        }

        [Fact]
        public void ParseRejectsTextThatIsNotAProductId()
        {
            // Text that is not a GUID throws FormatException, carrying the InvalidFormatProductId
            // resource message.
            var error = Assert.Throws<FormatException>(() => RegisteredProduct.Parse("Word"));
            Assert.Equal(Properties.ErrorMessages.InvalidFormatProductId, error.Message);
        }

        [Fact]
        public void AProductIdCanBeSetOnlyOnce()
        {
            var product = new RegisteredProduct();
            // The first set succeeds; a second set throws InvalidOperationException, and its
            // message names the property in single quotes.
            product.Id = Guid.NewGuid();

            var error = Assert.Throws<InvalidOperationException>(() => product.Id = Guid.NewGuid());
            Assert.Contains("'Id'", error.Message);
        }

        [Fact]
        public void EditionsListTheirFeatures()
        {
            // Parse returns the same instance as the static Standard edition, and an unknown id
            // gives null.
            Assert.Same(Edition.Standard, Edition.Parse(Edition.Ids.Standard));
            Assert.Equal("Standard", new StandardEdition().Description);
            Assert.Contains(ProductFeature.TrustedLabels, new StandardEdition().ProductFeatures);
            Assert.DoesNotContain(ProductFeature.AutoClassify, new StandardEdition().ProductFeatures);
            Assert.Contains(ProductFeature.AuditToNordatoServer, new DlpCompanionEdition().ProductFeatures);
            Assert.Null(Edition.Parse(Guid.NewGuid().ToString()));
        }

        [Fact]
        public void FeatureClassesNameTheirLicensedFeatureAndProducts()
        {
            // FavoritesFeature must list Tmc among its products, while DiyRedactionUiFeature lists
            // Tmc and nothing else.
            var attribute = typeof(FavoritesFeature).GetCustomAttribute<LicensedFeatureAttribute>();

            Assert.Equal(ProductFeature.Favorites, attribute.ProductFeature);
            Assert.Contains(NordatoProduct.Tmc, attribute.NordatoProducts);

            var single = typeof(DiyRedactionUiFeature).GetCustomAttribute<LicensedFeatureAttribute>();
            Assert.Equal(new[] { NordatoProduct.Tmc }, single.NordatoProducts);
        }

        [Fact]
        public void SettingDefaultsKeepTheTmiAndMandatoryFlagsWithoutEditTags()
        {
            // Null edit tags pass the constructor check because the Tmi flag is set, and unlike an
            // empty string, null leaves HasEditTags false while the mandatory and Tmi flags are
            // kept.
            var defaults = new ConfigurationFeatureSettingDefaultsAttribute("Title", "Description", "", null, editTagsAreMandatory: true, editTagsIncludeTmiFields: true);

            Assert.False(defaults.HasEditTags);
            Assert.True(defaults.EditTagsIncludeTmiFields);
            Assert.True(defaults.EditTagsAreMandatory);
        }
    }
}
