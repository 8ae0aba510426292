using System;
using Nordato.Runtime.MetadataSystem;
using Nordato.Runtime.MetadataSystem.Ui;
using Nordato.Runtime.ViewModels;

namespace Nordato.Runtime.Ui
{
    /// <summary>
    /// Identifies a type of control for use by the UI Service
    /// </summary>
    public enum ControlType
    {
        /// <summary>
        /// Passed to GetControlForViewModel to choose what kind of control to create. Window is the
        /// zero value, so an unset ControlType field means Window.
        /// </summary>
        Window,
        /// <summary>
        /// Members take implicit values 0 and 1, so reordering or inserting members changes their
        /// numbers.
        /// </summary>
        Control
    }

    /// <summary>
    /// An UI service as seen from a view model.
    /// </summary>
    public interface IUiService
    {
        /// <summary>
        /// Gets the metadata service.
        /// </summary>
        IMetadataService MetadataService { get; }

        /// <summary>
        /// Creates a control having a specific type and bound 
        /// to a viewModel.
        /// </summary>
        object GetControlForViewModel(object viewModel, ControlType controlType, IntPtr? parentWindowHandle);

        /// <summary>
        /// Gets a selection dialog controller.
        /// </summary>
        SelectionDialogController GetSelectionDialogController();

        /// <summary>
        /// Prompts the user with the specified prompt.
        /// </summary>
        void Prompt(UserPrompt prompt, IntPtr? parentWindowHandle = null);
    }
}
