/*
 * Extension methods on ConfigContainer pick out one product's configuration. Each public method
 * passes a NordatoProduct value to ProductConfiguration and casts the result with as, so it
 * returns null when no sub-config names that product or when the stored configuration is of
 * another type.
 */
using System.Linq;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;
using Nordato.Domain.Types.Api.ProductFeatures;

namespace Nordato.Domain.Common.Extensions
{
	public static class ContainerConfigExtensions
	{
		public static TmcConfiguration GetTmcConfiguration(this ConfigContainer configContainerDto)
		{
			return ProductConfiguration(configContainerDto, NordatoProduct.TMC) as TmcConfiguration;
		}

		public static TmiConfiguration GetTmiConfiguration(this ConfigContainer configContainerDto)
		{
			return ProductConfiguration(configContainerDto, NordatoProduct.TMI) as TmiConfiguration;
		}

		public static TmsConfiguration GetTmsConfiguration(this ConfigContainer configContainerDto)
		{
			return ProductConfiguration(configContainerDto, NordatoProduct.TMS) as TmsConfiguration;
		}

		public static EcaConfiguration GetEcaConfiguration(this ConfigContainer configContainerDto)
		{
			return ProductConfiguration(configContainerDto, NordatoProduct.ExchangeCore) as EcaConfiguration;
		}

		public static TcdConfiguration GetTcdConfiguration(this ConfigContainer configContainerDto)
		{
			return ProductConfiguration(configContainerDto, NordatoProduct.TCD) as TcdConfiguration;
		}

		private static ProductConfiguration ProductConfiguration(ConfigContainer configContainerDto, NordatoProduct nordatoProduct)
		{
			ProductConfiguration configuration = null;
			// When several sub-configs name the same product, only the first in list order is
			// used.
			var configFeature = configContainerDto.ContainerSubConfigs.FirstOrDefault(csc => csc.Product.NordatoProduct == nordatoProduct);
			if (configFeature != null)
			{
				configuration = configFeature.NordatoConfiguration;
			}
			return configuration;
		}
	}
}
