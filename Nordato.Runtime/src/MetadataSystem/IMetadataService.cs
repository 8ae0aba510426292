using System;
using System.Collections.Generic;
using System.Globalization;
using Nordato.Domain.Types.Api;
using Nordato.Domain.Types.MetadataSystem;
using Nordato.Domain.Types.MetadataSystem.Schemas;
using Nordato.Domain.Types.RmsProtection;
using Nordato.Runtime.Monitoring;
using Nordato.Runtime.MetadataSystem.Data;
using Nordato.Runtime.MetadataSystem.Favorites;
using Nordato.Runtime.MetadataServices;

namespace Nordato.Runtime.MetadataSystem 
{

    /// <summary>
    /// An interface to an implementation of a service capable of dealing with metadata 
    /// in forms of views and schemas.
    /// </summary>
    public interface IMetadataService : IMonitorableService
    {
        /// <summary>
        /// Gets the favorites collection object of the client program
        /// </summary>
        FavoritesCollection Favorites { get; }

        /// <summary>
        /// Gets an actual schema given its name (id).
        /// </summary>
        /// <param name="nameSpace">The id, i.e. name, of the schema to fetch.</param>
        /// <param name="culture">Thread.CurrentThread.CurrentCulture if not provided</param>
        /// <returns>The schema object.</returns>
        Schema GetSchema(
            string nameSpace,
            CultureInfo culture = null);

        /// <summary>
        /// Gets an actual view given its id.
        /// </summary>
        /// <param name="viewId">The view's Id, required unless requesting the default view.</param>
        /// <param name="fallbackToDefault">Gets the default view, if requested view is not available.</param>
        /// <param name="culture">Thread.CurrentThread.CurrentCulture if not provided</param>
        /// <returns>The requested view.</returns>
        SchemaView GetSchemaView(Guid? viewId = null, bool fallbackToDefault = true, CultureInfo culture = null);

        /// <summary>
        /// Creates a container for a known target type.
        /// </summary>
        /// <param name="knownTargetTypeId">A target Id to use</param>
        /// <param name="culture">Thread.CurrentThread.CurrentCulture if not provided</param>
        /// <returns>The container object ready for user to populate with metadata</returns>
        MetadataContainer CreateContainerForTargetId(Guid knownTargetTypeId, CultureInfo culture = null);

        /// <summary>
        /// Creates a container according to a specified view.
        /// </summary>
        /// <param name="viewId">The view's Id, required unless requesting the default view.</param>
        /// <param name="fallbackToDefault">Gets the default view, if requested view is not available.</param>
        /// <param name="culture">Thread.CurrentThread.CurrentCulture if not provided</param>
        /// <param name="initializeWithDefaults">The container will be initialized with default values for fields
        /// if set so.</param>
        /// <returns>The container object ready for user to populate with metadata</returns>
        MetadataContainer CreateContainerForView(Guid? viewId = null, bool fallbackToDefault = true, CultureInfo culture = null, bool initializeWithDefaults = true);

        /// <summary>
        /// Gets the transformer to convert a metadata container to the specified view.
        /// </summary>
        IMetadataTransform GetMetadataTransform(SchemaView targetView);

        /// <summary>
        /// Save current favorites collection to favorites file 
        /// </summary>
        void SaveCurrentFavorites();

        /// <summary>
        /// Save toggle to file
        /// </summary>
        void SaveHelpDescriptionToggle(bool bToggle);

        /// <summary>
        /// Get saved toggle from file
        /// </summary>
        bool GetHelpDescriptionToggle();

        /// <summary>
        /// Save user Options menu title to file
        /// </summary>
        void SaveHelpDescription(string userOptionsMenuDescription);

        /// <summary>
        /// Get saved title from file
        /// </summary>
        string GetHelpDescription();

        /// <summary>
        /// Read a specified metadata target
        /// </summary>
        ReadMetadataResponse ReadMetadata(ReadMetadataRequest request);

        /// <summary>
        /// Asynchronous method to handle metadata read
        /// </summary>
        ReadMetadataResponse ReadMetadataAsync(ReadMetadataRequest request);

        /// <summary>
        /// Write a specified metadata target
        /// </summary>
        WriteMetadataResponse WriteMetadata(WriteMetadataRequest request);

        /// <summary>
        /// Asynchronous method to handle metadata write
        /// </summary>
        WriteMetadataResponse WriteMetadataAsync(WriteMetadataRequest request);

        /// <summary>
        /// Determines which SchemaView was used to classify the specified container.
        /// </summary>
        /// <param name="container">
        /// A <see cref="MetadataContainer"/>used to trace the provenance of the schema view to be 
        /// returned.
        /// </param>
        SchemaView GetViewUsedByContainer(
            MetadataContainer container);

        /// <summary>
        /// Applies the specified Rights Management template to the specified file.
        /// </summary>
        /// <param name="filePath">
        /// The file to be protected
        /// </param>
        /// <param name="rmsTemplateName">
        /// The name of the rights management template to be used in protecting the file
        /// </param>
        /// <param name="forcePFile">
        /// A flag to request that a P File be generated
        /// </param>
        /// <returns>
        /// The path to the rm-protected file.
        /// </returns>
        string ApplyRmsTemplate(
            string filePath,
            string rmsTemplateName,
            bool forcePFile);

        /// <summary>
        /// Removes rights management protection from the specified file.
        /// </summary>
        /// <param name="filePath">
        /// The file to be unprotected
        /// </param>
        /// <returns>
        /// The path to the rm-unprotected file.
        /// </returns>
        string RemoveRms(string filePath);
        
        /// <summary>
        /// Gets the Rights Management protection info for a given file.
        /// </summary>
        /// <param name="filePath">
        /// The file to be inspected
        /// </param>
        /// <param name="getTemplateName">
        /// A value indicating whether to additionally extract the template name.
        /// </param>
        /// <returns>
        /// The protection info of the file.
        /// </returns>
        RmsProtectionInfo GetRmsProtectionInfo(string filePath, bool getTemplateName);
    }
        
    /// <summary>
    /// Containers of direct selection nodes.
    /// </summary>
    public interface IContainDirectSelectionNodes
    {
        /// <summary>
        /// True if there are any children.
        /// </summary>
        bool HasSubNodes { get; }

        /// <summary>
        /// Gets the direct selection nodes.
        /// </summary>
        IList<DirectSelectionNode> Nodes { get; }
    }    
}
