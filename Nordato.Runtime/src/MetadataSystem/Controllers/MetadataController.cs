using System;
using System.Collections.Generic;
using System.Linq;
using Nordato.Domain.Types.Extensions;
using Nordato.Domain.Types.MetadataSystem;
using Nordato.Domain.Types.MetadataSystem.Policy;
using Nordato.Domain.Types.MetadataSystem.Serialization.Data;
using Nordato.Runtime.Logging;
using Nordato.Runtime.MetadataSystem.Data;
using Nordato.Runtime.MetadataSystem.Favorites;
using Nordato.Runtime.MetadataSystem.Ui;
using Nordato.Runtime.MetadataSystem.Data.Nodes;
using Nordato.Runtime.Ui;
using Nordato.Runtime.ViewModels;

namespace Nordato.Runtime.MetadataSystem.Controllers
{
    /// <summary>
    /// Classes that inherit from this `abstract class` provide business logic for manipulating a `MetadataContainer`.
    /// </summary>
    /// <remarks>
    /// These methods are NOT REENTRANT, i.e. you can't call these methods again while the MetadataContainer will be electing an Edit operation, neither
    /// can you call these methods from your callback methods.
    /// </remarks>
    public abstract class MetadataController
    {
        /// <summary>
        /// Resets all <see cref="MetadataContainer"/> to their initial state.
        /// </summary>
        /// <param name="destination">The <see cref="MetadataContainer"/> to reset</param>
        /// <exception cref="T:System.ArgumentNullException"><paramref name="destination"/> is null.</exception>
        public abstract void Reset(MetadataContainer destination);

        /// <summary>
        /// Clones the source <see cref="MetadataContainer"/> and all following nodes
        /// </summary>
        /// <param name="container">The container to be cloned</param>
        /// <returns>The cloned container</returns>
        public abstract MetadataContainer CloneContainer(MetadataContainer container);

        /// <summary>
        /// Starts loading the specified <see cref="MetadataContainer"/> using the specified source
        /// </summary>
        /// <param name="destination">The <see cref="MetadataContainer"/> to be loaded</param>
        /// <param name="source">The source <see cref="IMetadataContainer"/> to load <paramref name="destination"/> from</param>
        /// <param name="isIncremental">set to false if loading a MetadataContainer from a file, true when loading from metadata persistance</param>
        /// <param name="isTriggeredByUser">Specifies whether the user has triggered the load operation or not</param>
        /// <returns>An operation object to handle the loading</returns>
        internal abstract MetadataOperation<LoadRequest, LoadResponse> StartLoad(MetadataContainer destination, IMetadataContainer source, bool isIncremental = false,
            bool isTriggeredByUser = true);

        /// <summary>
        /// Starts loading the specified <see cref="MetadataContainer"/> using multiple sources
        /// </summary>
        /// <param name="destination">The <see cref="MetadataContainer"/> to be loaded</param>
        /// <param name="multipleMetadataTarget">
        /// Wrapper class that includes a list of serializable metadata and the uri corresponding to the particular document
        /// </param>
        /// <returns>An operation object to handle the loading</returns>
        internal abstract MetadataOperation<LoadRequest, LoadResponse> StartLoad(MetadataContainer destination,
            MultipleMetadataTargetContext multipleMetadataTarget);

        /// <summary>
        /// Returns a continuation for performing an edit on the <see cref="MetadataContainer"/>
        /// </summary>
        /// <param name="container">The 'MetadataContainer` to be edited</param>
        /// <returns>An operation object to handle the edition</returns>
        internal abstract MetadataOperation<EditRequest, EditResponse> StartEdit(MetadataContainer container);

        /// <summary>
        /// Exports an object that can be serialized to a string
        /// </summary>
        /// <param name="metadataContainer">The <see cref="MetadataContainer"/> from which data is to be exported.</param>
        /// <returns>A SerializableMetadata object that represents the exported data</returns>
        public abstract SerializableMetadata Export(MetadataContainer metadataContainer);

