/*
 * Exposes the metadata, metadata UI, data and policy services through one host object, each
 * read-only.
 */
namespace Nordato.Runtime
{
    using MetadataSystem;
    using MetadataSystem.Ui;
    using Data;
    using Policy;

    public interface INordatoServiceHost
    {
        IMetadataService MetadataService { get; }

        IMetadataUiService MetadataUiService { get; }

        IDataService DataService { get; }

        IPolicyService PolicyService { get; }
    }
}
