using System;
using AddinExpress.MSO;
using AddinExpress.OL;

namespace CyreVel
{
    public partial class AddinModule : AddinExpress.MSO.ADXAddinModule
    {
        private void SetFunctionality(INTEGRATION_TYPE newIntegrationType)
        {
            if (newIntegrationType == mIntegration)
                return;
            switch (mIntegration)
            {
                case INTEGRATION_TYPE.ELVEDOR:
                    // modify events handlers
                        //Explorer
                        this.adxOutlookAppEvents1.NewInspector -= new AddinExpress.MSO.ADXOlInspector_EventHandler(this.adxOutlookAppEvents1_NewInspector);
                        this.adxOutlookAppEvents1.InspectorActivate -= new AddinExpress.MSO.ADXOlInspector_EventHandler(this.adxOutlookAppEvents1_InspectorActivate);
                        this.adxOutlookAppEvents1.InspectorClose -= new AddinExpress.MSO.ADXOlInspector_EventHandler(this.adxOutlookAppEvents1_InspectorClose);
                        this.adxOutlookAppEvents1.ExplorerActivate -= new AddinExpress.MSO.ADXOlExplorer_EventHandler(this.adxOutlookAppEvents1_ExplorerActivate);
                        this.adxOutlookAppEvents1.ExplorerSelectionChange -= new AddinExpress.MSO.ADXOlExplorer_EventHandler(this.adxOutlookAppEvents1_ExplorerSelectionChange);
                        this.adxOutlookAppEvents1.ExplorerInlineResponse -= new AddinExpress.MSO.ADXOlExplorerInlineResponse_EventHandler(this.adxOutlookAppEvents1_ExplorerInlineResponse);
                        this.adxOutlookAppEvents1.ExplorerInlineResponseCloseEx -= new AddinExpress.MSO.ADXOlExplorerInlineResponseCloseEx_EventHandler(this.adxOutlookAppEvents1_ExplorerInlineResponseCloseEx);

                        ((AddinExpress.MSO.ADXRibbonCustomControl)(this.adxRibbonGroup2)).PropertyChanging -= new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.adxRibbonGroupExplorer_PropertyChanging);
                        ((AddinExpress.MSO.ADXRibbonCustomControl)(this.adxRibbonMenuExplorer)).PropertyChanging -= new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.adxRibbonMenuExplorer_PropertyChanging);

