/*
 * Declares the Watched Folders configuration feature for the Tcd product in
 * FileWatcherSettingsFeatureGroup. It holds a folder name string and a switch that says whether
 * sub-folders are included. The Tcd add-in features pass null as the last ConfigurationFeature
 * argument, but this one passes an identifier string there.
 */
using System;
using System.Runtime.Serialization;
using Nordato.Domain.Types.Serialization;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
    /// <summary>
    /// This feature defines a collection of folders that will be watched by the TCD Add-In
    /// </summary>
    [ConfigurationFeature(
        "31fc2473-c864-4c42-a0fb-1dba162077b1",
        "WatchedFolder",
        "Watched Folders",
        typeof(FileWatcherSettingsFeatureGroup),
        30,
        true,
        "496dc583-dc8b-4331-b373-3e89884fb0fa"
        )]
    [SupportedProduct(NordatoProduct.Tcd, ConfigurationVersion.V1)]
    [DataContract(Namespace = Nordato.Domain.Types.Serialization.Constants.DataContracts.NordatoBaseNamespace)]
    public class WatchedFolderFeature : FeatureSummary
    {
        /// <summary>
        /// Folder name text in which, per its description, {Environment.User} and
        /// {Environment.UserProfile} may appear. These use single braces, not the double braces of
        /// the template texts, and this class does not expand them.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "01adf6cd-f017-478c-ba53-4f4c0b4dcc11",
            ConfigurationSettingType.String,
            nameof(WatchedFolderFeature.Foldername),
            20)]
        [ConfigurationFeatureSettingDefaults(
            "Folder Name",
            "The name of the local folder to Watch. Allows Environment Properties. Use {Environment.User} to denote the currently logged-in user name; use {Environment.UserProfile} to represent a user's home folder",
            "")]
        public string Foldername { get; set; }

        /// <summary>
        /// Bool with the default text "false", the same value the property holds on construction.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "df78fa64-60f0-4077-922b-7554ba9cb28c",
            ConfigurationSettingType.Bool,
            nameof(WatchedFolderFeature.IncludeSubFolders),
            30)]
        [ConfigurationFeatureSettingDefaults(
            "Include sub-folders",
            "Include sub-folders",
            "false")]
        public bool IncludeSubFolders { get; set; }
    }
}
