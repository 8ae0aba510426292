/*
 * Declares the always-on Help feature: an enable flag, a default help address and per-topic
 * addresses that may be absolute or relative to the default. The nested HelpUrlSource wraps a
 * HelpFeature instance and resolves a topic key by reflection to the property named key plus
 * "Url". It falls back to the default address when the key is blank or unknown, or when the value
 * found is empty. EmptyHelpUrlSource answers null for every key. Renaming any *Url property
 * silently breaks lookups by its old key.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Reflection;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
    [ConfigurationFeature( "d1679f56-affa-4267-86a5-e55e8720b921", "Help", "Help", typeof(HelpSettingsFeatureGroup), 10, isAlwaysOn:true)]
    [SupportedProduct(NordatoProduct.TcoExcel)]
    [SupportedProduct(NordatoProduct.TcoPowerpoint)]
    [SupportedProduct(NordatoProduct.TcoWord)]
    [SupportedProduct(NordatoProduct.Tcd)]
    [SupportedProduct(NordatoProduct.Tmc)]
    [SupportedProduct( NordatoProduct.MasterFeature )]
    [DataContract( Namespace = DataNamespaceProvider.NAMESPACE )]
    public class HelpFeature : FeatureSummary
    {
        /// <summary>
        /// Reads the parent's property values on every access, so later changes to the HelpFeature
        /// show up without building a new source. It never looks at IsEnabled.
        /// </summary>
        public class HelpUrlSource : IHelpUrlSource
        {
            private readonly HelpFeature parent;

            public HelpUrlSource(HelpFeature parent)
            {
                this.parent = parent;
            }

            /// <summary>
            /// Only an absolute DefaultUrl counts. A null, blank, relative or malformed value makes
            /// TryCreate fail and leaves the result null.
            /// </summary>
            public Uri Default
            {
                get
                {
                    Uri uri;
                    Uri.TryCreate(parent.DefaultUrl, UriKind.Absolute, out uri);
                    return uri;
                }
            }

            /// <summary>
            /// Example: the key "PolicyAlerts" finds PolicyAlertsUrl, while a blank key becomes
            /// "Default" and so reads DefaultUrl itself. GetProperty is case-sensitive and searches
            /// the runtime type. A key such as "policyalerts", a key with no matching public
            /// property, or a property that is not a string all leave helpUrlString null, and the
            /// result falls back to Default.
            /// </summary>
            public Uri this[string key]
            {
                get
                {
                    String helpUrlString = null;
                    if (String.IsNullOrWhiteSpace(key))
                    {
                        key = "Default";
                    }

                    var prop = parent.GetType().GetProperty(key + "Url");
                    if (prop != null)
                    {
                        helpUrlString = prop.GetValue(parent, null) as string;
                    }
                    return GetHelpUri(helpUrlString, Default);
                }

                // Addresses change only through the HelpFeature properties; this setter rejects
                // every assignment.
                set
                {
                    throw new NotSupportedException();
                }
            }

            /// <summary>
            /// A blank input returns defaultUri unchanged, and an absolute address is returned as
            /// is. A relative address is resolved against defaultUri: with a base path ending in
            /// /help/index, "#addfavorite" keeps that path and adds the fragment, while "faq"
            /// replaces the last segment, giving /help/faq. Text that cannot be parsed, or a
            /// relative address with a null defaultUri, returns null.
            /// </summary>
            public static Uri GetHelpUri(String helpUriString, Uri defaultUri)
            {
                Uri outUri;

                if (String.IsNullOrWhiteSpace( helpUriString ))
                {
                    return defaultUri;
                }

                if (Uri.TryCreate(helpUriString, UriKind.RelativeOrAbsolute, out outUri))
                {
                    if (outUri != null && outUri.IsAbsoluteUri)
                    {
                        return outUri;
                    }
                    else
                    {
                        Uri uri;
                        if (Uri.TryCreate(defaultUri, outUri, out uri))
                        {
                            return uri;
                        }
                    }
                }
                return null;
            }
        }


        /// <summary>
        /// Every key yields null, and assigned values are discarded without error, in contrast to
        /// HelpUrlSource's throwing setter.
        /// </summary>
        public class EmptyHelpUrlSource : IHelpUrlSource
        {
            public Uri this[string key]
            {
                get
                {
                    return null;
                }
                set
                {

                }
            }
        }

        /// <summary>
        /// Declared first, although its number is 60. The topic defaults are fragments such as this
        /// one, which GetHelpUri resolves against the default address.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting( "54b2a1fb-84ec-44f3-b639-84e651cc715a",
                                      ConfigurationSettingType.String,
                                      "ManageFavoritesUrl",
                                      60 )]
        [ConfigurationFeatureSettingDefaults( "Help for 'Manage Favorites'",
                                              "Address of the help web page for 'Manage Favorites'. Relative addresses are appended to the Default Help Url",
                                              "#managefavorites",
                                              false )]
        public string ManageFavoritesUrl { get; set; }

        [DataMember]
        [ConfigurationFeatureSetting( "8d6a2b18-dbc1-4cea-9bd0-c6fc4f8ccfbf",
                                      ConfigurationSettingType.Bool,
                                      "IsEnabled",
                                      10 )]
        [ConfigurationFeatureSettingDefaults( "Is Enabled",
                                              "Enable/disable Help",
                                              "false",
                                              false )]
        public bool IsEnabled { get; set; }

        /// <summary>
        /// The default is a $res:HelpURL$ token rather than an address as written.
        /// HelpUrlSource.Default yields a Uri only once the stored text parses as absolute.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting( "e82638f0-fc95-481b-89b8-517088342a4b",
                                      ConfigurationSettingType.String,
                                      "DefaultUrl",
                                      20 )]
        [ConfigurationFeatureSettingDefaults( "Default Help URL",
                                              "Default web page to launch when Help is clicked. Used when other help URLs are left empty",
                                              "$res:HelpURL$",
                                              false )]
        public string DefaultUrl { get; set; }

        [DataMember]
        [ConfigurationFeatureSetting( "091d7ae0-fa83-44cf-b459-4838185e4aca",
                                      ConfigurationSettingType.String,
                                      "PolicyAlertsUrl",
                                      30 )]
        [ConfigurationFeatureSettingDefaults( "Help for 'Policy Alerts'",
                                              "Address of the help web page for 'Policy Alerts'. Relative addresses are appended to the Default Help Url",
                                              "#policyalerts",
                                              false )]
        public string PolicyAlertsUrl { get; set; }

        [DataMember]
        [ConfigurationFeatureSetting( "ff41d38f-0351-4fa6-a701-ed51f1eae013",
                                      ConfigurationSettingType.String,
                                      "MetadataSelectionUrl",
                                      40 )]
        [ConfigurationFeatureSettingDefaults( "Help for 'Metadata Selection'",
                                              "Address of the help page for 'Metadata Selection'. Relative addresses are appended to the Default Help Url",
                                              "#metadataselection",
                                              false )]
        public string MetadataSelectionUrl { get; set; }

        [DataMember]
        [ConfigurationFeatureSetting( "0ebc47a2-31a5-495b-b281-9c9467070bee",
                                      ConfigurationSettingType.String,
                                      "AddFavoriteUrl",
                                      50 )]
        [ConfigurationFeatureSettingDefaults( "Help for 'Add Favorite'",
                                              "Address of the help web page for 'Add Favorite'. Relative addresses are appended to the Default Help Url",
                                              "#addfavorite",
                                              false )]
        public string AddFavoriteUrl { get; set; }
    }
}
