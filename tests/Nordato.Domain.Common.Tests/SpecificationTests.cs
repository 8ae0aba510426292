using System;
using System.Collections.Generic;
using System.Linq;
using Nordato.Domain.Common.Cache;
using Nordato.Domain.Common.Products;
using Nordato.Domain.Common.Template;
using Nordato.Domain.Common.Template.Plugins;
using Nordato.Domain.Common.Template.Tco.Parameters;
using Nordato.Domain.Types;
using Xunit;

namespace Nordato.Domain.Common.Tests
{
    public class SpecificationFactoryTests
    {
        private static readonly ProductSpecificationFactory Factory = new ProductSpecificationFactory();

        [Fact]
        public void ProductSpecificationIsFoundByProductAndVersion()
        {
            // Version45 resolves to the Tco_40 class, so one specification can serve versions
            // beyond the one in its name.
            var spec = Factory.GetProductSpecification(NordatoProduct.Tco, ConfigurationVersion.Version45);

            Assert.IsType<Tco_40_ProductSpecification>(spec);
            Assert.Equal(Guid.Parse("586D8918-F071-4C72-84A5-C054DDA4AD18"), spec.PredefinedValueIdForVersion);
            // None as either the version or the product gives null rather than throwing.
            Assert.Null(Factory.GetProductSpecification(NordatoProduct.Tco, ConfigurationVersion.None));
            Assert.Null(Factory.GetProductSpecification(NordatoProduct.None, ConfigurationVersion.Version45));
        }

        [Fact]
        public void EverySpecificationReportsTheProductAndVersionItIsFiledUnder()
        {
            var installable = Factory.GetInstallableProductSpecifications();

            // This is a fixed count of installable specifications; adding or removing one means
            // updating it.
            Assert.Equal(15, installable.Values.Sum(v => v.Count));
            foreach (var product in installable)
            {
                foreach (var version in product.Value)
                {
                    // The dictionary keys must agree with what each specification reports, or a
                    // lookup would return the wrong one.
                    Assert.Equal(product.Key, version.Value.ProductType);
                    Assert.Equal(version.Key, version.Value.ConfigurationVersion);
                }
            }

            Assert.NotEmpty(Factory.GetLicensableProductSpecifications());
            // No licensable product lists the same version twice.
            Assert.All(Nordato.Domain.Common.Licensing.ProductFeatureList.LicensableProducts,
                p => Assert.Equal(p.Versions.Count, p.Versions.Select(v => v.Version).Distinct().Count()));
        }

        [Fact]
        public void CachedSpecificationIsKeyedByWhatItReports()
        {
            var cache = new ProductSpecificationCacheManager();
            // The cache is cleared so the first call fills it and the second must return that same
            // instance.
            cache.Clear();

            var first = cache.GetProductSpecification(NordatoProduct.Tcd, ConfigurationVersion.Version45);
            Assert.IsType<Tcd_40_ProductSpecification>(first);
            Assert.Same(first, cache.GetProductSpecification(NordatoProduct.Tcd, ConfigurationVersion.Version45));
        }

        [Fact]
        public void PluginSpecificationIsFoundById()
        {
            var factory = new PluginSpecificationFactory();
            var ads = new AdsPluginSpecification();

            Assert.IsType<AdsPluginSpecification>(factory.GetPluginSpecification(ads.Id));
            Assert.IsType<MsgPluginSpecification>(factory.GetPluginSpecification(new MsgPluginSpecification().Id));
            // An unknown id gives null.
            Assert.Null(factory.GetPluginSpecification(Guid.NewGuid()));
        }

        [Fact]
        public void ParametersAndPredefinedValuesAreFoundByIdInTheProductTree()
        {
            var tco = (EcaProductSpecification)Factory.GetProductSpecification(NordatoProduct.Tco, ConfigurationVersion.Version45);
            // Parameters come from each event's actions and from the product-level actions. A null
            // Parameters list counts as empty.
            var parameters = tco.Events.SelectMany(e => e.EventActions).Concat(tco.EventActions)
                .SelectMany(a => a.Parameters ?? new List<ParameterSpecification>()).ToList();

            // One id names one parameter kind wherever it appears in the tree.
            Assert.All(parameters.GroupBy(p => p.Id), g => Assert.Single(g.Select(p => p.GetType()).Distinct()));

            var fill = new FillParameterSpecification();
            var found = parameters.First(p => p.Id == fill.Id);
            Assert.IsType<FillParameterSpecification>(found);
            var values = found.PredefinedValues;
            Assert.NotEmpty(values);
            // Predefined value ids are unique within the parameter, and the values match a new
            // FillParameterSpecification in the same order.
            Assert.Equal(values.Count, values.Select(v => v.Id).Distinct().Count());
            Assert.Equal(values.Select(v => v.PredefinedValue), fill.PredefinedValues.Select(v => v.PredefinedValue));
        }
    }
}
