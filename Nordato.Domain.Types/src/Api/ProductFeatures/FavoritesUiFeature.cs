using System.Runtime.Serialization;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
    /// <summary>Favorites UI settings
    /// </summary>
    [ConfigurationFeature("aa15489d-41a4-4491-a0a2-af48f07a69ed",
                              "FavoritesUi",
                              "Favorites UI",
                              typeof(FavoritesFeatureGroup),
                              20)]
    [SupportedProduct(NordatoProduct.TcoExcel, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoPowerpoint, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoWord, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.Tcd, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.Tmc, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.MasterFeature, ConfigurationVersion.V1)]
    [LicensedFeature(new[] { NordatoProduct.TcoExcel, NordatoProduct.TcoPowerpoint, NordatoProduct.TcoWord, NordatoProduct.Tcd, NordatoProduct.Tmc }, "7e538435-c253-49e1-9e96-4a31f459b21e")]

    [DataContract(Namespace = DataContracts.DataNamespace)]
    public class FavoritesUiFeature : FeatureSummary
    {
        /// <summary>Add To Favorites Dialog Preamble.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("6027c1e1-e034-4f1d-88a9-9fe461f626e0",
                                  ConfigurationSettingType.Multilingual,
                                  "AddFavoriteDialogPreamble",
                                  50)]
        [ConfigurationFeatureSettingDefaults("Add Favorite Dialog Preamble","Add Favorite Dialog Preamble", "Please name this favorite.")]
        public string AddFavoriteDialogPreamble { get; set; }

        /// <summary>Title of the Add To Favorites Dialog Title.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("a0ffa162-22d1-4a8c-98a1-93f412fb202a",
                                  ConfigurationSettingType.Multilingual,
                                  "AddFavoriteDialogTitle",
                                  40)]
        [ConfigurationFeatureSettingDefaults("Add Favorite Dialog Title","Add Favorite Dialog Title", "Add Favorite")]
        public string AddFavoriteDialogTitle { get; set; }

        /// <summary>Text displayed on the Delete Button of the Favorites Manager Dialog.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("c4e9bc92-eb36-428e-94b8-a446f0b845d9",
                                  ConfigurationSettingType.Multilingual,
                                  "FavoritesManagerDialogDeleteButtonText",
                                  80)]
        [ConfigurationFeatureSettingDefaults("Favorites Manager Dialog Delete Button Text","Text displayed on Delete Button of Favorites Manager Dialog", "Delete")]
        public string FavoritesManagerDialogDeleteButtonText { get; set; }

        /// <summary>Text displayed on the Name Column of the Favorites List of the Favorites Manager Dialog.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("0308cc19-f401-4c7d-bd05-9e27d0604575",
                                  ConfigurationSettingType.Multilingual,
                                  "FavoritesManagerDialogNameColumnText",
                                  70)]
        [ConfigurationFeatureSettingDefaults("New Favorite Hint Text","Text displayed on Name Column of Favorites Manager Dialog", "Name")]
        public string FavoritesManagerDialogNameColumnText { get; set; }

        /// <summary>Text displayed on the Rename Button of the Favorites Manager Dialog.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("2662d284-4f12-4f8e-a9d4-e30c370cb146",
                                  ConfigurationSettingType.Multilingual,
                                  "FavoritesManagerDialogRenameButtonText",
                                  90)]
        [ConfigurationFeatureSettingDefaults("Favorites Manager Dialog Rename Button Text","Text displayed on Rename Button of Favorites Manager Dialog", "Rename")]
        public string FavoritesManagerDialogRenameButtonText { get; set; }

        /// <summary>Text displayed as the title of the Favorites Manager Dialog.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("61c4bec8-08b4-4a3e-87bd-aa09396e24db",
                                  ConfigurationSettingType.Multilingual,
                                  "FavoritesManagerDialogTitle",
                                  60)]
        [ConfigurationFeatureSettingDefaults("Favorites Manager Dialog Title","Title of the Favorites Manager Dialog", "Favorites Manager")]
        public string FavoritesManagerDialogTitle { get; set; }

        /// <summary>Text displayed for the Add To Favorites menu item.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("41b30852-5201-489c-b714-b859e9481325",
                                  ConfigurationSettingType.Multilingual,
                                  "MenuAddToFavoritesText",
                                  10)]
        [ConfigurationFeatureSettingDefaults("Menu Add To Favorites Text","Add To Favorites text used on the menu", "Add to Favorites...")]
        public string MenuAddToFavoritesText { get; set; }

        /// <summary>Text displayed for the Manage Favorites menu item.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("f9f02bce-0e49-4e61-a620-8abe3d2b0a14",
                                  ConfigurationSettingType.Multilingual,
                                  "MenuManageFavoritesText",
                                  20)]
        [ConfigurationFeatureSettingDefaults("Menu Manage Favorites Text","Manage Favorites text used on the menu", "Manage favorites... ")]
        public string MenuManageFavoritesText { get; set; }

        /// <summary>Text displayed in the separator beteen the menu items and list of favorites.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("a09306d9-c9f7-49bb-969d-de680af10fa4",
                                  ConfigurationSettingType.Multilingual,
                                  "MenuSeparatorText",
                                  30)]
        [ConfigurationFeatureSettingDefaults("Menu Separator Text","Text used for the separator on the menu", "Favorites")]
        public string MenuSeparatorText { get; set; }

        /// <summary>Text displayed on the Advanced Selection Button in the Favorites Task Pane.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("dd144231-a38f-4a9f-a3be-a6a2b49bcd93",
                                  ConfigurationSettingType.Multilingual,
                                  "TaskPaneAdvancedSelectionButtonText",
                                  120)]
        [ConfigurationFeatureSettingDefaults("Favorites Task Pane Advanced Button Text","Text displayed on the Advanced button", "Advanced...")]
        public string TaskPaneAdvancedSelectionButtonText { get; set; }

        /// <summary>Text displayed in the Favorites Task Pane Preamble
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("060dca4a-c9ad-44c7-9db4-86b9fbe5be3a",
                                  ConfigurationSettingType.Html,
                                  "TaskPanePreamble",
                                  140)]
        [ConfigurationFeatureSettingDefaults("Favorites Task Pane Preamble Text","Text displayed at the top of the Favorites Task Pane", "")]
        public string TaskPanePreamble { get; set; }

        /// <summary>Text displayed in the Favorites Task Pane Preamble when there are no Favorites
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("c06facdd-8dc7-4970-8de8-42e651d7387f",
                                  ConfigurationSettingType.Html,
                                  "TaskPanePreambleWhenEmpty",
                                  130)]
        [ConfigurationFeatureSettingDefaults("Favorites Task Pane Preamble Text (when empty)","Text displayed at the top of the Favorites Task Pane when there are no favorites to show", "No favorites")]
        public string TaskPanePreambleWhenEmpty { get; set; }

        /// <summary>Text displayed as the tooltip on the Task Pane toggle.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("7382f273-ecbb-4afd-bc87-4ce9a0cfdcf4",
                                  ConfigurationSettingType.Multilingual,
                                  "TaskPaneToggleButtonTooltipText",
                                  110)]
        [ConfigurationFeatureSettingDefaults("Favorites Task Pane Toggle Button Tooltip Text","Text used for the Favorites Task Pane toggle", "Toggle the Favorites Task Pane...")]
        public string TaskPaneToggleButtonTooltipText { get; set; }

        /// <summary>Text displayed as the title of the tooltip on the Task Pane toggle.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("2061b7d0-a5e1-4f96-89f2-5f0f02d4201c",
                                  ConfigurationSettingType.Multilingual,
                                  "TaskPaneToggleButtonTooltipTitle",
                                  100)]
        [ConfigurationFeatureSettingDefaults("Favorites Task Pane Toggle Button Tooltip Title","Text used for the Favorites Task Pane toggle", "Favorites Task Pane")]
        public string TaskPaneToggleButtonTooltipTitle { get; set; }
    }
}
