using Nordato.Domain.Types;
using Nordato.Domain.Types.Api.ProductFeatures;
using Nordato.Domain.Types.Extensions;
using Nordato.Runtime.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Nordato.Runtime.MetadataSystem
{
    /// <summary>
    /// Process-wide UI texts and limits for the metadata dialogs. The static constructor fills
    /// properties that carry DefaultValue or DefaultValueResource attributes before any member is
    /// first used, so properties without an attribute start out null.
    /// </summary>
    public static class MetadataSystemConfiguration
    {
        /// <summary>
        /// Runs once, on first access to the type, so any value set later replaces these defaults
        /// for the whole process.
        /// </summary>
        static MetadataSystemConfiguration()
        {
            DefaultValuesHelper.ApplyDefaults(typeof(MetadataSystemConfiguration));
        }

        public static string CurrentApplicationTitle { get; set; }

        public static string RequiredFieldCaptions { get; set; }

        public static string AlertDropdownSelections { get; set; }

        public static string AlertSelectionsRequiringDetails { get; set; }

        public static string DialogText { get; set; }

        public static string DropdownLabel { get; set; }

        public static string SchemaDropdownSelections { get; set; }

        public static string SchemaSelectionsRequiringDetails { get; set; }

        public static IEnumerable<JustificationUiSelectionTypesEntry> SelectionTypes { get; set; }

        public static string TextEntryLabel { get; set; }

        /// <summary>
        /// Forwards to the domain-level configuration, so a value set through either class is seen
        /// by both.
        /// </summary>
        public static string RequiredSelectionMessage
        {
            get { return Nordato.Domain.Types.MetadataSystem.MetadataSystemConfiguration.RequiredSelectionMessage; }
            set { Nordato.Domain.Types.MetadataSystem.MetadataSystemConfiguration.RequiredSelectionMessage = value; }
        }

        /// <summary>
        /// Forwards to the domain property FieldValuesCountOverMax, which is stored under a
        /// different name.
        /// </summary>
        public static string FieldValuesCountExceedsLimitMessage
        {
            get { return Nordato.Domain.Types.MetadataSystem.MetadataSystemConfiguration.FieldValuesCountOverMax; }
            set { Nordato.Domain.Types.MetadataSystem.MetadataSystemConfiguration.FieldValuesCountOverMax = value; }
        }

        /// <summary>
        /// Gets or sets the "Manage Favorites" dialog ok button caption text.
        /// </summary>
        [DefaultValueResource(Key = "ManageFavoritesOkButtonText")]
        public static string ManageFavoritesOkButtonText { get; set; }

        /// <summary>
        /// Gets or sets the "Manage Favorites" dialog delete button caption text.
        /// </summary>
        [DefaultValueResource(Key = "ManageFavoritesDeleteButtonText")]
        public static string ManageFavoritesDeleteButtonText { get; set; }

        /// <summary>
        /// Gets or sets the "Manage Favorites" dialog cancel button caption text.
        /// </summary>
        [DefaultValueResource(Key = "ManageFavoritesCancelButtonText")]
        public static string ManageFavoritesCancelButtonText { get; set; }

        /// <summary>
        /// Gets or sets the "Manage Favorites" dialog rename button caption text.
        /// </summary>
        [DefaultValueResource(Key = "ManageFavoritesRenameButtonText")]
        public static string ManageFavoritesRenameButtonText { get; set; }

        /// <summary>
        /// Gets or sets the "Manage Favorites" dialog "Name" column caption.
        /// </summary>
        [DefaultValueResource(Key = "ManageFavoritesNameColumnText")]
        public static string ManageFavoritesNameColumnText { get; set; }

        /// <summary>
        /// Gets or sets the "Manage Favorites" dialog dialog title text.
        /// </summary>
        [DefaultValueResource(Key = "ManageFavoritesDialogTitleText")]
        public static string ManageFavoritesDialogTitleText { get; set; }

        /// <summary>
        /// Gets or sets the "Manage Favorites" dialog favorite button text.
        /// </summary>
        [DefaultValueResource(Key = "ManageFavoritesMenuText")]
        public static string ManageFavoritesMenuText { get; set; }

        /// <summary>
        /// Gets or sets the caption shown atop the dialog used when adding a new Favorite.
        /// </summary>
        [DefaultValueResource(Key = "AddFavoriteDialogTitleText")]
        public static string AddFavoriteDialogTitleText { get; set; }

        /// <summary>
        /// Gets or sets the caption displayed above the Favorites text entry box when
        /// adding a new Favorite.
        /// </summary>
        [DefaultValueResource(Key = "AddFavoriteInstructionText")]
        public static string AddFavoriteInstructionText { get; set; }

        /// <summary>
        /// Gets or sets the text displayed on the Add Favorite button once the total 
        /// allowed Favorites has been reached.
        /// 
        /// Clicking on an enabled Add Favorite button causes a dialog to be displayed
        /// allowing the user to assign a new name to the Favorite.
        /// </summary>
        [DefaultValueResource(Key = "AddFavoriteMenutText")]
        public static string AddFavoriteMenutText { get; set; }

        /// <summary>
        /// Gets or sets whether or not the corresponding UI uses a flag icon to replace the
        /// Favorites dropdown or if a flag icon precedes the dropdown.
        /// 
        /// TRUE: flag icon replaces the Favorites dropdown.
        /// FALSE (default): the Favorites dropdown is preceded by a flag icon.
        /// </summary>
        [DefaultValue(false)]
        public static bool FavoriteIsEnabledIcon { get; set; }

        /// <summary>
        /// Gets or sets whether or not the current system uses a Control Style that
        /// will cause title font size, subtitle font size, and heading font size to
        /// be ignored.
        /// 
        /// Generally a TRUE value comes from a corresponding configuration setting.
        /// </summary>
        [DefaultValue(false)]
        public static bool AllowControlStyles { get; set; }

        /// <summary>
        /// Gets or sets the separator text that appears between the down arrow and the
        /// individual Favorite text on the FavoriteEditBox.
        /// </summary>
        [DefaultValueResource(Key = "FavoriteMenuSeparatorText")]
        public static string FavoriteMenuSeparatorText { get; set; }

        /// <summary>
        /// Gets or sets whether or not the caption and icon for the current product
        /// are displayed or allowed to be displayed.
        /// </summary>
        [DefaultValue(false)]
        public static bool HideDefaultBranding { get; set; }

        /// <summary>
        /// Gets the maximum number of Favorites that may exist in the current system.
        /// </summary>
        [DefaultValue(8)]
        public static int MaximumAllowedFavorites { get; set; }

        /// <summary>
        /// Gets or sets the text displayed atop the definition text area.
        /// </summary>
        [DefaultValueResource(Key = "ManageFavoritesInstructionText")]
        public static string ManageFavoritesInstructionText { get; set; }

        /// <summary>
        /// Gets or sets the select type dialog ok button caption.
        /// </summary>
        [DefaultValueResource(Key = "SelectDialogOkButtonText")]
        public static string SelectDialogOkButtonText { get; set; }

        /// <summary>
        /// Gets or sets the select type dialog cancel button caption.
        /// </summary>
        [DefaultValueResource(Key = "SelectDialogCancelButtonText")]
        public static string SelectDialogCancelButtonText { get; set; }

        /// <summary>
        /// Gets or sets the show descriptions check box caption.
        /// </summary>
        [DefaultValueResource(Key = "ShowDescriptionsCommandCaption")]
        public static string ShowDescriptionsCommandCaption { get; set; }

        /// <summary>
        /// Gets or sets the explanation text in new marking name dialog title.
        /// </summary>
        [DefaultValueResource(Key = "AddingFavoriteWindowTitle")]
        public static string AddingFavoriteWindowTitle { get; set; }

        /// <summary>
        /// Gets or sets the explanation text for when a new marking's name property
        /// is already in use by one of the existing Favorites.
        /// </summary>
        [DefaultValueResource(Key = "MatchesExistingFavoriteNameErrorMessage")]
        public static string MatchesExistingFavoriteNameErrorMessage { get; set; }

        /// <summary>
        /// Gets or sets the prompt dialog ok button caption.
        /// </summary>
        [DefaultValueResource(Key = "PrompDialogOkButtonText")]
        public static string PrompDialogOkButtonText { get; set; }

        /// <summary>
        /// Gets or sets the prompt dialog yes button caption.
        /// </summary>
        [DefaultValueResource(Key = "PromptDialogYesButtonText")]
        public static string PromptDialogYesButtonText { get; set; }

        /// <summary>
        /// Gets or sets the prompt dialog no button caption.
        /// </summary>
        [DefaultValueResource(Key = "PromptDialogNoButtonText")]
        public static string PromptDialogNoButtonText { get; set; }

        /// <summary>
        /// Gets or sets the prompt dialog cancel button caption.
        /// </summary>
        [DefaultValueResource(Key = "PromptDialogCancelButtonText")]
        public static string PromptDialogCancelButtonText { get; set; }

        /// <summary>
        /// Gets or sets the prompt dialog apply button caption.
        /// </summary>
        [DefaultValueResource(Key = "PromptDialogApplyButtonText")]
        public static string PromptDialogApplyButtonText { get; set; }

        /// <summary>
        /// Gets or sets the prompt dialog title text.
        /// </summary>
        [DefaultValueResource(Key = "PromptDialogTitleText")]
        public static string PromptDialogTitleText { get; set; }

        /// <summary>
        /// Gets or sets the prompt dialog save anyway ok button caption.
        /// </summary>
        [DefaultValueResource(Key = "PromptDialogSaveAnywayButtonText")]
        public static string PromptDialogSaveAnywayButtonText { get; set; }

        /// <summary>
        /// Gets or sets the prompt dialog return button caption.
        /// </summary>
        [DefaultValueResource(Key = "PromptDialogReturnButtonText")]
        public static string PromptDialogReturnButtonText { get; set; }

        /// <summary>
        /// Gets or sets the default entry for the Help header on the expander button
        /// and the drop-downs triggered by the expander button.
        /// </summary>
        [DefaultValueResource(Key = "HelpMenuHeaderText")]
        public static string HelpMenuHeaderText { get; set; }

        /// <summary>
        /// Gets or sets the default value for the Config header on the Help expander button
        /// drop-downs.
        /// </summary>
        [DefaultValueResource(Key = "ConfigMenuHeaderText")]
        public static string ConfigMenuHeaderText { get; set; }

        /// <summary>
        /// Never handed out as null; the getter creates a placeholder when none is set.
        /// </summary>
        static Nordato.Domain.Types.IHelpUrlSource helpUrls;

        /// <summary>
        /// Assigning null makes the next read install a fresh EmptyHelpUrls, so callers always
        /// receive a source. The lock is taken on the type object.
        /// </summary>
        public static Nordato.Domain.Types.IHelpUrlSource HelpUrls
        {
            get
            {
                lock (typeof(MetadataSystemConfiguration))
                    return helpUrls != null
                        ? helpUrls
                        : (helpUrls = new EmptyHelpUrls());
            }
            set
            {
                lock (typeof(MetadataSystemConfiguration))
                    helpUrls = value;
            }
        }

        /// <summary>
        /// This title and the button captions below are read-only aliases of the prompt dialog
        /// texts; changing the prompt texts changes these too.
        /// </summary>
        public static string UpgradeDowngradeAlertDialogTitle
        {
            get { return PromptDialogTitleText; }
        }

        public static string UpgradeDowngradeAlertDialogOkButtonText
        {
            get { return PrompDialogOkButtonText; }
        }

        public static string UpgradeDowngradeAlertDialogYesButtonText
        {
            get { return PromptDialogYesButtonText; }
        }

        public static string UpgradeDowngradeAlertDialogNoButtonText
        {
            get { return PromptDialogNoButtonText; }
        }

        [DefaultValueResource(Key = "ConflictedFieldsExplanationText")]
        public static string ConflictedFieldsExplanationText { get; set; }
        #region Nested type: EmptyHelpUrls

        /// <summary>
        /// Returns null for every key and discards every set.
        /// </summary>
        class EmptyHelpUrls : IHelpUrlSource
        {
            public Uri this[string key]
            {
                get { return null; }
                set { }
            }
        }
        #endregion
    }
}
