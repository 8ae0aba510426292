/*
 * Finds file metadata adapter plugins with MEF in a configured folder and in the NORDATO Plugins
 * folder under both Program Files locations, then drops any plugin whose OS or CPU metadata does
 * not match the running machine. Initialize builds the folder list and turns each existing folder
 * and each of its subfolders into a DLL catalog. It then composes this instance to fill the
 * imported field and filters the result into metadataPlugins. Missing folders and type load
 * failures come back as messages rather than exceptions. IsCacheEmpty and GetMetadataPlugins only
 * read metadataPlugins, so they see an empty list until Initialize has loaded something.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Nordato.Common;
using Nordato.Metadata.SDK.Util;
using Nordato.Plugin.Interface;

namespace Nordato.Metadata.SDK
{
    /// <summary>
    /// The imported field holds raw MEF results, and the second field holds the filtered list that
    /// callers read.
    /// </summary>
    internal class PluginCache : IPluginCache
    {
        // ReSharper disable MemberCanBePrivate.Global
        [ImportMany(typeof(IFileMetadataAdapter))]
        private IEnumerable<Lazy<IFileMetadataAdapter, IMetadataPluginInformation>> mefLoadedPlugins;
        // ReSharper restore MemberCanBePrivate.Global

        private IEnumerable<Lazy<IFileMetadataAdapter, IMetadataPluginInformation>> metadataPlugins =
            new List<Lazy<IFileMetadataAdapter, IMetadataPluginInformation>>();

        /// <summary>
        /// The path is relative, so Path.Combine appends it to each base folder; a rooted value
        /// would replace the base entirely.
        /// </summary>
        private const String PluginsSubFolder = "NORDATO\\NORDATO Plugins\\";

        /// <summary>
        /// This uses the AppSettingsHelper class, which uses the ConfigurationManager.AppSettings to
        /// retrieve the specified setting value. 
        /// </summary>
        public IEnumerable<MetadataMessage> Initialize()
        {
            // The configured folder comes first, so its catalog precedes the Program Files
            // catalogs in the aggregate.
            var folders = GetPluginFolders();
            return LoadPluginsFromFolders(folders);
        }

        public Boolean IsCacheEmpty()
        {
            // True before Initialize, and also when every discovered plugin was filtered out.
            return !metadataPlugins.Any();
        }

        public IEnumerable<Tuple<IFileMetadataAdapter, IMetadataPluginInformation>> GetMetadataPlugins(IEnumerable<String> guids)
        {
            // The match ignores case and is checked per plugin, so a GUID listed twice still
            // yields one entry, in plugin order rather than GUID order. Reading Value creates each
            // matching plugin instance, and ToArray does this at once.
            return metadataPlugins.Where(i => guids.Any(guid=>guid.Equals(i.Metadata.Guid,StringComparison.OrdinalIgnoreCase)))
                .Select(i=> Tuple.Create(i.Value, i.Metadata)).ToArray();
        }

        private IEnumerable<MetadataMessage> LoadPluginsFromFolders(IEnumerable<String> folders)
        {
            var messageList = new List<MetadataMessage>();
            AddMessage(messageList, MetadataMessage.MessageLevel.Debug, "Loading Plugin cache");

            var catalog = ComposeCatalogFromFoldersRecursively(folders, messageList);
            // This happens only when none of the folders exist; returning here leaves
            // metadataPlugins as it was.
            if (!catalog.Catalogs.Any())
            {
                AddMessage(messageList, MetadataMessage.MessageLevel.Error, "No valid plugin search folders.");
                return messageList;
            }

            AddMessage(messageList,  MetadataMessage.MessageLevel.Debug, "------ LOADING PLUGINS ----");
            // If composition fails, the imported field can remain null, which is why the count
            // below uses a null-conditional and falls back to 0.
            ComposeContainerFromCatalog(catalog,  messageList);
            // Counting the Lazy entries creates no plugin instances.
            AddMessage(messageList, MetadataMessage.MessageLevel.Info, String.Format("{0} plugins found", mefLoadedPlugins?.Count() ?? 0));

            AddMessage(messageList,  MetadataMessage.MessageLevel.Debug, "------ FILTERING PLUGINS ----");
            metadataPlugins =
                FilterOutUnusablePlugins(messageList).ToList();

            AddMessage(messageList,  MetadataMessage.MessageLevel.Info,
                String.Format("{0} plugins loaded", metadataPlugins.Count()));
            AddMessage(messageList,  MetadataMessage.MessageLevel.Debug, "------ END LOADING PLUGINS ----");

            return messageList;
        }

        private void ComposeContainerFromCatalog(AggregateCatalog catalog, ICollection<MetadataMessage> messages)
        {
            // The second argument makes the container thread-safe. Only
            // ReflectionTypeLoadException is caught, so other composition errors propagate to
            // Initialize's caller.
            var container = new CompositionContainer(catalog, true);
            try
            {
                container.ComposeParts(this);
            }
            catch (ReflectionTypeLoadException ex)
            {
                var bulderMessage = BuildCompositionErrorMessage(ex);
                AddMessage(messages,  MetadataMessage.MessageLevel.Error, bulderMessage);
            }
        }

        private static AggregateCatalog ComposeCatalogFromFoldersRecursively(IEnumerable<String> paths,
            ICollection<MetadataMessage> messages)
        {
            var catalog = new AggregateCatalog();

            foreach (var path in paths)
            {
                if (!Directory.Exists(path))
                {
                    AddMessage(messages,  MetadataMessage.MessageLevel.Debug,
                        "Skipped plugin search folder '" + path + "', it does not exist.");
                    continue;
                }
                // A DirectoryCatalog scans only its own folder, so the loop below adds one catalog
                // per nested subfolder.
                catalog.Catalogs.Add(new DirectoryCatalog(path, "*.dll"));
                AddMessage(messages,  MetadataMessage.MessageLevel.Info, "Loading plugins from folder '" + path + "'");

                // With AllDirectories, a root holding A and A\B yields three catalogs: root, A and
                // A\B.
                foreach (var dirPath in Directory.EnumerateDirectories(path, "*", SearchOption.AllDirectories))
                {
                    catalog.Catalogs.Add(new DirectoryCatalog(dirPath, "*.dll"));
                    AddMessage(messages,  MetadataMessage.MessageLevel.Info, "Loading plugins from folder '" + dirPath + "'");
                }
            }
            return catalog;
        }

        private IEnumerable<Lazy<IFileMetadataAdapter, IMetadataPluginInformation>> FilterOutUnusablePlugins(
            ICollection<MetadataMessage> messages)
        {
            // Null means composition never filled the import.
            if (this.mefLoadedPlugins == null)
            {
                return new List<Lazy<IFileMetadataAdapter, IMetadataPluginInformation>>();
            }
            var filteredPlugins =
                this.mefLoadedPlugins.ToList();
            // Each filter runs on the survivors of the previous one, so a plugin that fails
            // several checks is logged only for the first one it fails.
            filteredPlugins = FilterPlugins(filteredPlugins, (p => p.Metadata.OSServerOnly && !OSVersionInfo.IsWindowsServer()), p => "not a ServerOS.", messages);
            // Undefined means no bound on that side. For example, a plugin whose minimum version
            // is above the current OS version is removed here, and its message names that minimum.
            filteredPlugins = FilterPlugins(filteredPlugins,
                    (p => p.Metadata.OSMinimumVersion != OSVersion.Undefined && OSVersionInfo.Version < OSVersionInfo.FromOSVersion(p.Metadata.OSMinimumVersion)),
                    (p =>String.Format("OS is less than {0}", OSVersionInfo.FromOSVersion(p.Metadata.OSMinimumVersion))), messages);
            filteredPlugins = FilterPlugins(filteredPlugins,
                    (p => p.Metadata.OSMaximumVersion != OSVersion.Undefined && OSVersionInfo.Version > OSVersionInfo.FromOSVersion(p.Metadata.OSMaximumVersion)),
                    (p => String.Format("OS is more than {0}", OSVersionInfo.FromOSVersion(p.Metadata.OSMaximumVersion))), messages);
            // X86 plugins need a 32-bit OS and X64 plugins a 64-bit OS; any other CPU value passes
            // both checks.
            filteredPlugins = FilterPlugins(filteredPlugins, (p => p.Metadata.CPU == CPU.X86 && OSVersionInfo.OSBits != OSVersionInfo.SoftwareArchitecture.Bit32), p =>"not a 32bit OS.", messages);
            filteredPlugins = FilterPlugins(filteredPlugins, (p => p.Metadata.CPU == CPU.X64 && OSVersionInfo.OSBits != OSVersionInfo.SoftwareArchitecture.Bit64), p=>"not a 64bit OS.", messages);

            return filteredPlugins;
        }

        private static List<Lazy<IFileMetadataAdapter, IMetadataPluginInformation>> FilterPlugins(
            List<Lazy<IFileMetadataAdapter, IMetadataPluginInformation>> filteredPlugins, 
            Func<Lazy<IFileMetadataAdapter, IMetadataPluginInformation>, Boolean> predicate,
            Func<Lazy<IFileMetadataAdapter, IMetadataPluginInformation>, String> message,
            ICollection<MetadataMessage> messages)
        {
            // The predicate is evaluated once into a list, so the logged plugins and the removed
            // plugins are the same set.
            var badPlugins =
                filteredPlugins.Where(predicate).ToList();
            foreach (var p in badPlugins)
            {
                AddMessage(messages, MetadataMessage.MessageLevel.Debug,
                        $"Plugin '{p.Metadata.Name}' not loaded -> {message(p)}.");
            }

            // Lazy does not override equality, so Except compares references; it also yields
            // distinct items, which collapses repeated references.
            return
                filteredPlugins.Except(badPlugins)
                    .ToList();
        }

        private static String BuildCompositionErrorMessage(ReflectionTypeLoadException ex)
        {
            var errorMessage = new StringBuilder();
            errorMessage.AppendLine("Composition error:");
            // A FileNotFoundException that carries a non-empty fusion log also gets that log
            // appended. A blank line separates each loader error from the next.
            foreach (Exception exSub in ex.LoaderExceptions)
            {
                errorMessage.AppendLine(exSub.Message);
                var exFileNotFound = exSub as FileNotFoundException;
                if (!String.IsNullOrEmpty(exFileNotFound?.FusionLog))
                {
                    errorMessage.AppendLine("Fusion Log:");
                    errorMessage.AppendLine(exFileNotFound.FusionLog);
                }
                errorMessage.AppendLine();
            }
            return errorMessage.ToString();
        }

        private static void AddMessage(ICollection<MetadataMessage> messages, MetadataMessage.MessageLevel level,
            String message)
        {
            messages.Add(new MetadataMessage {Level = level, Message = message});
        }

        private static IEnumerable<String> GetPluginFolders()
        {
            var folders = new List<String>();
            // The call order fixes the folder order, and each later add skips paths already
            // present.
            AddAlternatePluginFolder(folders);

            AddDefaultPluginFolders(folders);

            return folders;
        }

        private static void AddDefaultPluginFolders(ICollection<String> folders)
        {
            // When both special folders resolve to the same directory, the Contains check keeps a
            // single entry.
            AddDefaultPluginFolder(folders, Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles));

            AddDefaultPluginFolder(folders, Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86));
        }

        private static void AddAlternatePluginFolder(ICollection<String> folders)
        {
            // If the setting names no existing folder, nothing is added and only the defaults are
            // searched.
            var pluginFolder = AppSettingsHelper.GetStringSetting("PlugInFolder", "");

            if (!Directory.Exists(pluginFolder))
                return;

            if (!folders.Contains(pluginFolder))
                folders.Add(pluginFolder);
        }

        private static void AddDefaultPluginFolder(ICollection<String> folders, String basePath)
        {
            // PluginsSubFolder ends in a separator, so every default path does as well. For a base
            // path of C:\Program Files, the result is C:\Program Files\NORDATO\NORDATO Plugins\.
            var pluginsLocation = Path.Combine(basePath, PluginsSubFolder);
            // The comparison is on exact strings, so the same folder written in different case or
            // with a different separator ending is kept twice.
            if (!folders.Contains(pluginsLocation))
            {
                folders.Add(pluginsLocation);
            }
        }
    }
}
