/*
 * Builds the add-in's Outlook ribbon UI and wires it to handlers: a dynamic "Classification" menu
 * on the mail/meeting/response compose tabs, the explorer's message tab and the appointment tab.
 * It also sets up pane regions for inspectors and the explorer reading pane, a hidden context-menu
 * button, and intercepts several built-in commands such as printing and meeting responses. Outlook
 * application and add-in lifecycle events are routed to handlers in the class's other parts. The
 * remaining methods expose the configured classification levels under the settings lock and
 * convert a classification label to and from a Base64 string.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using AddinExpress.MSO;
using System.Windows.Forms;
using AddinExpress.OL;

namespace CyreVel
{
	/// <summary>
	///   Add-in Express Module for MS Outlook
	/// </summary>
	public partial class AddinModule : AddinExpress.MSO.ADXAddinModule
	{
		// required by Add-in Express
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Every component is created with the shared container so it is disposed with it. Children
		/// must be created before the Controls.Add calls and the image lists before the menus that
		/// reference them. Each intercepted command is scoped by its Ribbons flags, so explorer and
		/// inspector versions of the same command get separate handlers.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddinModule));
			this.adxRibbonTabInspector = new AddinExpress.MSO.ADXRibbonTab(this.components);
			this.adxRibbonGroup1 = new AddinExpress.MSO.ADXRibbonGroup(this.components);
			this.adxRibbonMenuInspector = new AddinExpress.MSO.ADXRibbonMenu(this.components);
			this.imageList32 = new System.Windows.Forms.ImageList(this.components);
			this.imageList64 = new System.Windows.Forms.ImageList(this.components);
			this.adxOutlookAppEvents1 = new AddinExpress.MSO.ADXOutlookAppEvents(this.components);
			this.imageList16 = new System.Windows.Forms.ImageList(this.components);
			this.adxRibbonTabExplorer = new AddinExpress.MSO.ADXRibbonTab(this.components);
			this.adxRibbonGroup2 = new AddinExpress.MSO.ADXRibbonGroup(this.components);
			this.adxRibbonMenuExplorer = new AddinExpress.MSO.ADXRibbonMenu(this.components);
			this.adxOlFormsManager1 = new AddinExpress.OL.ADXOlFormsManager(this.components);
			this.adxOlFormsCollectionItem1 = new AddinExpress.OL.ADXOlFormsCollectionItem(this.components);
			this.adxOlFormsCollectionItem2 = new AddinExpress.OL.ADXOlFormsCollectionItem(this.components);
			this.adxRibbonContextMenu1 = new AddinExpress.MSO.ADXRibbonContextMenu(this.components);
			this.adxRibbonContextMenuHiddenButton = new AddinExpress.MSO.ADXRibbonButton(this.components);
			this.adxRibbonCommand_FilePrint = new AddinExpress.MSO.ADXRibbonCommand(this.components);
			this.adxRibbonCommand_FilePrintQuick = new AddinExpress.MSO.ADXRibbonCommand(this.components);
			this.adxRibbonGroup3 = new AddinExpress.MSO.ADXRibbonGroup(this.components);
			this.adxRibbonMenuInspectorAppointment = new AddinExpress.MSO.ADXRibbonMenu(this.components);
			this.adxRibbonTabInspectorAppointment = new AddinExpress.MSO.ADXRibbonTab(this.components);
			this.adxRibbonCommand_ReplyWithMeetingOnExplorer = new AddinExpress.MSO.ADXRibbonCommand(this.components);
			this.adxRibbonCommand_ReplyWithMeetingOnInspector = new AddinExpress.MSO.ADXRibbonCommand(this.components);
			this.adxRibbonCommand_AcceptInvitationEditResponseOnExplorer = new AddinExpress.MSO.ADXRibbonCommand(this.components);
			this.adxRibbonCommand_DeclineInvitationEditResponseOnExplorer = new AddinExpress.MSO.ADXRibbonCommand(this.components);
			this.adxRibbonCommand_AcceptInvitationEditResponseOnInspector = new AddinExpress.MSO.ADXRibbonCommand(this.components);
			this.adxRibbonCommand_DeclineInvitationEditResponseOnInspector = new AddinExpress.MSO.ADXRibbonCommand(this.components);
			this.adxRibbonCommand_TentativeInvitationEditResponseOnExplorer = new AddinExpress.MSO.ADXRibbonCommand(this.components);
			this.adxRibbonCommand_TentativeInvitationEditResponseOnInspector = new AddinExpress.MSO.ADXRibbonCommand(this.components);
			this.adxRibbonCommand_TentativeProposeNewTimeOnExplorer = new AddinExpress.MSO.ADXRibbonCommand(this.components);
			this.adxRibbonCommand_DeclineAndProposeNewTimeOnExplorer = new AddinExpress.MSO.ADXRibbonCommand(this.components);
			this.adxRibbonCommand_TentativeProposeNewTimeOnInspector = new AddinExpress.MSO.ADXRibbonCommand(this.components);
			this.adxRibbonCommand_DeclineAndProposeNewTimeOnInspector = new AddinExpress.MSO.ADXRibbonCommand(this.components);
			//
			//adxRibbonTabInspector
			//
			this.adxRibbonTabInspector.Caption = "adxRibbonTabInspector";
			this.adxRibbonTabInspector.Controls.Add(this.adxRibbonGroup1);
			this.adxRibbonTabInspector.Id = "adxRibbonTab_9476558bbf164c0b9bbba69be6a86809";
			this.adxRibbonTabInspector.IdMso = "TabNewMailMessage";
			this.adxRibbonTabInspector.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose | AddinExpress.MSO.ADXRibbons.msrOutlookMeetingRequestSend | AddinExpress.MSO.ADXRibbons.msrOutlookResponseCompose;
			//
			//adxRibbonGroup1
			//
			this.adxRibbonGroup1.Caption = "Classification";
			this.adxRibbonGroup1.CenterVertically = true;
			this.adxRibbonGroup1.Controls.Add(this.adxRibbonMenuInspector);
			this.adxRibbonGroup1.Id = "adxRibbonGroup_c4cb1795c6434f00a774cc4aec44badd";
			this.adxRibbonGroup1.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxRibbonGroup1.InsertBeforeIdMso = "GroupSend";
			this.adxRibbonGroup1.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose | AddinExpress.MSO.ADXRibbons.msrOutlookMeetingRequestSend | AddinExpress.MSO.ADXRibbons.msrOutlookResponseCompose;
			this.adxRibbonGroup1.PropertyChanging += new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.adxRibbonGroupInspector_PropertyChanging);
			//
			//adxRibbonMenuInspector
			//
			this.adxRibbonMenuInspector.Caption = "Unclassified";
			this.adxRibbonMenuInspector.Dynamic = true;
			this.adxRibbonMenuInspector.Id = "adxRibbonMenu_d1e48e20c5884dd4bd9f38b9e216a277";
			this.adxRibbonMenuInspector.Image = 0;
			this.adxRibbonMenuInspector.ImageList = this.imageList32;
			this.adxRibbonMenuInspector.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxRibbonMenuInspector.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose | AddinExpress.MSO.ADXRibbons.msrOutlookMeetingRequestSend | AddinExpress.MSO.ADXRibbons.msrOutlookResponseCompose;
			this.adxRibbonMenuInspector.ScreenTip = "Classify current email";
			this.adxRibbonMenuInspector.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
			this.adxRibbonMenuInspector.SuperTip = "Select classification level from the drop down list.";
			this.adxRibbonMenuInspector.OnCreate += new AddinExpress.MSO.ADXRibbonCreateMenu_EventHandler(this.adxRibbonMenuInspector_OnCreate);
			this.adxRibbonMenuInspector.PropertyChanging += new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.adxRibbonMenuInspector_PropertyChanging);
			//
			//imageList32
			//
			this.imageList32.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList32.ImageStream")));
			this.imageList32.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList32.Images.SetKeyName(0, "Blank32x32.png");
			this.imageList32.Images.SetKeyName(1, "ELVEDOR classifier 32x32-Circle.png");
			//
			//imageList64
			//
			this.imageList64.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList64.ImageStream")));
			this.imageList64.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList64.Images.SetKeyName(0, "Icon_SM.ico");
			//
			//adxOutlookAppEvents1
			//
			this.adxOutlookAppEvents1.HandleEvents = ((AddinExpress.MSO.ADXOutlookAppEvents.HandledOutlookEvents)(resources.GetObject("adxOutlookAppEvents1.HandleEvents")));
			this.adxOutlookAppEvents1.ItemSend += new AddinExpress.MSO.ADXOlItemSend_EventHandler(this.adxOutlookAppEvents1_ItemSend);
			this.adxOutlookAppEvents1.Startup += new System.EventHandler(this.adxOutlookAppEvents1_Startup);
			this.adxOutlookAppEvents1.Quit += new System.EventHandler(this.adxOutlookAppEvents1_Quit);
			this.adxOutlookAppEvents1.NewInspector += new AddinExpress.MSO.ADXOlInspector_EventHandler(this.adxOutlookAppEvents1_NewInspector);
			this.adxOutlookAppEvents1.InspectorActivate += new AddinExpress.MSO.ADXOlInspector_EventHandler(this.adxOutlookAppEvents1_InspectorActivate);
			this.adxOutlookAppEvents1.InspectorClose += new AddinExpress.MSO.ADXOlInspector_EventHandler(this.adxOutlookAppEvents1_InspectorClose);
			this.adxOutlookAppEvents1.ExplorerActivate += new AddinExpress.MSO.ADXOlExplorer_EventHandler(this.adxOutlookAppEvents1_ExplorerActivate);
			this.adxOutlookAppEvents1.ExplorerSelectionChange += new AddinExpress.MSO.ADXOlExplorer_EventHandler(this.adxOutlookAppEvents1_ExplorerSelectionChange);
			this.adxOutlookAppEvents1.ExplorerInlineResponse += new AddinExpress.MSO.ADXOlExplorerInlineResponse_EventHandler(this.adxOutlookAppEvents1_ExplorerInlineResponse);
			this.adxOutlookAppEvents1.ExplorerInlineResponseCloseEx += new AddinExpress.MSO.ADXOlExplorerInlineResponseCloseEx_EventHandler(this.adxOutlookAppEvents1_ExplorerInlineResponseCloseEx);
			//
			//imageList16
			//
			this.imageList16.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList16.ImageStream")));
			this.imageList16.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList16.Images.SetKeyName(0, "ELVEDOR classification dash 16x16.png");
			this.imageList16.Images.SetKeyName(1, "ELVEDOR classification plus 16x16.png");
			//
			//adxRibbonTabExplorer
			//
			this.adxRibbonTabExplorer.Caption = "adxRibbonTabExplorer";
			this.adxRibbonTabExplorer.Context = "Outlook.TabComposeTools";
			this.adxRibbonTabExplorer.Controls.Add(this.adxRibbonGroup2);
			this.adxRibbonTabExplorer.Id = "adxRibbonTab_4cb7dceecb6a4426b9e7a36282132202";
			this.adxRibbonTabExplorer.IdMso = "TabMessage";
			this.adxRibbonTabExplorer.InsertBeforeIdMso = "GroupClipbord";
			this.adxRibbonTabExplorer.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
			//
			//adxRibbonGroup2
			//
			this.adxRibbonGroup2.Caption = "Classification";
			this.adxRibbonGroup2.Controls.Add(this.adxRibbonMenuExplorer);
			this.adxRibbonGroup2.Id = "adxRibbonGroup_e6346505a82f4d119a88c4b3fbc1848c";
			this.adxRibbonGroup2.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxRibbonGroup2.InsertBeforeIdMso = "GroupClipboard";
			this.adxRibbonGroup2.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
			this.adxRibbonGroup2.PropertyChanging += new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.adxRibbonGroupExplorer_PropertyChanging);
			//
			//adxRibbonMenuExplorer
			//
			this.adxRibbonMenuExplorer.Caption = "Unclassified";
			this.adxRibbonMenuExplorer.Dynamic = true;
			this.adxRibbonMenuExplorer.Id = "adxRibbonMenu_e65c445a2e0341449f579cbbe54edac5";
			this.adxRibbonMenuExplorer.Image = 0;
			this.adxRibbonMenuExplorer.ImageList = this.imageList32;
			this.adxRibbonMenuExplorer.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxRibbonMenuExplorer.InsertBeforeIdMso = "GroupClipboard";
			this.adxRibbonMenuExplorer.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
			this.adxRibbonMenuExplorer.ScreenTip = "Classify current email";
			this.adxRibbonMenuExplorer.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
			this.adxRibbonMenuExplorer.SuperTip = "Select classification level from the drop down list.";
			this.adxRibbonMenuExplorer.OnCreate += new AddinExpress.MSO.ADXRibbonCreateMenu_EventHandler(this.adxRibbonMenuExplorer_OnCreate);
			this.adxRibbonMenuExplorer.PropertyChanging += new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.adxRibbonMenuExplorer_PropertyChanging);
			//
			//adxOlFormsManager1
			//
			this.adxOlFormsManager1.Items.Add(this.adxOlFormsCollectionItem1);
			this.adxOlFormsManager1.Items.Add(this.adxOlFormsCollectionItem2);
			this.adxOlFormsManager1.ADXBeforeFolderSwitch += new AddinExpress.OL.ADXOlFormsManager.BeforeFolderSwitch_EventHandler(this.adxOlFormsManager1_ADXBeforeFolderSwitch);
			this.adxOlFormsManager1.ADXReadingPaneShow += new AddinExpress.OL.ADXOlFormsManager.ReadingPaneShow_EventHandler(this.adxOlFormsManager1_ADXReadingPaneShow);
			this.adxOlFormsManager1.OnError += new AddinExpress.OL.ADXOlFormsManager.Error_EventHandler(this.adxOlFormsManager1_OnError);
			this.adxOlFormsManager1.SetOwner(this);
			//
			//adxOlFormsCollectionItem1
			//
			this.adxOlFormsCollectionItem1.Cached = AddinExpress.OL.ADXOlCachingStrategy.OneInstanceForAllFolders;
			this.adxOlFormsCollectionItem1.FormClassName = "CyreVel.Pane";
			this.adxOlFormsCollectionItem1.InspectorItemTypes = AddinExpress.OL.ADXOlInspectorItemTypes.olMail | AddinExpress.OL.ADXOlInspectorItemTypes.olAppointment | AddinExpress.OL.ADXOlInspectorItemTypes.olContact | AddinExpress.OL.ADXOlInspectorItemTypes.olTask | AddinExpress.OL.ADXOlInspectorItemTypes.olJournal | AddinExpress.OL.ADXOlInspectorItemTypes.olNote | AddinExpress.OL.ADXOlInspectorItemTypes.olReport;
			this.adxOlFormsCollectionItem1.InspectorLayout = AddinExpress.OL.ADXOlInspectorLayout.TopSubpane;
			this.adxOlFormsCollectionItem1.IsHiddenStateAllowed = false;
			this.adxOlFormsCollectionItem1.IsMinimizedStateAllowed = false;
			this.adxOlFormsCollectionItem1.RegionBorder = AddinExpress.OL.ADXRegionBorderStyle.None;
			this.adxOlFormsCollectionItem1.Splitter = AddinExpress.OL.ADXOlSplitterBehavior.None;
			this.adxOlFormsCollectionItem1.UseOfficeThemeForBackground = false;
			//
			//adxOlFormsCollectionItem2
			//
			this.adxOlFormsCollectionItem2.Cached = AddinExpress.OL.ADXOlCachingStrategy.OneInstanceForAllFolders;
			this.adxOlFormsCollectionItem2.ExplorerItemTypes = AddinExpress.OL.ADXOlExplorerItemTypes.olMailItem;
			this.adxOlFormsCollectionItem2.ExplorerLayout = AddinExpress.OL.ADXOlExplorerLayout.TopReadingPane;
			this.adxOlFormsCollectionItem2.FormClassName = "CyreVel.Pane";
			this.adxOlFormsCollectionItem2.IsHiddenStateAllowed = false;
			this.adxOlFormsCollectionItem2.IsMinimizedStateAllowed = false;
			//
			//adxRibbonContextMenu1
			//
			this.adxRibbonContextMenu1.ContextMenuNames.AddRange(new string[] {
            "Outlook.Explorer.ContextMenuMailItem",
            "Outlook.Explorer.ContextMenuMultipleItems"});
			this.adxRibbonContextMenu1.Controls.Add(this.adxRibbonContextMenuHiddenButton);
			this.adxRibbonContextMenu1.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailRead | AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose | AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
			//
			//adxRibbonContextMenuHiddenButton
			//
			this.adxRibbonContextMenuHiddenButton.Caption = "ELVEDORHiddenButton";
			this.adxRibbonContextMenuHiddenButton.Id = "adxRibbonButton_6828e9795324446a93617c015aecf696";
			this.adxRibbonContextMenuHiddenButton.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxRibbonContextMenuHiddenButton.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailRead | AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose | AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
			this.adxRibbonContextMenuHiddenButton.Visible = false;
			this.adxRibbonContextMenuHiddenButton.PropertyChanging += new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.adxRibbonContextMenuHiddenButton_PropertyChanging);
			//
			//adxRibbonCommand_FilePrint
			//
			this.adxRibbonCommand_FilePrint.Id = "adxRibbonCommand_9661d028ebad42e888d6b2c25a69ba10";
			this.adxRibbonCommand_FilePrint.IdMso = "FilePrint";
			this.adxRibbonCommand_FilePrint.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailRead | AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose | AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
			this.adxRibbonCommand_FilePrint.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_FilePrint_OnAction);
			//
			//adxRibbonCommand_FilePrintQuick
			//
			this.adxRibbonCommand_FilePrintQuick.Id = "adxRibbonCommand_78024ded00d94427a59cfc50abf16a43";
			this.adxRibbonCommand_FilePrintQuick.IdMso = "FilePrintQuick";
			this.adxRibbonCommand_FilePrintQuick.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailRead | AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose;
			this.adxRibbonCommand_FilePrintQuick.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_FilePrintQuick_OnAction);
			//
			//adxRibbonGroup3
			//
			this.adxRibbonGroup3.Caption = "Classification";
			this.adxRibbonGroup3.CenterVertically = true;
			this.adxRibbonGroup3.Controls.Add(this.adxRibbonMenuInspectorAppointment);
			this.adxRibbonGroup3.Id = "adxRibbonGroup_fa38296e40c144f6b2137da46b687b3b";
			this.adxRibbonGroup3.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxRibbonGroup3.InsertBeforeIdMso = "GroupSend";
			this.adxRibbonGroup3.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookAppointment;
			this.adxRibbonGroup3.PropertyChanging += new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.adxRibbonGroupInspectorAppointment_PropertyChanging);
			//
			//adxRibbonMenuInspectorAppointment
			//
			this.adxRibbonMenuInspectorAppointment.Caption = "Unclassified";
			this.adxRibbonMenuInspectorAppointment.Dynamic = true;
			this.adxRibbonMenuInspectorAppointment.Id = "adxRibbonMenu_da49479c26d340919c0d03f8084a749e";
			this.adxRibbonMenuInspectorAppointment.Image = 0;
			this.adxRibbonMenuInspectorAppointment.ImageList = this.imageList32;
			this.adxRibbonMenuInspectorAppointment.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxRibbonMenuInspectorAppointment.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookAppointment;
			this.adxRibbonMenuInspectorAppointment.ScreenTip = "Classify current item";
			this.adxRibbonMenuInspectorAppointment.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
			this.adxRibbonMenuInspectorAppointment.SuperTip = "Select classification level from the drop down list.";
			this.adxRibbonMenuInspectorAppointment.OnCreate += new AddinExpress.MSO.ADXRibbonCreateMenu_EventHandler(this.adxRibbonMenuInspectorAppointment_OnCreate);
			this.adxRibbonMenuInspectorAppointment.PropertyChanging += new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.adxRibbonMenuInspectorAppointment_PropertyChanging);
			//
			//adxRibbonTabInspectorAppointment
			//
			this.adxRibbonTabInspectorAppointment.Caption = "adxRibbonTabInspectorAppointment";
			this.adxRibbonTabInspectorAppointment.Controls.Add(this.adxRibbonGroup3);
			this.adxRibbonTabInspectorAppointment.Id = "adxRibbonTab_bd62e0cab1f94fdfa496990bb6484bc9";
			this.adxRibbonTabInspectorAppointment.IdMso = "TabAppointment";
			this.adxRibbonTabInspectorAppointment.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookAppointment;
			//
			//adxRibbonCommand_ReplyWithMeetingOnExplorer
			//
			this.adxRibbonCommand_ReplyWithMeetingOnExplorer.Id = "adxRibbonCommand_4161c8ebafe44fb1811400f9cf8ee987";
			this.adxRibbonCommand_ReplyWithMeetingOnExplorer.IdMso = "ReplyWithMeeting";
			this.adxRibbonCommand_ReplyWithMeetingOnExplorer.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
			this.adxRibbonCommand_ReplyWithMeetingOnExplorer.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_ReplyWithMeetingOnExplorer_OnAction);
			//
			//adxRibbonCommand_ReplyWithMeetingOnInspector
			//
			this.adxRibbonCommand_ReplyWithMeetingOnInspector.Id = "adxRibbonCommand_71af3b08c41543d08ebc174bd9669f34";
			this.adxRibbonCommand_ReplyWithMeetingOnInspector.IdMso = "ReplyWithMeeting";
			this.adxRibbonCommand_ReplyWithMeetingOnInspector.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailRead | AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose;
			this.adxRibbonCommand_ReplyWithMeetingOnInspector.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_ReplyWithMeetingOnInspector_OnAction);
			//
			//adxRibbonCommand_AcceptInvitationEditResponseOnExplorer
			//
			this.adxRibbonCommand_AcceptInvitationEditResponseOnExplorer.Id = "adxRibbonCommand_31173712ec3641aaa94a6fb8802a1de5";
			this.adxRibbonCommand_AcceptInvitationEditResponseOnExplorer.IdMso = "AcceptInvitationEditResponse";
			this.adxRibbonCommand_AcceptInvitationEditResponseOnExplorer.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
			this.adxRibbonCommand_AcceptInvitationEditResponseOnExplorer.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_AcceptInvitationEditResponseOnExplorer_OnAction);
			//
			//adxRibbonCommand_DeclineInvitationEditResponseOnExplorer
			//
			this.adxRibbonCommand_DeclineInvitationEditResponseOnExplorer.Id = "adxRibbonCommand_e9a48ae2282e458a9165a7d1477c3983";
			this.adxRibbonCommand_DeclineInvitationEditResponseOnExplorer.IdMso = "DeclineInvitationEditResponse";
			this.adxRibbonCommand_DeclineInvitationEditResponseOnExplorer.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
			this.adxRibbonCommand_DeclineInvitationEditResponseOnExplorer.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_DeclineInvitationEditResponseOnExplorer_OnAction);
			//
			//adxRibbonCommand_AcceptInvitationEditResponseOnInspector
			//
			this.adxRibbonCommand_AcceptInvitationEditResponseOnInspector.Id = "adxRibbonCommand_d19095e12527419eb358e9bd393d8eb5";
			this.adxRibbonCommand_AcceptInvitationEditResponseOnInspector.IdMso = "AcceptInvitationEditResponse";
			this.adxRibbonCommand_AcceptInvitationEditResponseOnInspector.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMeetingRequestRead;
			this.adxRibbonCommand_AcceptInvitationEditResponseOnInspector.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_AcceptInvitationEditResponseOnInspector_OnAction);
			//
			//adxRibbonCommand_DeclineInvitationEditResponseOnInspector
			//
			this.adxRibbonCommand_DeclineInvitationEditResponseOnInspector.Id = "adxRibbonCommand_c353dbf84dd9466c96d68e0402859ddc";
			this.adxRibbonCommand_DeclineInvitationEditResponseOnInspector.IdMso = "DeclineInvitationEditResponse";
			this.adxRibbonCommand_DeclineInvitationEditResponseOnInspector.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMeetingRequestRead;
			this.adxRibbonCommand_DeclineInvitationEditResponseOnInspector.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_DeclineInvitationEditResponseOnInspector_OnAction);
			//
			//adxRibbonCommand_TentativeInvitationEditResponseOnExplorer
			//
			this.adxRibbonCommand_TentativeInvitationEditResponseOnExplorer.Id = "adxRibbonCommand_fa35ed4475f743af9e7b3341849ff32f";
			this.adxRibbonCommand_TentativeInvitationEditResponseOnExplorer.IdMso = "TentativeInvitationEditResponse";
			this.adxRibbonCommand_TentativeInvitationEditResponseOnExplorer.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
			this.adxRibbonCommand_TentativeInvitationEditResponseOnExplorer.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_TentativeInvitationEditResponseOnExplorer_OnAction);
			//
			//adxRibbonCommand_TentativeInvitationEditResponseOnInspector
			//
			this.adxRibbonCommand_TentativeInvitationEditResponseOnInspector.Id = "adxRibbonCommand_00a72fd300b242898bb9af78d22a55f5";
			this.adxRibbonCommand_TentativeInvitationEditResponseOnInspector.IdMso = "TentativeInvitationEditResponse";
			this.adxRibbonCommand_TentativeInvitationEditResponseOnInspector.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMeetingRequestRead;
			this.adxRibbonCommand_TentativeInvitationEditResponseOnInspector.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_TentativeInvitationEditResponseOnInspector_OnAction);
			//
			//adxRibbonCommand_TentativeProposeNewTimeOnExplorer
			//
			this.adxRibbonCommand_TentativeProposeNewTimeOnExplorer.Id = "adxRibbonCommand_431f30b3d0ca4103b27cb23057ea971b";
			this.adxRibbonCommand_TentativeProposeNewTimeOnExplorer.IdMso = "TentativeProposeNewTime";
			this.adxRibbonCommand_TentativeProposeNewTimeOnExplorer.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
			this.adxRibbonCommand_TentativeProposeNewTimeOnExplorer.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_TentativeProposeNewTimeOnExplorer_OnAction);
			//
			//adxRibbonCommand_DeclineAndProposeNewTimeOnExplorer
			//
			this.adxRibbonCommand_DeclineAndProposeNewTimeOnExplorer.Id = "adxRibbonCommand_7192283479474308bf1b8e9903c576ed";
			this.adxRibbonCommand_DeclineAndProposeNewTimeOnExplorer.IdMso = "DeclineAndProposeNewTime";
			this.adxRibbonCommand_DeclineAndProposeNewTimeOnExplorer.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
			this.adxRibbonCommand_DeclineAndProposeNewTimeOnExplorer.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_DeclineAndProposeNewTimeOnExplorer_OnAction);
			//
			//adxRibbonCommand_TentativeProposeNewTimeOnInspector
			//
			this.adxRibbonCommand_TentativeProposeNewTimeOnInspector.Id = "adxRibbonCommand_1be603cf2f1149c6961ee787990d917b";
			this.adxRibbonCommand_TentativeProposeNewTimeOnInspector.IdMso = "TentativeProposeNewTime";
			this.adxRibbonCommand_TentativeProposeNewTimeOnInspector.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMeetingRequestRead;
			this.adxRibbonCommand_TentativeProposeNewTimeOnInspector.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_TentativeProposeNewTimeOnInspector_OnAction);
			//
			//adxRibbonCommand_DeclineAndProposeNewTimeOnInspector
			//
			this.adxRibbonCommand_DeclineAndProposeNewTimeOnInspector.Id = "adxRibbonCommand_338022a009af492ea10de377168216ff";
			this.adxRibbonCommand_DeclineAndProposeNewTimeOnInspector.IdMso = "DeclineAndProposeNewTime";
			this.adxRibbonCommand_DeclineAndProposeNewTimeOnInspector.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMeetingRequestRead;
			this.adxRibbonCommand_DeclineAndProposeNewTimeOnInspector.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_DeclineAndProposeNewTimeOnInspector_OnAction);
			//
			//AddinModule
			//
			this.AddinName = "ELVEDOR Classifier";
			this.Description = "ELVEDOR Outlook Mail Classifier";
			this.RegisterForAllUsers = true;
			this.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaOutlook;
			this.AddinInitialize += new AddinExpress.MSO.ADXEvents_EventHandler(this.AddinModule_AddinInitialize);
			this.AddinStartupComplete += new AddinExpress.MSO.ADXEvents_EventHandler(this.AddinModule_AddinStartupComplete);
			this.AddinFinalize += new AddinExpress.MSO.ADXEvents_EventHandler(this.AddinModule_AddinFinalize);
			this.AddinBeginShutdown += new AddinExpress.MSO.ADXEvents_EventHandler(this.AddinModule_AddinBeginShutdown);
			this.OnError += new AddinExpress.MSO.ADXError_EventHandler(this.AddinModule_OnError);
			this.OnSendMessage += new AddinExpress.MSO.ADXSendMessage_EventHandler(this.AddinModule_OnSendMessage);
			this.OnRibbonBeforeCreate += new AddinExpress.MSO.ADXRibbonBeforeCreate_EventHandler(this.AddinModule_OnRibbonBeforeCreate);
		}
		#region Add-in Express Automatic Code

		#region Add-in Express Menu Items and Toolbar
		private ADXRibbonTab adxRibbonTabInspector;
		private ADXRibbonGroup adxRibbonGroup1;
		private ADXRibbonMenu adxRibbonMenuInspector;
		/// <summary>
		/// The image lists, app-events component and forms manager are public, unlike the ribbon
		/// controls.
		/// </summary>
		public ImageList imageList32;
		public ImageList imageList64;
		public ADXOutlookAppEvents adxOutlookAppEvents1;
		private ImageList imageList16;
		private ADXRibbonTab adxRibbonTabExplorer;
		private ADXRibbonGroup adxRibbonGroup2;
		private ADXRibbonMenu adxRibbonMenuExplorer;
		public ADXOlFormsManager adxOlFormsManager1;
		private ADXOlFormsCollectionItem adxOlFormsCollectionItem1;
		private ADXOlFormsCollectionItem adxOlFormsCollectionItem2;
		private ADXRibbonContextMenu adxRibbonContextMenu1;
		private ADXRibbonButton adxRibbonContextMenuHiddenButton;
		private ADXRibbonCommand adxRibbonCommand_FilePrint;
		private ADXRibbonCommand adxRibbonCommand_FilePrintQuick;
		private ADXRibbonGroup adxRibbonGroup3;
		private ADXRibbonMenu adxRibbonMenuInspectorAppointment;
		private ADXRibbonTab adxRibbonTabInspectorAppointment;
		private ADXRibbonCommand adxRibbonCommand_ReplyWithMeetingOnExplorer;
		private ADXRibbonCommand adxRibbonCommand_ReplyWithMeetingOnInspector;
		private ADXRibbonCommand adxRibbonCommand_AcceptInvitationEditResponseOnExplorer;
		private ADXRibbonCommand adxRibbonCommand_DeclineInvitationEditResponseOnExplorer;
		private ADXRibbonCommand adxRibbonCommand_AcceptInvitationEditResponseOnInspector;
		private ADXRibbonCommand adxRibbonCommand_DeclineInvitationEditResponseOnInspector;
		private ADXRibbonCommand adxRibbonCommand_TentativeInvitationEditResponseOnExplorer;
		private ADXRibbonCommand adxRibbonCommand_TentativeInvitationEditResponseOnInspector;
		private ADXRibbonCommand adxRibbonCommand_TentativeProposeNewTimeOnExplorer;
		private ADXRibbonCommand adxRibbonCommand_DeclineAndProposeNewTimeOnExplorer;
		private ADXRibbonCommand adxRibbonCommand_TentativeProposeNewTimeOnInspector;
		private ADXRibbonCommand adxRibbonCommand_DeclineAndProposeNewTimeOnInspector;
		#endregion
		#endregion

		/// <summary>
		/// Copies mMenuItems into a new list while holding mSettingsLock, so the caller can
		/// enumerate the result after the lock is released.
		/// </summary>
		public System.Collections.Generic.List<string> GetClassificationLevels()
		{
			System.Collections.Generic.List<string> result = new System.Collections.Generic.List<string>();

			lock (mSettingsLock)
			{
				foreach (string item in mMenuItems)
					result.Add(item);
			}

			return result;
		}
		/// <summary>
		/// Returns an empty string if serialization throws; the exception is only logged.
		/// </summary>
		private string PackClassification(ClassificationData classificationData)
		{
			string xmlData = string.Empty;

			try
			{
				System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument() { PreserveWhitespace = true };

				// For labelName "Public" and labelValue "1", the element serializes as <root
				// xml:space="preserve"><mln>Public</mln><mlv>1</mlv></root>, where root is the
				// value of mAttributeInternal. Its UTF-8 bytes are then Base64-encoded.
				System.Xml.XmlNode parentNode = xmlDocument.CreateElement(mAttributeInternal);
				// Marks whitespace as significant so spacing inside label text survives the round
				// trip through UnPackClassification.
				System.Xml.XmlAttribute xmlAttribute = xmlDocument.CreateAttribute("xml:space");
				xmlAttribute.Value = "preserve";
				parentNode.Attributes.Append(xmlAttribute);
				xmlDocument.AppendChild(parentNode);

				System.Xml.XmlNode attributeName = xmlDocument.CreateElement("mln");
				attributeName.InnerText = classificationData.labelName;
				parentNode.AppendChild(attributeName);

				attributeName = xmlDocument.CreateElement("mlv");
				attributeName.InnerText = classificationData.labelValue;
				parentNode.AppendChild(attributeName);

				xmlData = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(parentNode.OuterXml));
			}
			catch (System.Exception exception)
			{
				WriteLog(LogLevel.EXCEPTION, "PackClassification: " + exception.Message);
			}

			return xmlData;
		}
		/// <summary>
		/// Returns null on any failure, including invalid Base64, malformed XML, or a missing mln
		/// or mlv node. Callers must check for null.
		/// </summary>
		private ClassificationData UnPackClassification(string data)
		{
			ClassificationData classificationData = new ClassificationData();

			try
			{
				byte[] decodedBytes = Convert.FromBase64String(data);
				string stringData = System.Text.Encoding.UTF8.GetString(decodedBytes);

				System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument() { PreserveWhitespace = true };
				xmlDocument.LoadXml(stringData);

				// The absolute path matches only when the root element is named
				// mAttributeInternal. Otherwise SelectSingleNode yields null, and the InnerText
				// access throws into the catch.
				System.Xml.XmlNode attributeName = xmlDocument.DocumentElement.SelectSingleNode("/" + mAttributeInternal + "/mln");
				classificationData.labelName = attributeName.InnerText;

				attributeName = xmlDocument.DocumentElement.SelectSingleNode("/" + mAttributeInternal + "/mlv");
				classificationData.labelValue = attributeName.InnerText;
			}
			catch (System.Exception exception)
			{
				WriteLog(LogLevel.EXCEPTION, "UnPackClassification: " + exception.Message);
				classificationData = null;
			}

			return classificationData;
		}
	}
}
