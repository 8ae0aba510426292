/*
 * Resolves a NordatoProduct value to the configuration DTO type that holds its settings, for
 * example NordatoProduct.TMS to TmsConfiguration. The method is a single switch with fifteen cases
 * and no shared state.
 */
using System;
using Nordato.Domain.Common;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api.ProductFeatures;

namespace Nordato.Domain.Client
{
    /// <summary>
    ///   Maps a product to the type of its product configuration
    /// </summary>
    public static class NordatoProductToProductConfigurationMap
    {
        public static Type DtoTypeFromNordatoProduct(NordatoProduct product)
        {
            // Each listed product has its own type; any other value, including an int cast to the
            // enum that names no member, falls to default, so callers get an exception rather than
            // null.
            switch (product)
            {
                case NordatoProduct.AuditLogClient:
                    return typeof(AuditLogClientConfiguration);
                case NordatoProduct.AuditLogServer:
                    return typeof(AuditLogServerConfiguration);
                case NordatoProduct.Bulk:
                    return typeof(BulkConfiguration);
                case NordatoProduct.MasterFeature:
                    return typeof(MasterFeatureConfiguration);
                case NordatoProduct.ECA:
                    return typeof(EcaConfiguration);
                case NordatoProduct.System:
                    return typeof(SystemConfiguration);
                case NordatoProduct.TCD:
                    return typeof(TcdConfiguration);
                case NordatoProduct.TCM:
                    return typeof(TcmConfiguration);
                case NordatoProduct.TCO:
                    return typeof(TcoConfiguration);
                case NordatoProduct.TCOExcel:
                    return typeof(TcoExcelConfiguration);
                case NordatoProduct.TCOPowerPoint:
                    return typeof(TcoPowerPointConfiguration);
                case NordatoProduct.TCOWord:
                    return typeof(TcoWordConfiguration);
                case NordatoProduct.TMC:
                    return typeof(TmcConfiguration);
                case NordatoProduct.TMI:
                    return typeof(TmiConfiguration);
                case NordatoProduct.TMS:
                    return typeof(TmsConfiguration);
                default:
                    // The message uses the enum's string form, which for an undefined value is its
                    // number.
                    throw new DtoException(string.Format("Could not determine a Configuration Type for Product {0}", product));
            }
        }
    }
}