        /// <summary>
        /// Returns the current obligations
        /// </summary>
        /// <param name="container">The <see cref="MetadataContainer"/> from which data is to be exported.</param>
        /// <returns>Returns a <see cref="PolicyObligationCollector"/> containing obligations</returns>
        internal abstract PolicyObligationCollector GetObligations(MetadataContainer container);

        /// <summary>
        /// Sets the current obligations 
        /// </summary>
        /// <param name="container">The <see cref="MetadataContainer"/> to which data is to be inported.</param>
        /// <param name="collector">The <see cref="PolicyObligationCollector"/></param>
        internal abstract void SetObligations(MetadataContainer container, PolicyObligationCollector collector);

        /// <summary>
        /// Sets the state of all fields in the container according to the values of their dependencies
        /// </summary>
        /// <param name="container">The <see cref="MetadataContainer"/> to which data is to be inported.</param>
        internal abstract void ProcessState(MetadataContainer container);

        /// <summary>
        /// Returns the comparison base of the specified <see cref="MetadataContainer"/>
        /// </summary>
        /// <param name="metadataContainer">The <see cref="MetadataContainer"/> from which data is to be exported.</param>
        /// <returns>The comparison base <see cref="IMetadataContainer"/></returns>
        internal abstract IMetadataContainer GetComparisonBase(MetadataContainer metadataContainer);

        /// <summary>
        /// Sets the comparison base of the specified <see cref="MetadataContainer"/>
        /// </summary>
        /// <param name="metadataContainer">The <see cref="MetadataContainer"/> to which data is to be inported.</param>
        /// <param name="comparisonBase">The <see cref="IMetadataContainer"/> to be used as the comparison base</param>
        internal abstract void SetComparisonBase(MetadataContainer metadataContainer, IMetadataContainer comparisonBase);

        /// <summary>
        /// Creates a new <see cref="MetaNode"/> in the specified <see cref="MetadataContainer"/>
        /// </summary>
        /// <param name="metadataContainer">The <see cref="MetadataContainer"/> from which data is to be exported.</param>
        /// <param name="parentNode">The parent <see cref="MetaNode"/></param>
        /// <param name="value">The <see cref="FieldValue"/> value of the node</param>
        /// <param name="name">The X-Path of the node</param>
        internal abstract MetaNode CreateNode(MetadataContainer metadataContainer, MetaNode parentNode, FieldValue value, string name);

        /// <summary>
        /// Returns the child nodes of the specified node in the <see cref="MetadataContainer"/>
        /// </summary>
        /// <param name="metadataContainer">The <see cref="MetadataContainer"/> from which data is to be exported.</param>
        /// <param name="node">The <see cref="MetaNode"/> whose children are being queried</param>
        internal abstract IEnumerable<MetaNode> GetChildNodes(MetadataContainer metadataContainer, MetaNode node);

        /// <summary>
        /// Returns a boolean value describing whether or not a child node exists for a given node in a given metadataContainer
        /// </summary>
        /// <param name="metadataContainer">The <see cref="MetadataContainer"/> which stores all of the metadata</param>
        /// <param name="node">The node from which to query </param>
        /// <returns>Boolean value determining if a node has child nodes or not</returns>
        internal abstract bool HasChildNodes(MetadataContainer metadataContainer, MetaNode node);


        /// <summary>
        /// Gets the target namespace
        /// </summary>
        internal abstract String TargetNamespace { get; }

        /// <summary>
        /// Re calculates all the date offsets for the <see cref="MetadataContainer"/>
        /// </summary>
        /// <param name="metadataContainer">The <see cref="MetadataContainer"/> for which to calculate all the date offsets</param>
        internal abstract void RecalculateDateOffsets(MetadataContainer metadataContainer);

