/*
 * Answers whether an event, event property, event action or action parameter may be used for a
 * product, given the features a license grants, and maps product name keys to a registered product
 * and licensed version. On the first call to any public instance method,
 * InitializeLicensableProperties walks every installable EcaProductSpecification and fills four
 * LicensedFeatureContainer instances with the features each item is restricted to. The same walk
 * also builds a name lookup and a map from action ids to the single event that lists them. The
 * static helpers pull a product's granted features from a session context or license; callers pass
 * those features into the IsXLicensedForProduct checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Nordato.Common;
using Nordato.Domain.Common.Extensions;
using Nordato.Domain.Common.Template.Context;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.Licensing
{
    public class LicensedFeatureManager
    {
        /// <summary>
        /// Set only after InitializeLicensableProperties finishes its loop, so if the walk throws,
        /// the flag stays false and the next public call starts the walk again.
        /// </summary>
        private bool initialized;
        /// <summary>
        /// Keyed by the product name joined to the version description with a dot, not by the bare
        /// product name.
        /// </summary>
        private readonly Dictionary<string, LicenseProductEventInfo> nordatoProductNames = new Dictionary<string, LicenseProductEventInfo>();
        private readonly LicensedFeatureContainer licensableEventProperties = new LicensedFeatureContainer();
        private readonly LicensedFeatureContainer licensableEventActions = new LicensedFeatureContainer();
        private readonly LicensedFeatureContainer licensableEventActionParameters = new LicensedFeatureContainer();
        private readonly LicensedFeatureContainer licensableEvents = new LicensedFeatureContainer();
        /// <summary>
        /// Maps an action id to the one event that lists it, only for actions that appear in a
        /// single event and not at product level; GetActionEventDescription reads it.
        /// </summary>
        private readonly Dictionary<Guid, EventSpecification> nonSharedActionsActionEventSpecifications = new Dictionary<Guid, EventSpecification>();

        /// <summary>
        /// Per-product record of the features each item is restricted to; an item with no entry, or
        /// with an empty list, counts as unrestricted.
        /// </summary>
        public class LicensedFeatureContainer
        {
            private readonly Dictionary<NordatoProduct, Dictionary<Guid, List<ProductFeature>>> data = new Dictionary<NordatoProduct, Dictionary<Guid, List<ProductFeature>>>(); 

            /// <summary>
            /// Null features become an empty list, which still creates an entry that means
            /// unrestricted. A repeat registration for the same item and product merges and adds
            /// only the missing features: registering [A] and then [A, B] leaves [A, B], and an
            /// earlier empty entry becomes restricted once features are merged into it.
            /// </summary>
            public void RegisterFeature(Guid itemId, NordatoProduct product, IEnumerable<ProductFeature> licensedFeatures)
            {
                if(licensedFeatures == null)
                {
                    licensedFeatures = new List<ProductFeature>();
                }
                if (!data.ContainsKey(product))
                {
                    data.Add(product, new Dictionary<Guid, List<ProductFeature>>());
                }
                
                if (!data[product].ContainsKey(itemId))
                {
                    data[product].Add(itemId, new List<ProductFeature>(licensedFeatures));
                }
                else
                {
                    List<ProductFeature> list = data[product][itemId];
                    foreach(ProductFeature feature in licensedFeatures)
                    {
                        if (!list.Contains(feature))
                        {
                            list.Add(feature);
                        }
                    }
                }
            }

            /// <summary>
            /// Checks run in order: an unknown product, an unknown item or an empty restriction
            /// list allow the item; otherwise any overlap with the granted features allows it. For
            /// example, an item restricted to [CheckPolicyEvent] is denied for granted
            /// [NewMessageEvent] and allowed when CheckPolicyEvent is also granted.
            /// </summary>
            public bool IsLicensedForProduct(Guid itemId, NordatoProduct product, IEnumerable<ProductFeature> licensedFeatures)
            {
                if(!data.ContainsKey(product))
                {
                    return true;
                }

                if(!data[product].ContainsKey(itemId))
                {
                    return true;
                }

                List<ProductFeature> restrictedTo = data[product][itemId];
                if(restrictedTo.Count == 0)
                {
                    return true;
                }

                // Once restrictions exist, a null set of granted features cannot match any of
                // them, so the item is denied.
                if(restrictedTo.Any() && licensedFeatures == null)
                {
                    return false;
                }

                foreach(ProductFeature feature in restrictedTo)
                {
                    if (licensedFeatures.Contains(feature))
                    {
                        return true;
                    }
                }
                return false;
            }

        }

        /// <summary>
        /// Walks every installable product version once and fills all lookup tables; it runs lazily
        /// from the public methods.
        /// </summary>
        private void InitializeLicensableProperties()
        {
            var factory = new ProductSpecificationFactory();

            Dictionary<NordatoProduct, Dictionary<ConfigurationVersion, ProductSpecification>> allProducts = factory.GetInstallableProductSpecifications();
            List<Guid> alreadySeenActionEventSpecifications = new List<Guid>();
            // Flattens the product-to-version dictionary into its specification values and keeps
            // only the EcaProductSpecification ones.
            foreach (var ecaProductSpecification in allProducts.Keys.SelectMany(product => allProducts[product].Keys, (product, version) => allProducts[product][version]).OfType<EcaProductSpecification>())
            {

                // Records the product under its name-and-version key before any features are
                // registered for it.
                AddUpdateProductNames(ecaProductSpecification.ProductType.GetRegisteredProduct(), ecaProductSpecification.ProductName, ecaProductSpecification.ConfigurationVersion, ecaProductSpecification.Events);

                RegisterLicensableContextEventSubProperties(ecaProductSpecification);

                // Product-level actions are registered and marked seen first, so events that list
                // the same action ids never enter the single-owner map.
                if (ecaProductSpecification.EventActions != null)
                {
                    foreach (EventActionSpecification actionSpec in ecaProductSpecification.EventActions)
                    {
                        // event includes list of actions as children, but these are the shared action specs
                        RegisterLicensableEventActionFeature(ecaProductSpecification, actionSpec);
                        alreadySeenActionEventSpecifications.Add(actionSpec.Id);
                    }
                }

                
                foreach (EventSpecification eventSpec in ecaProductSpecification.Events)
                {
                    // Events with no features get no entry, and IsEventLicensedForProduct then
                    // allows them for every license.
                    if (eventSpec.ProductFeatures.Any())
                    {
                        licensableEvents.RegisterFeature(eventSpec.PredefinedValueIdForEvent, ecaProductSpecification.ProductType, eventSpec.ProductFeatures);
                    }

                    
                    // get the flattened list of all top level event properties (since some are nested) and add/cascade the events features
                    IEnumerable<EventPropertySpecification> eventSpecificationProperties = EventPropertySpecification.GetFlattenedPropertyList(eventSpec.EventProperties);
                    // Properties are registered even when their feature list is empty, which
                    // leaves them unrestricted unless another registration adds features.
                    foreach (EventPropertySpecification property in eventSpecificationProperties)
                    {
                        licensableEventProperties.RegisterFeature(property.Id, ecaProductSpecification.ProductType, property.ProductFeatures);
                    }

                    // all the actions that are not shared with an event action
                    foreach (EventActionSpecification eventActionSpecification in eventSpec.EventActions)
                    {
                        RegisterLicensableEventActionFeature(ecaProductSpecification, eventActionSpecification);
                        // For example, if events E1 and E2 both list action X, E1 records X with
                        // E1, then E2 removes it and marks X seen, so a third event cannot add it
                        // back and GetActionEventDescription(X) returns an empty string.
                        if (nonSharedActionsActionEventSpecifications.ContainsKey(eventActionSpecification.Id))
                        {

                            // means we have two events with duplicate action specs with different events. 
                            // we are concatonating those in the user interface, so lets just map the Not applicable description to all
                            nonSharedActionsActionEventSpecifications.Remove(eventActionSpecification.Id);
                            alreadySeenActionEventSpecifications.Add(eventActionSpecification.Id);
                        }
                        else if (!alreadySeenActionEventSpecifications.Contains(eventActionSpecification.Id))
                        {
                            // The first event to list an action id that has not been seen becomes
                            // its owner.
                            nonSharedActionsActionEventSpecifications.Add(eventActionSpecification.Id, eventSpec);
                        }

                    }
                }



                // get the flattened list of all top level (not inside events) event properties (since some are nested) and add/cascade the events features
                // note: Website event properties are at the product level, not inside events.
                IEnumerable<EventPropertySpecification> productSpecificationProperties = EventPropertySpecification.GetFlattenedPropertyList(ecaProductSpecification.EventProperties);
                foreach (EventPropertySpecification property in productSpecificationProperties)
                {
                    licensableEventProperties.RegisterFeature(property.Id, ecaProductSpecification.ProductType, property.ProductFeatures);
                }
            }

            initialized = true;
        }

        /// <summary>
        /// Builds a ContextEventPropertySpecification limited to this one product and registers
        /// only sub-properties that carry at least one feature; null entries and those without
        /// features get no entry here.
        /// </summary>
        private void RegisterLicensableContextEventSubProperties(EcaProductSpecification ecaSpec)
        {
            List<EcaProductSpecification> filter = new List<EcaProductSpecification>();
            filter.Add(ecaSpec);
            var contextEventProperty = new ContextEventPropertySpecification(filter);
            foreach (EventPropertySpecification property in contextEventProperty.SubProperties)
            {
                if (property != null && property.ProductFeatures != null && property.ProductFeatures.Any())
                {
                    licensableEventProperties.RegisterFeature(property.Id, ecaSpec.ProductType, property.ProductFeatures);
                }
            }
        }


        /// <summary>
        /// Registers the action and each of its parameters under the product type, each with its
        /// own feature list, so an action and its parameters are licensed separately.
        /// </summary>
        private void RegisterLicensableEventActionFeature(EcaProductSpecification ecaSpec, EventActionSpecification evtAct)
        {
            licensableEventActions.RegisterFeature(evtAct.Id, ecaSpec.ProductType, evtAct.ProductFeatures);
            foreach (ParameterSpecification actionParameter in evtAct.Parameters)
            {
                licensableEventActionParameters.RegisterFeature(actionParameter.Id, ecaSpec.ProductType, actionParameter.ProductFeatures);
            }
        }

        /// <summary>
        /// Adds an entry under productName + "." + the version's description, storing the
        /// registered product, the licensed version derived from the configuration version, and a
        /// copy of the events list. For name "N" and a version described as "V", the key is "N.V".
        /// </summary>
        private void AddUpdateProductNames(RegisteredProduct product, string productName, ConfigurationVersion version, IEnumerable<EventSpecification> events)
        {
            if (!nordatoProductNames.ContainsKey(productName))
            {
                LicensedProductVersion licensedProductVersion = version.GetLicensedVersionFromProductVersion();
                nordatoProductNames.Add(productName + "." + version.GetDescription(), new LicenseProductEventInfo(product, licensedProductVersion, new List<EventSpecification>(events)));
            }
        }

        /// <summary>
        /// Triggers initialization even for a null name, then returns null for a null or unknown
        /// key; the key must use the name-dot-version form that AddUpdateProductNames builds.
        /// </summary>
        public RegisteredProduct GetProductFromProductName(string productName)
        {
            if (!initialized)
            {
                InitializeLicensableProperties();
            }

            if (productName == null)
            {
                return null;
            }

            return nordatoProductNames.ContainsKey(productName) ? nordatoProductNames[productName].Product : null;
        }

        /// <summary>
        /// Same lookup as GetProductFromProductName, but it returns only the licensed version.
        /// </summary>
        public LicensedProductVersion GetProductVersionFromProductName(string productName)
        {
            if (!initialized)
            {
                InitializeLicensableProperties();
            }

            if (productName == null)
            {
                return null;
            }

            return nordatoProductNames.ContainsKey(productName) ? nordatoProductNames[productName].ProductVersion : null;
        }

        /// <summary>
        /// Same lookup again, returning the whole stored entry with product, version and events.
        /// </summary>
        public LicenseProductEventInfo GetProductAndVersionFromProductName(string productName)
        {
            if (!initialized)
            {
                InitializeLicensableProperties();
            }

            if (productName == null)
            {
                return null;
            }

            return nordatoProductNames.ContainsKey(productName) ? nordatoProductNames[productName] : null;
        }

        /// <summary>
        /// Ensures initialization, then applies the LicensedFeatureContainer.IsLicensedForProduct
        /// rules to the event property table.
        /// </summary>
        public bool IsEventPropertyLicensedForProduct(Guid eventPropertyId, NordatoProduct product, IEnumerable<ProductFeature> licensedFeatures)
        {
            if (!initialized)
            {
                InitializeLicensableProperties();
            }
            return licensableEventProperties.IsLicensedForProduct(eventPropertyId, product, licensedFeatures);
        }

        public bool IsEventLicensedForProduct(Guid eventId, NordatoProduct product, IEnumerable<ProductFeature> licensedFeatures)
        {
            if (!initialized)
            {
                InitializeLicensableProperties();
            }
            return licensableEvents.IsLicensedForProduct(eventId, product, licensedFeatures);
        }

        public bool IsEventActionLicensedForProduct(Guid eventActionId, NordatoProduct product, IEnumerable<ProductFeature> licensedFeatures)
        {
            if (!initialized)
            {
                InitializeLicensableProperties();
            }
            return licensableEventActions.IsLicensedForProduct(eventActionId, product, licensedFeatures);
        }

        public bool IsEventActionParameterLicensedForProduct(Guid parameterId, NordatoProduct product, IEnumerable<ProductFeature> licensedFeatures)
        {
            if (!initialized)
            {
                InitializeLicensableProperties();
            }
            return licensableEventActionParameters.IsLicensedForProduct(parameterId, product, licensedFeatures);
        }

        /// <summary>
        /// Returns the owning event's Description for an action listed by exactly one event, and an
        /// empty string for shared, product-level or unknown action ids.
        /// </summary>
        public string GetActionEventDescription(Guid actionEventSpecId)
        {
            string answer = string.Empty;
            if (!initialized)
            {
                InitializeLicensableProperties();
            }
            if (nonSharedActionsActionEventSpecifications.ContainsKey(actionEventSpecId))
            {
                answer = nonSharedActionsActionEventSpecifications[actionEventSpecId].Description;
            }
            return answer;
        }


        /// <summary>
        /// Returns an empty list if there are no product features to work with
        /// </summary>
        public static IEnumerable<ProductFeature> GetLicensedProductFeaturesForProductFromSessionContext(NordatoProduct product, ISessionContext context)
        {
            if (context == null || context.License == null)
            {
                return new List<ProductFeature>();
            }
            // The product is converted with GetRegisteredProduct before comparing, and the first
            // matching license entry supplies the features.
            LicensedProductFeatures licensedProductFeatures = context.License.LicensedProductFeatures.FirstOrDefault(
                v => v.Product.Equals(product.GetRegisteredProduct()));

            return licensedProductFeatures == null ? new List<ProductFeature>() : licensedProductFeatures.LicensedFeatures;
        }

        /// <summary>
        /// Returns an empty list if there are no product features to work with
        /// </summary>
        public static IEnumerable<ProductFeature> GetLicensedProductFeaturesForProductFromLicense(RegisteredProduct product, License license)
        {
            if (license == null)
            {
                return new List<ProductFeature>();
            }

            // If the license lists the product more than once, the first matching entry wins.
            LicensedProductFeatures licensedProductFeatures = license.LicensedProductFeatures.FirstOrDefault(
                v => v.Product.Equals(product));

            return licensedProductFeatures == null ? new List<ProductFeature>() : licensedProductFeatures.LicensedFeatures;
        }
    }

    /// <summary>
    /// Value holder returned by GetProductAndVersionFromProductName; Events is the list copy made
    /// in AddUpdateProductNames, and the public setters let callers replace any part.
    /// </summary>
    public class LicenseProductEventInfo
    {
        public LicenseProductEventInfo(RegisteredProduct product, LicensedProductVersion version, List<EventSpecification> events)
        {
            Product = product;
            ProductVersion = version;
            Events = events;
        }

        public RegisteredProduct Product { get; set;  }
        public LicensedProductVersion ProductVersion { get; set;  }
        public List<EventSpecification> Events { get; set; }
    }
}
