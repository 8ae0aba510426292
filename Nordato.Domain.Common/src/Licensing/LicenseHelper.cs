/*
 * Turns signed Rhino.Licensing license strings into license DTOs and answers licensing questions
 * about the filled DTOs. Each entry point builds a LicenseValidator from the resource public key
 * and asserts authenticity, and for some entry points also validity. TransformLicense then copies
 * the validator's name, user id, expiry and type, and walks the encoded attribute dictionary.
 * Reserved keys go to the domain, additional-data and cloud-key parsers, and any other key that
 * parses as a registered product becomes a product row read by ParseFeatures. The IsLicensed
 * overloads query the result afterwards, falling back one level to a product's parent.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;
using Nordato.Common;
using Nordato.Domain.Common.Properties;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Licensing;
using Rhino.Licensing;
using log4net;

namespace Nordato.Domain.Common.Licensing
{
    public class LicenseHelper
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(LicenseHelper));

        /// <summary>
        /// Public key that every LicenseValidator in this class is built with; licenses signed with
        /// any other key fail the authenticity checks.
        /// </summary>
        private static string PublicKey
        {
            get { return Resources.PublicKey; }
        }

        public const string SeatsKey = "Seats";
        public const string EditionKey = "Edition";
        public const string FeaturesKey = "Features";
        public const string VersionKey = "Version";
        public const string LicensedDomainsKey = "LicensedDomains";
        public const string LicensedInternalDomainsKey = "LicensedInternalDomains";
        public const string CloudStorageKeys = "CloudStorageKeys";
        public const string AdditionalDataKey = "AdditionalData";
        /// <summary>
        /// ValueSeparator splits the domain lists and the cloud key list; ParseFeatures and
        /// ParseSettingFeatures split on literal ';', ':' and ',' characters that equal
        /// DictionarySeparator, KeySeparator and ValueSeparator.
        /// </summary>
        public const string ValueSeparator = ",";
        public const string KeySeparator = ":";
        public const string DictionarySeparator = ";";
        public const string CloudSeparator = "|";
        /// <summary>
        /// Control characters used in additional data: records are split on RecordSeparatorChar,
        /// key and value on GroupSeparatorChar, and list values on FieldSeparatorChar.
        /// </summary>
        public const char GroupSeparatorChar = '\u001D';
        public const char RecordSeparatorChar = '\u001E';
        public const char FieldSeparatorChar = '\u001F';

        /// <summary>
        /// All members are static; the protected constructor lets only subclasses create instances.
        /// </summary>
        protected LicenseHelper()
        {
        }

        public static License LicenseStringToDto(String licenseKey)
        {
            var licenseDto = new License();
            LicenseStringToDto(licenseDto, licenseKey);
            
            return licenseDto;
        }

        /// <summary>
        /// The password is set before parsing because CloudDecrypt needs it, together with the
        /// company and serial number that TransformLicense fills first.
        /// </summary>
        public static CloudStorageLicense LicenseStringToCloudStorageDto(String licenseKey, String password)
        {
            var licenseDto = new CloudStorageLicense { Password = password };
            LicenseStringToDto(licenseDto, licenseKey);

            return licenseDto;
        }

        public static LicenseSummary LicenseStringToSummaryDto(String licenseKey)
        {
            var licenseDto = new LicenseSummary();
            LicenseStringToDto(licenseDto, licenseKey);

            return licenseDto;
        }

        /// <summary>
        /// Returns false instead of throwing for any exception from the signature check; expiry is
        /// not asserted here.
        /// </summary>
        public static bool IsLicenseAuthentic(string licenseString)
        {
            var result = false;
            var validator = new LicenseValidator(PublicKey, licenseString);
            validator.DisableFutureChecks();

            try
            {
                validator.AssertLicenseIsAuthentic();
                result = true;
            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Same pattern as IsLicenseAuthentic but calls AssertValidLicense, and any exception,
        /// including an expired license, gives false.
        /// </summary>
        public static bool IsLicenseValid(string licenseString)
        {
            var result = false;
            var validator = new LicenseValidator(PublicKey, licenseString);
            validator.DisableFutureChecks();

            try
            {
                validator.AssertValidLicense();
                result = true;
            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Only authenticity is asserted, so an authentic but expired license is still converted;
        /// an inauthentic one throws from AuthenticateLicense, and parse errors from
        /// TransformLicense also reach the caller.
        /// </summary>
        public static void LicenseStringToDto(ILicenseSummary licenseDto, String licenseKey)
        {
            var validator = AuthenticateLicense(licenseKey);
            TransformLicense(licenseDto, licenseKey, validator);
        }

        public static LicenseValidationResult LicenseStringToLicenseResult(String licenseKey)
        {
            return LicenseStringToLicenseResult(new License(), licenseKey);
        }

        /// <summary>
        /// Outcomes: not authentic leaves both DTO properties null; authentic but not valid fills
        /// only a fresh LicenseSummary; valid fills the given DTO and exposes it as both License
        /// and LicenseSummary. Validator exceptions are swallowed, while exceptions from
        /// TransformLicense propagate.
        /// </summary>
        public static LicenseValidationResult LicenseStringToLicenseResult(ILicense licenseDto, String licenseKey)
        {
            var result = new LicenseValidationResult();
            var validator = new LicenseValidator(PublicKey, licenseKey);
            validator.DisableFutureChecks();
            try
            {
                validator.AssertLicenseIsAuthentic();
                result.IsAuthentic = true;
            }
            catch (Exception)
            {}

            // Validity is only checked once authenticity has passed, so IsValid is never true
            // while IsAuthentic is false.
            if (result.IsAuthentic)
            {
                try
                {
                    validator.AssertValidLicense();
                    result.IsValid = true;
                }
                catch (Exception)
                {}

                if (result.IsValid)
                {
                    TransformLicense(licenseDto, licenseKey, validator);

                    result.License = licenseDto;
                    result.LicenseSummary = licenseDto;
                }
                else
                {
                    // An invalid license is parsed into a summary only, so the caller does not get
                    // its features, domains or additional data.
                    var licenseSummary = new LicenseSummary();
                    TransformLicense(licenseSummary, licenseKey, validator);
                    result.LicenseSummary = licenseSummary;
                }
            }

            return result;
        }

        /// <summary>
        /// Matches product and version together; if nothing matches, it retries once with the
        /// product's direct parent, so a license for a parent product also covers its child at the
        /// same version.
        /// </summary>
        public static bool IsLicensed(License licenseDto, RegisteredProduct product, LicensedProductVersion version)
        {
            var isLicensed = licenseDto.LicensedProductVersions.Any(licensedProduct => licensedProduct.Product.Equals(product) && licensedProduct.Version.Equals(version));

            if (!isLicensed)
            {
                var parentProduct = product.GetParent();
                if (parentProduct != null)
                {
                    isLicensed = licenseDto.LicensedProductVersions.Any(licensedProduct => licensedProduct.Product.Equals(parentProduct) && licensedProduct.Version.Equals(version));
                }
            }

            return isLicensed;
        }

        /// <summary>
        /// Same parent fallback as the version overload, but any licensed version of the product
        /// counts.
        /// </summary>
        public static bool IsLicensed(License licenseDto, RegisteredProduct product)
        {
            var isLicensed = licenseDto.LicensedProductVersions.Any(licensedProduct => licensedProduct.Product.Equals(product));

            if (!isLicensed)
            {
                var parentProduct = product.GetParent();
                if (parentProduct != null)
                {
                    isLicensed = licenseDto.LicensedProductVersions.Any(licensedProduct => licensedProduct.Product.Equals(parentProduct));
                }
            }

            return isLicensed;
        }

        /// <summary>
        /// Only LicenseExpiredException is caught and logged; every other validation exception
        /// reaches the caller.
        /// </summary>
        public static void ValidateLicense(string licenseString)
        {
            try
            {
                var validator = new LicenseValidator(PublicKey, licenseString);
                validator.DisableFutureChecks();
                validator.AssertValidLicense();
            }
            catch (LicenseExpiredException ex)
            {
                Logger.Error("License expired: " + ex.Message);
            }
        }

        /// <summary>
        /// True when the product, or failing that its parent, has a feature row containing the
        /// feature.
        /// </summary>
        public static bool IsLicensed(License licenseDto, RegisteredProduct product, ProductFeature feature)
        {
            var isLicensed = licenseDto.LicensedProductFeatures.Any(licensedProduct => licensedProduct.Product.Equals(product) && licensedProduct.LicensedFeatures.Contains(feature));

            if (!isLicensed)
            {
                var parentProduct = product.GetParent();
                if (parentProduct != null)
                {
                    isLicensed = licenseDto.LicensedProductFeatures.Any(licensedProduct => licensedProduct.Product.Equals(parentProduct) && licensedProduct.LicensedFeatures.Contains(feature));
                }
            }

            return isLicensed;
        }

        /// <summary>
        /// Ignores which product carries the feature: any feature row in the license that contains
        /// it counts.
        /// </summary>
        public static bool IsLicensed(License licenseDto, ProductFeature feature)
        {
            return licenseDto.LicensedProductFeatures.Any(licensedProduct => licensedProduct.LicensedFeatures.Contains(feature));
        }

        /// <summary>
        /// featureList is a ';'-separated list of Key:Value settings, keys compared
        /// case-insensitively, unknown keys ignored. Example: "Seats:5;Features:A,B" gives five
        /// seats and features parsed from "A,B". A setting without exactly one ':' throws, and so
        /// does an empty featureList, because it splits into one empty setting. A product row is
        /// only added when the product is registered and a Version setting is present.
        /// </summary>
        public static void ParseFeatures(ILicenseSummary licenseDto, ILicense fullLicenseDto, RegisteredProduct nordatoProduct, string featureList)
        {
            var numberOfSeats = 0;
            Edition edition = null;
            IList<ProductFeature> features = null;
            LicensedProductVersion version = null;

            foreach (var setting in featureList.Split(";".ToCharArray().FirstOrDefault()))
            {                
                var features1 = setting.Split(':');
                if (features1.Length != 2)
                {
                    throw new Exception("Could not parse the license's feature dictionary.");
                }
                var settingKey = features1[0];
                var settingValue = features1[1];

                if (settingKey.Equals(VersionKey, StringComparison.CurrentCultureIgnoreCase))
                {
                    version = LicensedProductVersion.Parse(settingValue);
                }
                // Number of Seats Dto
                else if (settingKey.Equals(SeatsKey, StringComparison.CurrentCultureIgnoreCase))
                {
                    // A value that is not an integer leaves numberOfSeats at 0, which the check
                    // below rejects for non-bundable products.
                    int.TryParse(settingValue, out numberOfSeats);
                }
                // If edition is defined parse, otherwise leave null.
                else if (settingKey.Equals(EditionKey, StringComparison.CurrentCultureIgnoreCase))
                {
                    edition = ParseEdition(settingValue);
                }
                else if (settingKey.Equals(FeaturesKey, StringComparison.CurrentCultureIgnoreCase))
                {
                    features = ParseSettingFeatures(settingValue);
                }
            }

            // A non-bundable licensable product must carry a non-zero seat count, or the whole
            // license fails to parse.
            if (ProductFeatureList.LicensableProducts.Where(a => !a.IsBundable).ToList().FirstOrDefault(x => x.Product.Equals(nordatoProduct)) != null &&
                numberOfSeats == 0)
            {
                throw new Exception("Could not parse the license's feature dictionary");
            }

            if (nordatoProduct != null && nordatoProduct.IsRegistered && version != null)
            {
                // Adds the edition's default features to the same list object that is later stored
                // in the feature row, so the row includes them.
                FillInMissingEditionFeatures(edition, nordatoProduct, version, features);

                // Single throws unless exactly one licensable edition equals the parsed edition.
                var isEditionObsolete = EditionList.LicensableEditions.Single(x => x.Edition.Equals(edition)).IsObsolete;
                var licenseDtoRow = new LicensedProduct
                {
                    Product = nordatoProduct,
                    Seats = numberOfSeats,
                    Version = version,
                    Edition = edition,
                    IsEditionObsolete = isEditionObsolete
                };
                licenseDto.LicensedProductVersions.Add(licenseDtoRow);

                // Summary-only DTOs get no feature rows; only a full ILicense records features.
                if (fullLicenseDto != null)
                {
                    var featureRow = new LicensedProductFeatures
                    {
                        Product = nordatoProduct,
                        LicensedFeatures = features
                    };
                    fullLicenseDto.LicensedProductFeatures.Add(featureRow);
                }
            }
        }

        /// <summary>
        /// Returns null when there is no additional data or the key is absent.
        /// </summary>
        public static string AdditionalDataAsString(ILicense licenseDto, string additionalDataKey)
        {
            string result = null;
            if (licenseDto.AdditionalData != null && licenseDto.AdditionalData.ContainsKey(additionalDataKey))
            {
                result = licenseDto.AdditionalData[additionalDataKey];
            }
            return result;
        }

        /// <summary>
        /// Splits the stored value on FieldSeparatorChar; a missing key or an empty value gives an
        /// empty list, never null.
        /// </summary>
        public static IList<string> AdditionalDataAsCollection(ILicense licenseDto, string additionalDataKey)
        {
            var result = new List<string>();
            if (licenseDto.AdditionalData != null && licenseDto.AdditionalData.ContainsKey(additionalDataKey))
            {
                string value = licenseDto.AdditionalData[additionalDataKey];
                if (!String.IsNullOrEmpty(value))
                {
                    result.AddRange(value.Split(FieldSeparatorChar).ToList());
                }
            }

            return result;
        }

        #region helper functions

        /// <summary>
        /// Splits on ',' and keeps only non-empty names that ProductFeature.IsDefined accepts, so
        /// unknown feature names are dropped silently instead of failing the license.
        /// </summary>
        internal static IList<ProductFeature> ParseSettingFeatures(string featureListString)
        {
            var features = new List<ProductFeature>();
            foreach (var feature in featureListString.Split(','))
            {
                if (!String.IsNullOrEmpty(feature) && ProductFeature.IsDefined(feature))
                {
                    features.Add(ProductFeature.Parse(feature));
                }
            }

            return features;
        }

        /// <summary>
        /// The decoded value holds records separated by RecordSeparatorChar, each key and value
        /// joined by GroupSeparatorChar. Records without exactly two parts are skipped, and a
        /// repeated key throws from Dictionary.Add. AdditionalData is replaced only when at least
        /// one record was read.
        /// </summary>
        public static void ParseAdditionalData(KeyValuePair<string, string> kvp, ILicense fullLicenseDto)
        {
            var value =  Decrypt(kvp.Value);
            if (fullLicenseDto != null && !string.IsNullOrEmpty(value))
            {
                var additionalData = new Dictionary<string, string>();
                foreach (var recordString in value.Split(RecordSeparatorChar).ToList())
                {
                    var keyValuePair = recordString.Split(GroupSeparatorChar).ToList();
                    if (keyValuePair.Count == 2)
                    {
                        additionalData.Add(keyValuePair[0], keyValuePair[1]);
                    }
                }

                if (additionalData.Any())
                {
                    fullLicenseDto.AdditionalData = additionalData;
                }
            }
        }

        /// <summary>
        /// Appends each feature of the edition for this product and version that the list lacks,
        /// comparing with Equals; the caller's list is changed in place.
        /// </summary>
        private static void FillInMissingEditionFeatures(Edition edition, RegisteredProduct nordatoProduct, LicensedProductVersion version, IList<ProductFeature> features)
        {
            var editionFeatures = ProductFeatureList.ProductFeaturesForEdition(edition, nordatoProduct, version);

            foreach (var editionFeature in editionFeatures)
            {
                var hasFeature = false;
                foreach (var feature in features)
                {
                    if (feature.Equals(editionFeature))
                    {
                        hasFeature = true;
                        break;
                    }
                }

                if (!hasFeature)
                    features.Add(editionFeature);
            }
        }

        /// <summary>
        /// Builds one entry per licensed product that is also a non-bundable licensable product,
        /// e.g. a product shown as "X" with edition "Pro" and 5 seats gives "X- Pro(5 Seats) - "
        /// followed by the version value and ";"; an obsolete edition adds "(Obsolete)" after its
        /// name, and a missing edition omits that part.
        /// </summary>
        private static String SetLicenseDescription(ILicenseSummary licenseSummary)
        {
            var licenseDescription = new StringBuilder();

            var licensableProducts = ProductFeatureList.LicensableProducts.Where(a => !a.IsBundable).ToList();
            foreach (var licensedProduct in licenseSummary.LicensedProductVersions)
            {
                var editionName = string.Empty;
                if (licensedProduct.Edition != null)
                {
                    editionName = String.Format(licensedProduct.IsEditionObsolete ? "- {0}(Obsolete)" : "- {0}",
                        Edition.Name(licensedProduct.Edition));
                }

                foreach (var nordatoProduct in licensableProducts)
                {
                    if (nordatoProduct.Product.Equals(licensedProduct.Product))
                    {
                        // Seats are formatted with the invariant culture, so the text does not
                        // change with the current culture.
                        licenseDescription.Append(licensedProduct.Product.GetDisplayName() + editionName + "(" + licensedProduct.Seats.ToString(CultureInfo.InvariantCulture) + " Seats) - " + licensedProduct.Version.Value + ";");
                    }
                }
            }

            return licenseDescription.ToString();
        }

        /// <summary>
        /// Throws from AssertLicenseIsAuthentic when the signature check fails; the returned
        /// validator then exposes the license fields TransformLicense reads.
        /// </summary>
        private static LicenseValidator AuthenticateLicense(String licenseKey)
        {
            var validator = new LicenseValidator(PublicKey, licenseKey);
            validator.DisableFutureChecks();
            validator.AssertLicenseIsAuthentic();

            return validator;
        }

        /// <summary>
        /// The DTO's runtime type decides what gets filled: a summary gets only product rows, an
        /// ILicense also gets features, domains and additional data, and a CloudStorageLicense also
        /// gets cloud keys. The lists are replaced first, so earlier contents are discarded.
        /// </summary>
        private static void LicenseDictionaryToDto(ILicenseSummary licenseDto, IDictionary<String, String> dictionary)
        {
            var fullLicenseDto = licenseDto as ILicense;
            var cloudLicense = licenseDto as CloudStorageLicense;

            licenseDto.LicensedProductVersions = new List<LicensedProduct>();
            if (fullLicenseDto != null)
                fullLicenseDto.LicensedProductFeatures = new List<LicensedProductFeatures>();

            foreach (var kvp in dictionary)
            {

                // Keys are stored encoded and must be decoded before comparing with the reserved
                // key constants.
                var key = Decrypt(kvp.Key);

                if (!String.IsNullOrEmpty(key) && kvp.Value != null)
                {
                    if (key == LicensedDomainsKey)
                    {
                        ParseDomains(kvp, fullLicenseDto);
                    }
                    else if (key == LicensedInternalDomainsKey)
                    {
                        ParseInternalDomains(kvp, fullLicenseDto);
                    }
                    else if (key == AdditionalDataKey)
                    {
                        ParseAdditionalData(kvp, fullLicenseDto);
                    }
                    else if (key == CloudStorageKeys)
                    {
                        ParseCloudStorageKeys(kvp, cloudLicense);
                    }
                    else
                    {
                        // Handle unknown keys.
                        var nordatoProductParse = RegisteredProduct.Parse(key);
                        // Keys that are neither reserved nor a registered product are ignored.
                        if (nordatoProductParse.IsRegistered)
                        {
                            var value = Decrypt(kvp.Value);
                            var nordatoProduct = RegisteredProduct.Parse(key);

                            ParseFeatures(licenseDto, fullLicenseDto, nordatoProduct, value);
                        }
                    }
                }
            }

            // Checked after every product row is parsed, because the CloudStorage feature comes
            // from those rows.
            if (cloudLicense != null && !cloudLicense.IsLicensed(ProductFeature.CloudStorage))
            {
                throw new Exception("Cannot return a CloudStorageLicense for a license that does not include the CloudStorage feature.");
            }
        }

        /// <summary>
        /// The decrypted value is a ','-separated list of Type|Key pairs, e.g. "A|k1,B|k2" adds two
        /// entries; any pair without exactly one '|' throws. Nothing is read when the DTO is not a
        /// CloudStorageLicense.
        /// </summary>
        private static void ParseCloudStorageKeys(KeyValuePair<String, String> kvp, CloudStorageLicense cloudLicense)
        {
            if (cloudLicense != null)
            {
                var cloudKeys = CloudDecrypt(kvp.Value, cloudLicense).Split(ValueSeparator.ToCharArray().FirstOrDefault());
                foreach (var pair in cloudKeys.ToList())
                {
                    var cloudKey = pair.Split(CloudSeparator.ToCharArray());
                    if (cloudKey.Length != 2)
                    {
                        throw new Exception("Could not parse the license's CloudStorage dictionary.");
                    }
                    var type = CloudStorageType.Parse(cloudKey[0]);
                    var key = type.Value;

                    // Fill the dictionary in the dto with this serializable value
                    cloudLicense.CloudKeys.Add(type, cloudKey[1]);
                }
            }
        }

        /// <summary>
        /// Each domain is lowercased and passed through CryptoHelper.GetSha1Hash, so this list
        /// holds those results rather than the domain text; an empty value still yields one entry,
        /// made from the empty string.
        /// </summary>
        private static void ParseInternalDomains(KeyValuePair<String, String> kvp, ILicense fullLicenseDto)
        {
            var internalDomainsString = Decrypt(kvp.Value);

            if (fullLicenseDto != null)
            {
                var renewalDomain = internalDomainsString.Split(ValueSeparator.ToCharArray().FirstOrDefault());
                fullLicenseDto.LicensedInternalDomains = new List<string>();

                foreach (var domain in renewalDomain)
                {
                    fullLicenseDto.LicensedInternalDomains.Add(CryptoHelper.GetSha1Hash(domain.ToLowerInvariant()));
                }
            }
        }

        /// <summary>
        /// Unlike internal domains, these are kept as plain text and left unchanged when the
        /// decoded value is empty.
        /// </summary>
        private static void ParseDomains(KeyValuePair<String, String> kvp, ILicense fullLicenseDto)
        {
            var domainsString = Decrypt(kvp.Value);

            if (fullLicenseDto != null && !String.IsNullOrEmpty(domainsString))
            {
                fullLicenseDto.LicensedDomains = domainsString.Split(ValueSeparator.ToCharArray().FirstOrDefault()).ToList();
            }
        }

        /// <summary>
        /// A value that parses to a non-empty GUID is parsed as an edition id; any other value is
        /// matched against each licensable edition's description or name, and null is returned when
        /// nothing matches.
        /// </summary>
        private static Edition ParseEdition(string settingValue)
        {
            Edition edition = null;
            Guid guid;
            Guid.TryParse(settingValue, out guid);
            if (guid == Guid.Empty)
            {
                foreach (var item in EditionList.LicensableEditions)
                {
                    if (settingValue == item.Description || settingValue == Edition.Name(item.Edition))
                    {
                        edition = item.Edition;
                        break;
                    }
                }
            }
            else
            {
                edition = Edition.Parse(settingValue);
            }
            return edition;
        }

        /// <summary>
        /// Decodes an XmlConvert-encoded name and then applies RestoreArraySize; every dictionary
        /// key and most values pass through here.
        /// </summary>
        private static String Decrypt(string s)
        {
            return XmlConvert.DecodeName(s).RestoreArraySize();
        }

        /// <summary>
        /// Decryption depends on the DTO's password, company and serial number, so these must be
        /// set before the cloud keys are parsed.
        /// </summary>
        private static String CloudDecrypt(string s, CloudStorageLicense cloudLicense)
        {
            return CloudKeyDeliveryHelper.Decrypt(XmlConvert.DecodeName(s), cloudLicense.Password, cloudLicense.Company, cloudLicense.SerialNumber);
        }

        /// <summary>
        /// Company and SerialNumber are set before the attribute dictionary is parsed because
        /// CloudDecrypt reads them, and Description is built last because it reads the product rows
        /// that parsing creates.
        /// </summary>
        private static void TransformLicense(ILicenseSummary licenseDto, String licenseKey, LicenseValidator validator)
        {
            licenseDto.Company = validator.Name;
            licenseDto.SerialNumber = validator.UserId;
            licenseDto.ExpirationDate = validator.ExpirationDate;

            // LicenseType.None and unmapped types leave the DTO's LicenseType unchanged.
            switch (validator.LicenseType)
            {
                case LicenseType.None:
                    break;
                case LicenseType.Trial:
                    licenseDto.LicenseType = NordatoLicenseType.Trial;
                    break;
                case LicenseType.Standard:
                    licenseDto.LicenseType = NordatoLicenseType.Standard;
                    break;
                default:
                    break;
            }

            LicenseDictionaryToDto(licenseDto, validator.LicenseAttributes);

            licenseDto.LicenseString = licenseKey;

            licenseDto.Description = SetLicenseDescription(licenseDto);
        }

        #endregion
    }
}