        /// <summary>
        /// Tries to apply a <see cref="Favorite">Favorite's</see> <see cref="FieldValue">Values</see> to a <see cref="MetadataContainer"/>
        /// </summary>
        /// <param name="uiService">The <see cref="IUiService"/> to use to show a prompt for justification in case the MetadataContainer is edited and data loss
        /// can occur</param>
        /// <param name="container">The <see cref="MetadataContainer"/></param>
        /// <param name="dialogTitle">The <see cref="String">string</see> to be displayed as the prompt's title</param>
        /// <param name="preamble">The <see cref="String">string</see> to be displayed as the prompt's Preamble</param>
        /// <param name="favorite">The <see cref="Favorite"/> to be applied</param>
        public ApplyFavoriteOperationResult TryApplyFavorite(IUiService uiService, MetadataContainer container, string dialogTitle, string preamble, Favorite favorite)
        {
            // This stays false unless an alert dialog or the justification dialog refuses the
            // change. The result reports its inverse as UserAccepted.
            var wasCancelled = false;

            // The edit operation is disposed on every return path. Per the class remarks, none of
            // these methods may be re-entered while this edit is open, including from the dialog
            // callbacks.
            using (var operation = container.StartEdit())
            {
                // All changes go to the container inside the edit request, not to the live
                // container, until Commit. Cancel discards them.
                var tempContainer = operation.Request.Container;
// Touching all values requires justification
                tempContainer.ClearJustificationFields();

                // This must run after the justification fields are cleared, so that any
                // justification the favorite's values need is asked for fresh.
                tempContainer.ApplyFavorite(favorite);

                // Only FieldValuesChangedAlert obligations are checked here. They are read after
                // the favorite has been applied to the edit copy, so they describe the change the
                // favorite would make.
                var obligations = tempContainer.Obligations.Where(o => o is FieldValuesChangedAlert).ToList();

                if (obligations.Any())
                {
                    var message = string.Empty;

                    // Only Warn and Prevent alerts feed the message text. An alert with a blank
                    // message adds nothing, so the dialog body can be empty even when an alert is
                    // present.
                    obligations.Where(obligation => (obligation.Severity == ObligationSeverity.Warn) ||
                                                    (obligation.Severity == ObligationSeverity.Prevent)).ForEach(
                                                        obligation =>
                                                        {
                                                            // Each message is wrapped in a paragraph tag and
                                                            // followed by CRLF. With two alerts, "A" and "B",
                                                            // the text becomes "<p>A</p>\r\n<p>B</p>\r\n".
                                                            message += (!string.IsNullOrWhiteSpace(obligation.Message))
                                                                ? "<p>" + obligation.Message + "</p>\r\n"
                                                                : string.Empty;
                                                        });

                    // Dialog
                    if (obligations.Any(o => o.Severity == ObligationSeverity.Prevent))
                    {
                        uiService.Prompt(new UserPrompt
                        {
                            Title = MetadataSystemConfiguration.UpgradeDowngradeAlertDialogTitle,
                            SystemIcon = SystemIcon.Warning,
                            Message = message
                        }.AddCommand(MetadataSystemConfiguration.UpgradeDowngradeAlertDialogOkButtonText,
                                     true));
                        // A Prevent alert always cancels the edit. The dialog offers only an OK
                        // button, so the user can read the reason but cannot override it.
                        wasCancelled = true;
                    }
                    else if (obligations.Any(o => o.Severity == ObligationSeverity.Warn))
                    {
                        // With Warn but no Prevent alert, the user chooses. Only the No command
                        // sets wasCancelled, so Yes, or closing the prompt without picking a
                        // command, lets the edit go on.
                        uiService.Prompt(new UserPrompt
                        {
                            Title = MetadataSystemConfiguration.UpgradeDowngradeAlertDialogTitle,
                            SystemIcon = SystemIcon.Question,
                            Message = message
                        }.AddCommand(MetadataSystemConfiguration.UpgradeDowngradeAlertDialogYesButtonText,
                                            true)
                                        .AddCommand(MetadataSystemConfiguration.UpgradeDowngradeAlertDialogNoButtonText,
                                            true, (up, o) => wasCancelled = true));
                    }
                }

                // An alert dialog that cancelled the edit also skips the justification dialog, so
                // the user is never asked to justify a change already refused.
                if (!wasCancelled)
                {
                    // We have to ask the user first
                    if (tempContainer.ShouldAskForJustification)
                    {
                        // When the classification dialog is already open, no second dialog is
                        // shown. Instead the justification fields on the live container are
                        // cleared, and the edit still commits.
                        if (!tempContainer.IsClassificationDialogOpenAlready)
                        {
                            SelectionDialogController classificationDialog = uiService.GetSelectionDialogController();
                            // ShowPreamble is set on the edit copy before the dialog is shown, so
                            // the dialog can display the preamble passed in by the caller.
                            tempContainer.ShowPreamble = true;
                            classificationDialog.LoadConfig(
                                new SelectionDialogConfiguration { WindowTitle = dialogTitle, Preamble = preamble });

                            // If we fail, we cancel the operation and return false
                            wasCancelled = !classificationDialog.ShowDialog(tempContainer).UserAccepted;
                        }
                        else
                        {
                            container.ClearJustificationFields();
                        }
                    }
                }

                if (!wasCancelled)
                {
                    // Commit must come before the alerts are dismissed, so that alerts raised by
                    // the committed values are the ones cleared from the live container.
                    operation.Commit();

// Having permitted... we no longer have a problem
                    container.DismissCurrentWarningsOfType<FieldValuesChangedAlert>();

                    if (Logs.Metadata.IsInfoEnabled) {Logs.Metadata.InfoFormat("Applying Favorite \"{0}\" was accepted by user", favorite.Caption);}
                }
                else
                {
                    // The caption is logged on both paths. A favorite with a null Caption is
                    // logged with an empty name.
                    operation.Cancel();
                    if (Logs.Metadata.IsInfoEnabled) {Logs.Metadata.InfoFormat("Applying Favorite \"{0}\" was cancelled by user", favorite.Caption);}
                }

                // ObligationsFromEditMode is the alert list gathered before any dialog, so callers
                // get it even when the user cancelled and the edit was rolled back.
                return new ApplyFavoriteOperationResult
                {
                    UserAccepted = !wasCancelled,
                    ObligationsFromEditMode = obligations
                };
            }
        }