                        //Inspector
                        AddinExpress.MSO.ADXRibbonCustomControl grpInsp = this.adxRibbonGroup1 as AddinExpress.MSO.ADXRibbonCustomControl;
                        AddinExpress.MSO.ADXRibbonCustomControl menuInsp = this.adxRibbonMenuInspector as AddinExpress.MSO.ADXRibbonCustomControl;
                        if (grpInsp != null)
                            grpInsp.PropertyChanging -= new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.adxRibbonGroupInspector_PropertyChanging);
                        if (menuInsp != null)
                            menuInsp.PropertyChanging -= new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.adxRibbonMenuInspector_PropertyChanging);

                        // Hidden button (default ribbon button )
                        AddinExpress.MSO.ADXRibbonCustomControl contextHiddenBtn = this.adxRibbonContextMenuHiddenButton as AddinExpress.MSO.ADXRibbonCustomControl;
                        if (contextHiddenBtn != null)
                            contextHiddenBtn.PropertyChanging -= new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.adxRibbonContextMenuHiddenButton_PropertyChanging);

                        // Toolbar Control Appointment inspector
                        // ApptItem
                        AddinExpress.MSO.ADXRibbonCustomControl apMenu = this.adxRibbonMenuInspectorAppointment as AddinExpress.MSO.ADXRibbonCustomControl;
                        if (apMenu != null)
                            apMenu.PropertyChanging -= new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.adxRibbonMenuInspectorAppointment_PropertyChanging);

                        AddinExpress.MSO.ADXRibbonCustomControl apGroup = this.adxRibbonGroup3 as AddinExpress.MSO.ADXRibbonCustomControl;
                        if (apGroup != null)
                            apGroup.PropertyChanging -= new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.adxRibbonGroupInspectorAppointment_PropertyChanging);

                        // detach COM event handlers
                        this.adxRibbonCommand_ReplyWithMeetingOnExplorer.OnAction -= new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_ReplyWithMeetingOnExplorer_OnAction);
                        this.adxRibbonCommand_ReplyWithMeetingOnInspector.OnAction -= new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_ReplyWithMeetingOnInspector_OnAction);
                        this.adxRibbonCommand_AcceptInvitationEditResponseOnExplorer.OnAction -= new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_AcceptInvitationEditResponseOnExplorer_OnAction);
                        this.adxRibbonCommand_DeclineInvitationEditResponseOnExplorer.OnAction -= new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_DeclineInvitationEditResponseOnExplorer_OnAction);
                        this.adxRibbonCommand_AcceptInvitationEditResponseOnInspector.OnAction -= new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_AcceptInvitationEditResponseOnInspector_OnAction);
                        this.adxRibbonCommand_DeclineInvitationEditResponseOnInspector.OnAction -= new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_DeclineInvitationEditResponseOnInspector_OnAction);
                        this.adxRibbonCommand_TentativeInvitationEditResponseOnExplorer.OnAction -= new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_TentativeInvitationEditResponseOnExplorer_OnAction);
                        this.adxRibbonCommand_TentativeInvitationEditResponseOnInspector.OnAction -= new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_TentativeInvitationEditResponseOnInspector_OnAction);
                        this.adxRibbonCommand_TentativeProposeNewTimeOnExplorer.OnAction -= new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_TentativeProposeNewTimeOnExplorer_OnAction);
                        this.adxRibbonCommand_DeclineAndProposeNewTimeOnExplorer.OnAction -= new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_DeclineAndProposeNewTimeOnExplorer_OnAction);
                        this.adxRibbonCommand_TentativeProposeNewTimeOnInspector.OnAction -= new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_TentativeProposeNewTimeOnInspector_OnAction);
                        this.adxRibbonCommand_DeclineAndProposeNewTimeOnInspector.OnAction -= new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_DeclineAndProposeNewTimeOnInspector_OnAction);

                        if (this.mInspectorItemEvents.IsConnected) this.mInspectorItemEvents.RemoveConnection();
                        if (this.mExplorerItemEvents.IsConnected) this.mExplorerItemEvents.RemoveConnection();

                        if (this.mAppointmentItemsEvents.IsConnected) this.mAppointmentItemsEvents.RemoveConnection();

                    // set new functionality
                    switch (newIntegrationType)
                    {
                        case INTEGRATION_TYPE.NORDATO:
                            // attach nordato functionality
                            this.adxOutlookAppEvents1.InspectorActivate += new AddinExpress.MSO.ADXOlInspector_EventHandler(this.adxOutlookAppEvents1_InspectorActivateNordato);
                            this.adxOutlookAppEvents1.InspectorClose += new AddinExpress.MSO.ADXOlInspector_EventHandler(this.adxOutlookAppEvents1_InspectorCloseNordato);
                            this.adxOutlookAppEvents1.ExplorerActivate += new AddinExpress.MSO.ADXOlExplorer_EventHandler(this.adxOutlookAppEvents1_ExplorerActivateNordato);
                            this.adxOutlookAppEvents1.ExplorerInlineResponse += new AddinExpress.MSO.ADXOlExplorerInlineResponse_EventHandler(this.adxOutlookAppEvents1_ExplorerInlineResponseNordato);
                            this.adxOutlookAppEvents1.ExplorerInlineResponseCloseEx += new AddinExpress.MSO.ADXOlExplorerInlineResponseCloseEx_EventHandler(this.adxOutlookAppEvents1_ExplorerInlineResponseCloseExNordato);
                            break;
                        case INTEGRATION_TYPE.MSIP:
                            break;
                        case INTEGRATION_TYPE.BJ:
                            break;
                        default:
                            // disabled
                            break;
                    }
                    break;

                case INTEGRATION_TYPE.NORDATO:
                    this.adxOutlookAppEvents1.InspectorActivate -= new AddinExpress.MSO.ADXOlInspector_EventHandler(this.adxOutlookAppEvents1_InspectorActivateNordato);
                    this.adxOutlookAppEvents1.InspectorClose -= new AddinExpress.MSO.ADXOlInspector_EventHandler(this.adxOutlookAppEvents1_InspectorCloseNordato);
                    this.adxOutlookAppEvents1.ExplorerActivate -= new AddinExpress.MSO.ADXOlExplorer_EventHandler(this.adxOutlookAppEvents1_ExplorerActivateNordato);
                    this.adxOutlookAppEvents1.ExplorerInlineResponse -= new AddinExpress.MSO.ADXOlExplorerInlineResponse_EventHandler(this.adxOutlookAppEvents1_ExplorerInlineResponseNordato);
                    this.adxOutlookAppEvents1.ExplorerInlineResponseCloseEx -= new AddinExpress.MSO.ADXOlExplorerInlineResponseCloseEx_EventHandler(this.adxOutlookAppEvents1_ExplorerInlineResponseCloseExNordato);
                    
                    if (this.mItemEventsNordato.IsConnected) this.mItemEventsNordato.RemoveConnection();

                    // set new functionality
                    switch (newIntegrationType)
                    {
                        case INTEGRATION_TYPE.ELVEDOR:
                            // attach ELVEDOR functionality
                            //Explorer
                            this.adxOutlookAppEvents1.NewInspector += new AddinExpress.MSO.ADXOlInspector_EventHandler(this.adxOutlookAppEvents1_NewInspector);
                            this.adxOutlookAppEvents1.InspectorActivate += new AddinExpress.MSO.ADXOlInspector_EventHandler(this.adxOutlookAppEvents1_InspectorActivate);
                            this.adxOutlookAppEvents1.InspectorClose += new AddinExpress.MSO.ADXOlInspector_EventHandler(this.adxOutlookAppEvents1_InspectorClose);
                            this.adxOutlookAppEvents1.ExplorerActivate += new AddinExpress.MSO.ADXOlExplorer_EventHandler(this.adxOutlookAppEvents1_ExplorerActivate);
                            this.adxOutlookAppEvents1.ExplorerSelectionChange += new AddinExpress.MSO.ADXOlExplorer_EventHandler(this.adxOutlookAppEvents1_ExplorerSelectionChange);
                            this.adxOutlookAppEvents1.ExplorerInlineResponse += new AddinExpress.MSO.ADXOlExplorerInlineResponse_EventHandler(this.adxOutlookAppEvents1_ExplorerInlineResponse);
                            this.adxOutlookAppEvents1.ExplorerInlineResponseCloseEx += new AddinExpress.MSO.ADXOlExplorerInlineResponseCloseEx_EventHandler(this.adxOutlookAppEvents1_ExplorerInlineResponseCloseEx);

                            ((AddinExpress.MSO.ADXRibbonCustomControl)(this.adxRibbonGroup2)).PropertyChanging += new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.adxRibbonGroupExplorer_PropertyChanging);
                            ((AddinExpress.MSO.ADXRibbonCustomControl)(this.adxRibbonMenuExplorer)).PropertyChanging += new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.adxRibbonMenuExplorer_PropertyChanging);
                            //Inspector
                            AddinExpress.MSO.ADXRibbonCustomControl grpInsp2 = this.adxRibbonGroup1 as AddinExpress.MSO.ADXRibbonCustomControl;
                            AddinExpress.MSO.ADXRibbonCustomControl menuInsp2 = this.adxRibbonMenuInspector as AddinExpress.MSO.ADXRibbonCustomControl;
                            if (grpInsp2 != null)
                                grpInsp2.PropertyChanging += new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.adxRibbonGroupInspector_PropertyChanging);
                            if (menuInsp2 != null)
                                menuInsp2.PropertyChanging += new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.adxRibbonMenuInspector_PropertyChanging);

                            // Hidden button (default ribbon button )
                            AddinExpress.MSO.ADXRibbonCustomControl contextHiddenBtn2 = this.adxRibbonContextMenuHiddenButton as AddinExpress.MSO.ADXRibbonCustomControl;
                            if (contextHiddenBtn2 != null)
                                contextHiddenBtn2.PropertyChanging += new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.adxRibbonContextMenuHiddenButton_PropertyChanging);

                            // Toolbar Control Appointment inspector
                            // ApptItem
                            AddinExpress.MSO.ADXRibbonCustomControl apMenu2 = this.adxRibbonMenuInspectorAppointment as AddinExpress.MSO.ADXRibbonCustomControl;
                            if (apMenu2 != null)
                                apMenu2.PropertyChanging += new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.adxRibbonMenuInspectorAppointment_PropertyChanging);

                            AddinExpress.MSO.ADXRibbonCustomControl apGroup2 = this.adxRibbonGroup3 as AddinExpress.MSO.ADXRibbonCustomControl;
                            if (apGroup2 != null)
                                apGroup2.PropertyChanging += new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.adxRibbonGroupInspectorAppointment_PropertyChanging);

                            // attach COM event handlers
                            this.adxRibbonCommand_ReplyWithMeetingOnExplorer.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_ReplyWithMeetingOnExplorer_OnAction);
                            this.adxRibbonCommand_ReplyWithMeetingOnInspector.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_ReplyWithMeetingOnInspector_OnAction);
                            this.adxRibbonCommand_AcceptInvitationEditResponseOnExplorer.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_AcceptInvitationEditResponseOnExplorer_OnAction);
                            this.adxRibbonCommand_DeclineInvitationEditResponseOnExplorer.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_DeclineInvitationEditResponseOnExplorer_OnAction);
                            this.adxRibbonCommand_AcceptInvitationEditResponseOnInspector.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_AcceptInvitationEditResponseOnInspector_OnAction);
                            this.adxRibbonCommand_DeclineInvitationEditResponseOnInspector.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_DeclineInvitationEditResponseOnInspector_OnAction);
                            this.adxRibbonCommand_TentativeInvitationEditResponseOnExplorer.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_TentativeInvitationEditResponseOnExplorer_OnAction);
                            this.adxRibbonCommand_TentativeInvitationEditResponseOnInspector.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_TentativeInvitationEditResponseOnInspector_OnAction);
                            this.adxRibbonCommand_TentativeProposeNewTimeOnExplorer.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_TentativeProposeNewTimeOnExplorer_OnAction);
                            this.adxRibbonCommand_DeclineAndProposeNewTimeOnExplorer.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_DeclineAndProposeNewTimeOnExplorer_OnAction);
                            this.adxRibbonCommand_TentativeProposeNewTimeOnInspector.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_TentativeProposeNewTimeOnInspector_OnAction);
                            this.adxRibbonCommand_DeclineAndProposeNewTimeOnInspector.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_DeclineAndProposeNewTimeOnInspector_OnAction);
                            break;
                        default:
                            // disabled
                            break;
                    }
                    break;
                case INTEGRATION_TYPE.MSIP:
                    switch (newIntegrationType)
                    {
                        case INTEGRATION_TYPE.ELVEDOR:
                            // attach ELVEDOR functionality
                            //Explorer
                            this.adxOutlookAppEvents1.NewInspector += new AddinExpress.MSO.ADXOlInspector_EventHandler(this.adxOutlookAppEvents1_NewInspector);
                            this.adxOutlookAppEvents1.InspectorActivate += new AddinExpress.MSO.ADXOlInspector_EventHandler(this.adxOutlookAppEvents1_InspectorActivate);
                            this.adxOutlookAppEvents1.InspectorClose += new AddinExpress.MSO.ADXOlInspector_EventHandler(this.adxOutlookAppEvents1_InspectorClose);
                            this.adxOutlookAppEvents1.ExplorerActivate += new AddinExpress.MSO.ADXOlExplorer_EventHandler(this.adxOutlookAppEvents1_ExplorerActivate);
                            this.adxOutlookAppEvents1.ExplorerSelectionChange += new AddinExpress.MSO.ADXOlExplorer_EventHandler(this.adxOutlookAppEvents1_ExplorerSelectionChange);
                            this.adxOutlookAppEvents1.ExplorerInlineResponse += new AddinExpress.MSO.ADXOlExplorerInlineResponse_EventHandler(this.adxOutlookAppEvents1_ExplorerInlineResponse);
                            this.adxOutlookAppEvents1.ExplorerInlineResponseCloseEx += new AddinExpress.MSO.ADXOlExplorerInlineResponseCloseEx_EventHandler(this.adxOutlookAppEvents1_ExplorerInlineResponseCloseEx);

                            ((AddinExpress.MSO.ADXRibbonCustomControl)(this.adxRibbonGroup2)).PropertyChanging += new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.adxRibbonGroupExplorer_PropertyChanging);
                            ((AddinExpress.MSO.ADXRibbonCustomControl)(this.adxRibbonMenuExplorer)).PropertyChanging += new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.adxRibbonMenuExplorer_PropertyChanging);
                            //Inspector
                            AddinExpress.MSO.ADXRibbonCustomControl grpInsp3 = this.adxRibbonGroup1 as AddinExpress.MSO.ADXRibbonCustomControl;
                            AddinExpress.MSO.ADXRibbonCustomControl menuInsp3 = this.adxRibbonMenuInspector as AddinExpress.MSO.ADXRibbonCustomControl;
                            if (grpInsp3 != null)
                                grpInsp3.PropertyChanging += new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.adxRibbonGroupInspector_PropertyChanging);
                            if (menuInsp3 != null)
                                menuInsp3.PropertyChanging += new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.adxRibbonMenuInspector_PropertyChanging);

                            // Hidden button (default ribbon button )
                            AddinExpress.MSO.ADXRibbonCustomControl contextHiddenBtn3 = this.adxRibbonContextMenuHiddenButton as AddinExpress.MSO.ADXRibbonCustomControl;
                            if (contextHiddenBtn3 != null)
                                contextHiddenBtn3.PropertyChanging += new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.adxRibbonContextMenuHiddenButton_PropertyChanging);

                            // Toolbar Control Appointment inspector
                            // ApptItem
                            AddinExpress.MSO.ADXRibbonCustomControl apMenu3 = this.adxRibbonMenuInspectorAppointment as AddinExpress.MSO.ADXRibbonCustomControl;
                            if (apMenu3 != null)
                                apMenu3.PropertyChanging += new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.adxRibbonMenuInspectorAppointment_PropertyChanging);

                            AddinExpress.MSO.ADXRibbonCustomControl apGroup3 = this.adxRibbonGroup3 as AddinExpress.MSO.ADXRibbonCustomControl;
                            if (apGroup3 != null)
                                apGroup3.PropertyChanging += new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.adxRibbonGroupInspectorAppointment_PropertyChanging);

                            // attach COM event handlers
                            this.adxRibbonCommand_ReplyWithMeetingOnExplorer.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_ReplyWithMeetingOnExplorer_OnAction);
                            this.adxRibbonCommand_ReplyWithMeetingOnInspector.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_ReplyWithMeetingOnInspector_OnAction);
                            this.adxRibbonCommand_AcceptInvitationEditResponseOnExplorer.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_AcceptInvitationEditResponseOnExplorer_OnAction);
                            this.adxRibbonCommand_DeclineInvitationEditResponseOnExplorer.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_DeclineInvitationEditResponseOnExplorer_OnAction);
                            this.adxRibbonCommand_AcceptInvitationEditResponseOnInspector.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_AcceptInvitationEditResponseOnInspector_OnAction);
                            this.adxRibbonCommand_DeclineInvitationEditResponseOnInspector.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_DeclineInvitationEditResponseOnInspector_OnAction);
                            this.adxRibbonCommand_TentativeInvitationEditResponseOnExplorer.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_TentativeInvitationEditResponseOnExplorer_OnAction);
                            this.adxRibbonCommand_TentativeInvitationEditResponseOnInspector.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_TentativeInvitationEditResponseOnInspector_OnAction);
                            this.adxRibbonCommand_TentativeProposeNewTimeOnExplorer.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_TentativeProposeNewTimeOnExplorer_OnAction);
                            this.adxRibbonCommand_DeclineAndProposeNewTimeOnExplorer.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_DeclineAndProposeNewTimeOnExplorer_OnAction);
                            this.adxRibbonCommand_TentativeProposeNewTimeOnInspector.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_TentativeProposeNewTimeOnInspector_OnAction);
                            this.adxRibbonCommand_DeclineAndProposeNewTimeOnInspector.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_DeclineAndProposeNewTimeOnInspector_OnAction);
                            break;
                        case INTEGRATION_TYPE.NORDATO:
                            // attach nordato functionality
                            this.adxOutlookAppEvents1.InspectorActivate += new AddinExpress.MSO.ADXOlInspector_EventHandler(this.adxOutlookAppEvents1_InspectorActivateNordato);
                            this.adxOutlookAppEvents1.InspectorClose += new AddinExpress.MSO.ADXOlInspector_EventHandler(this.adxOutlookAppEvents1_InspectorCloseNordato);
                            this.adxOutlookAppEvents1.ExplorerActivate += new AddinExpress.MSO.ADXOlExplorer_EventHandler(this.adxOutlookAppEvents1_ExplorerActivateNordato);
                            this.adxOutlookAppEvents1.ExplorerInlineResponse += new AddinExpress.MSO.ADXOlExplorerInlineResponse_EventHandler(this.adxOutlookAppEvents1_ExplorerInlineResponseNordato);
                            this.adxOutlookAppEvents1.ExplorerInlineResponseCloseEx += new AddinExpress.MSO.ADXOlExplorerInlineResponseCloseEx_EventHandler(this.adxOutlookAppEvents1_ExplorerInlineResponseCloseExNordato);
                            break;
                        case INTEGRATION_TYPE.BJ:
                            break;
                        default:
                            // disabled
                            break;
                    }
                    break;
                case INTEGRATION_TYPE.BJ:
                    switch (newIntegrationType)
                    {
                        case INTEGRATION_TYPE.ELVEDOR:
                            // attach ELVEDOR functionality
                            //Explorer
                            this.adxOutlookAppEvents1.NewInspector += new AddinExpress.MSO.ADXOlInspector_EventHandler(this.adxOutlookAppEvents1_NewInspector);
                            this.adxOutlookAppEvents1.InspectorActivate += new AddinExpress.MSO.ADXOlInspector_EventHandler(this.adxOutlookAppEvents1_InspectorActivate);
                            this.adxOutlookAppEvents1.InspectorClose += new AddinExpress.MSO.ADXOlInspector_EventHandler(this.adxOutlookAppEvents1_InspectorClose);
                            this.adxOutlookAppEvents1.ExplorerActivate += new AddinExpress.MSO.ADXOlExplorer_EventHandler(this.adxOutlookAppEvents1_ExplorerActivate);
                            this.adxOutlookAppEvents1.ExplorerSelectionChange += new AddinExpress.MSO.ADXOlExplorer_EventHandler(this.adxOutlookAppEvents1_ExplorerSelectionChange);
                            this.adxOutlookAppEvents1.ExplorerInlineResponse += new AddinExpress.MSO.ADXOlExplorerInlineResponse_EventHandler(this.adxOutlookAppEvents1_ExplorerInlineResponse);
                            this.adxOutlookAppEvents1.ExplorerInlineResponseCloseEx += new AddinExpress.MSO.ADXOlExplorerInlineResponseCloseEx_EventHandler(this.adxOutlookAppEvents1_ExplorerInlineResponseCloseEx);

                            ((AddinExpress.MSO.ADXRibbonCustomControl)(this.adxRibbonGroup2)).PropertyChanging += new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.adxRibbonGroupExplorer_PropertyChanging);
                            ((AddinExpress.MSO.ADXRibbonCustomControl)(this.adxRibbonMenuExplorer)).PropertyChanging += new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.adxRibbonMenuExplorer_PropertyChanging);
                            //Inspector
                            AddinExpress.MSO.ADXRibbonCustomControl grpInsp4 = this.adxRibbonGroup1 as AddinExpress.MSO.ADXRibbonCustomControl;
                            AddinExpress.MSO.ADXRibbonCustomControl menuInsp4 = this.adxRibbonMenuInspector as AddinExpress.MSO.ADXRibbonCustomControl;
                            if (grpInsp4 != null)
                                grpInsp4.PropertyChanging += new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.adxRibbonGroupInspector_PropertyChanging);
                            if (menuInsp4 != null)
                                menuInsp4.PropertyChanging += new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.adxRibbonMenuInspector_PropertyChanging);

                            // Hidden button (default ribbon button )
                            AddinExpress.MSO.ADXRibbonCustomControl contextHiddenBtn4 = this.adxRibbonContextMenuHiddenButton as AddinExpress.MSO.ADXRibbonCustomControl;
                            if (contextHiddenBtn4 != null)
                                contextHiddenBtn4.PropertyChanging += new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.adxRibbonContextMenuHiddenButton_PropertyChanging);

                            // Toolbar Control Appointment inspector
                            // ApptItem
                            AddinExpress.MSO.ADXRibbonCustomControl apMenu4 = this.adxRibbonMenuInspectorAppointment as AddinExpress.MSO.ADXRibbonCustomControl;
                            if (apMenu4 != null)
                                apMenu4.PropertyChanging += new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.adxRibbonMenuInspectorAppointment_PropertyChanging);

                            AddinExpress.MSO.ADXRibbonCustomControl apGroup4 = this.adxRibbonGroup3 as AddinExpress.MSO.ADXRibbonCustomControl;
                            if (apGroup4 != null)
                                apGroup4.PropertyChanging += new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.adxRibbonGroupInspectorAppointment_PropertyChanging);

                              this.adxRibbonCommand_ReplyWithMeetingOnExplorer.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_ReplyWithMeetingOnExplorer_OnAction);
                            this.adxRibbonCommand_ReplyWithMeetingOnInspector.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_ReplyWithMeetingOnInspector_OnAction);
                            this.adxRibbonCommand_AcceptInvitationEditResponseOnExplorer.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_AcceptInvitationEditResponseOnExplorer_OnAction);
                            this.adxRibbonCommand_DeclineInvitationEditResponseOnExplorer.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_DeclineInvitationEditResponseOnExplorer_OnAction);
                            this.adxRibbonCommand_AcceptInvitationEditResponseOnInspector.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_AcceptInvitationEditResponseOnInspector_OnAction);
                            this.adxRibbonCommand_DeclineInvitationEditResponseOnInspector.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_DeclineInvitationEditResponseOnInspector_OnAction);
                            this.adxRibbonCommand_TentativeInvitationEditResponseOnExplorer.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_TentativeInvitationEditResponseOnExplorer_OnAction);
                            this.adxRibbonCommand_TentativeInvitationEditResponseOnInspector.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_TentativeInvitationEditResponseOnInspector_OnAction);
                            this.adxRibbonCommand_TentativeProposeNewTimeOnExplorer.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_TentativeProposeNewTimeOnExplorer_OnAction);
                            this.adxRibbonCommand_DeclineAndProposeNewTimeOnExplorer.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_DeclineAndProposeNewTimeOnExplorer_OnAction);
                            this.adxRibbonCommand_TentativeProposeNewTimeOnInspector.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_TentativeProposeNewTimeOnInspector_OnAction);
                            this.adxRibbonCommand_DeclineAndProposeNewTimeOnInspector.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_DeclineAndProposeNewTimeOnInspector_OnAction);
                            break;
                        case INTEGRATION_TYPE.NORDATO:
                            // attach nordato functionality
                            this.adxOutlookAppEvents1.InspectorActivate += new AddinExpress.MSO.ADXOlInspector_EventHandler(this.adxOutlookAppEvents1_InspectorActivateNordato);
                            this.adxOutlookAppEvents1.InspectorClose += new AddinExpress.MSO.ADXOlInspector_EventHandler(this.adxOutlookAppEvents1_InspectorCloseNordato);
                            this.adxOutlookAppEvents1.ExplorerActivate += new AddinExpress.MSO.ADXOlExplorer_EventHandler(this.adxOutlookAppEvents1_ExplorerActivateNordato);
                            this.adxOutlookAppEvents1.ExplorerInlineResponse += new AddinExpress.MSO.ADXOlExplorerInlineResponse_EventHandler(this.adxOutlookAppEvents1_ExplorerInlineResponseNordato);
                            this.adxOutlookAppEvents1.ExplorerInlineResponseCloseEx += new AddinExpress.MSO.ADXOlExplorerInlineResponseCloseEx_EventHandler(this.adxOutlookAppEvents1_ExplorerInlineResponseCloseExNordato);
                            break;
                        default:
                            // disabled
                            break;
                    }
                    break;
                case INTEGRATION_TYPE.DISABLED:
                    // disabled: nothing attached, same starting point as MSIP
                    goto case INTEGRATION_TYPE.MSIP;
                default:
                    break;
            }
            mIntegration = newIntegrationType;
        }
        internal static Int32 ColorHexStrToInt(string color)
        {
            if (color.Length < 6) return 0;

            Int32 res = 0;

            try
            {
                color = color.TrimStart('#');
                var s1 = color.Substring(0, 2);
                var s2 = color.Substring(2, 2);

                string temp = color.Substring(4, 2) + s2 + s1;

                res = Int32.Parse(temp, System.Globalization.NumberStyles.HexNumber);
            }
            catch (Exception) { }
            return res;
        }

        internal PaneSettings GetPaneSettings()
        {
            lock (mSettingsLock)
                return mPaneSettings;
        }

        internal ClassificationValue GetClassificationValueData(string value)
        {
            lock (mSettingsLock)
            {
                foreach (ClassificationValue item in mClassificationCfg.mainLabelValues)
                {
                    if (value == item.name)
                        return item;
                }
            }

            return new ClassificationValue();
        }

        internal ClassificationValue GetClassificationValueData(string value, out int index)
        {
            index = -1;

            lock (mSettingsLock)
            {
                for (int i = 0; i < mClassificationCfg.mainLabelValues.Count; i++)
                {
                    if (value == mClassificationCfg.mainLabelValues[i].name)
                    {
                        index = i;
                        return mClassificationCfg.mainLabelValues[i];
                    }
                }
            }

            return null;
        }
    }
}
