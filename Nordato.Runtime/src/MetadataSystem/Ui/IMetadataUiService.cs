namespace Nordato.Runtime.MetadataSystem.Ui
{
    /// <summary>
    /// A metadata-specific UI service.
    /// </summary>
    public interface IMetadataUiService
    {
        /// <summary>
        /// Gets the <see cref="SelectionDialogController"/>.
        /// </summary>
        SelectionDialogController GetSelectionDialogController();

        /// <summary>
        /// Gets the <see cref="FavoritesPickerController"/>.
        /// </summary>
        FavoritesPickerController GetFavoritesPickerController();
    }
}