        /// <summary>
        /// Tries to prompt the user and collect values from them for the specifed <see cref="MetadataContainer"/>
        /// </summary>
        /// <param name="metadataUiService">The <see cref="IMetadataUiService"/></param>
        /// <param name="container">The <see cref="MetadataContainer"/> for which to interface with the user</param>
        /// <param name="init">A <see cref="Action"/> delegate to handle data input from the user</param>
        public bool TryCollectFromUser(IMetadataUiService metadataUiService, MetadataContainer container, Action<SelectionDialogController> init)
        {
            var wasCancelled = false;
            using (var operation = container.StartEdit())
            {
                SelectionDialogController controller = metadataUiService.GetSelectionDialogController();
                if (init != null)
                {
                    // The init delegate may be null. When it is given, it configures the dialog
                    // controller before the dialog is shown.
                    init(controller);
                }

                // The dialog edits the copy held by the operation, so a refused dialog leaves the
                // live container untouched once Cancel runs.
                if (controller.ShowDialog(operation.Request.Container).UserAccepted)
                {
                    operation.Commit();
                }
                else
                {
                    operation.Cancel();
                    wasCancelled = true;
                }
                // FieldAdditionalInfoFor on the live container is cleared whether the dialog was
                // accepted or refused.
                container.FieldAdditionalInfoFor.Clear();
            }

            // Returns true only when the user accepted the dialog and the edit was committed.
            return !wasCancelled;
        }
    }
}
