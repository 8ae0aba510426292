using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;
using ClassifierDialogs;
using Xunit;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace CyreVel.Tests
{
    /// <summary>
    /// The Outlook add-in's jobs, each through the module as OfficeHost starts it, then the rules
    /// they rest on. The sample policy: ELVEDOR, agent inspection of every send, ad hoc menu and a
    /// forced label on send (FORCEUSER), labels Secret > Confidential > Internal > Public, the label
    /// stamped as a body header line and into the subject "[LABEL] subject".
    /// </summary>
    public class CyreVelTests
    {
        // ------------------------------------------------------------------ jobs

        [Fact]
        public void ComposeMenuLabel_SentMailCarriesItInSubjectBodyAndHeaders_AndTheAgentInspectsIt()
        {
            using (OutlookRun run = new OutlookRun())
            {
                File.WriteAllText(run.Path_("notes.txt"), "numbers");
                // The label is clicked before send, so sending raises no dialog; the test checks
                // this with Assert.Empty(run.Dialogs) at the end.
                run.Do("new", "to bob@example.com", "subject Quarterly numbers", "type Please see attached.", "attach notes.txt", "click Confidential");
                Assert.Equal("Confidential", OutlookRun.Label(run.Open));
                run.Do("send");

                Outlook.OutlookItem sent = run.LastSent;
                Assert.True(sent.Sent);
                Assert.Equal("[CONFIDENTIAL] Quarterly numbers", sent.Subject);
                // The header line comes first and ends in "\r", as the start of a CRLF line; the
                // typed text follows it.
                Assert.StartsWith("Classification: CONFIDENTIAL\r", sent.Body);
                Assert.Contains("Please see attached.", sent.Body);
                Assert.Equal("Confidential", OutlookRun.HeaderLabel(sent));
                // The header appears in lower case in the transport headers.
                Assert.Contains("x-elvedor-classification: ", Convert.ToString(sent.PropertyAccessor.GetProperty(Outlook.OutlookItem.PR_TRANSPORT_MESSAGE_HEADERS)));
                Assert.Equal("success", sent.PropertyAccessor.GetProperty(Outlook.OutlookItem.PS_INTERNET_HEADERS + "DLPScanned"));

                // The positions used are: 0 is the application tag, 4 the label, 7 the recipient
                // and 10 the subject. The attachment path comes last.
                ClassifierAgent.AgentRecord request = run.AgentRecords.Single(r => r.Kind == "inspection");
                Assert.Equal("olk", request.Fields[0]);
                Assert.Equal("Confidential", request.Fields[4]);
                Assert.Equal("bob@example.com", request.Fields[7]);
                Assert.Equal("Quarterly numbers", request.Fields[10]);
                Assert.EndsWith("notes.txt", request.Fields.Last());
                Assert.Empty(run.Dialogs);
            }
        }

        [Fact]
        public void Send_WithoutALabel_AsksForOne_AndACancelledChoiceStopsTheSend()
        {
            using (OutlookRun run = new OutlookRun())
            {
                // The answer is queued before the send that asks for it. A cancel leaves the mail
                // unsent and still unlabelled.
                run.Answer("cancel");
                run.Do("new", "to carol@example.com", "subject Hello", "send");
                Assert.Equal("SelectEmailClassification", run.Dialogs.Single().Function);
                // The choices are listed highest first, in the policy's order.
                Assert.Equal(new[] { "Secret", "Confidential", "Internal", "Public" }, run.Dialogs.Single().Fields(0));
                Assert.Null(run.LastSent);
                Assert.Null(OutlookRun.Label(run.Open));

                // A second send on the same open mail asks again and takes the newly queued
                // answer.
                run.Answer("Internal");
                run.Do("send");
                Assert.Equal("[INTERNAL] Hello", run.LastSent.Subject);
                Assert.Equal("Internal", OutlookRun.HeaderLabel(run.LastSent));
            }
        }

        [Fact]
        public void Reply_ReplyAll_Forward_AndVote_CarryTheLabelOfTheReceivedMail()
        {
            using (OutlookRun run = new OutlookRun())
            {
                run.Do("new", "to erin@example.com", "subject Plan", "click Secret", "send", "receive", "folder inbox", "select 1");
                Assert.Contains("+ pane (explorer): This mail is Secret", run.Out.ToString());

                foreach (string response in new[] { "reply", "replyall", "forward", "vote Yes" })
                {
                    // Each response opens its own inspector, which is closed before the next
                    // response.
                    run.Do(response);
                    Assert.Equal("Secret", OutlookRun.Label(run.Open));
                    run.Do("close");
                }
                run.Do("reply", "type Thanks", "send");
                // "RE: " stays outside the bracket, and no second label prefix is added to the
                // inherited subject.
                Assert.Equal("RE: [SECRET] Plan", run.LastSent.Subject);
                Assert.Equal("Secret", OutlookRun.HeaderLabel(run.LastSent));
                // A reply to the sent mail in Sent Items carries its label too.
                run.Do("folder sent", "select 1", "reply");
                Assert.Equal("Secret", OutlookRun.Label(run.Open));
                Assert.Empty(run.Dialogs);
            }
        }
    
        [Fact]
        public void MeetingRequest_CarriesTheAppointmentsLabel_AndADeclineResponseCopiesIt()
        {
            using (OutlookRun run = new OutlookRun())
            {
                run.Do("new appointment", "subject Budget review", "to frank@example.com", "click Confidential", "send");
                Outlook.OutlookItem request = run.LastSent;
                Assert.Equal("IPM.Schedule.Meeting.Request", request.MessageClass);
                Assert.Equal("[CONFIDENTIAL] Budget review", request.Subject);
                Assert.StartsWith("Classification: CONFIDENTIAL", request.Body);
                Assert.Equal("Confidential", OutlookRun.HeaderLabel(request));
                // The organizer's own calendar entry is labelled as well as the request.
                Assert.Equal("Confidential", OutlookRun.Label(run.Last(Outlook.OlDefaultFolders.olFolderCalendar)));

                // The attendee declines with "edit the response": the response inspector gets the label.
                run.Do("receive", "folder inbox", "select 1", "decline");
                Assert.Equal("IPM.Schedule.Meeting.Resp.Neg", run.Open.MessageClass);
                Assert.Equal("Confidential", OutlookRun.Label(run.Open));
                run.Do("send");
                Assert.Equal("IPM.Schedule.Meeting.Resp.Neg", run.LastSent.MessageClass);
                // There are two inspections: the request's send and the decline's send.
                Assert.Equal(2, run.AgentRecords.Count(r => r.Kind == "inspection"));
            }
        }

        [Fact]
        public void CancellingAFutureMeeting_SendsTheLabelledCancellation_AndItsDeletionIsInspected()
        {
            using (OutlookRun run = new OutlookRun())
            {
                // Nothing is clicked before the send, so the single dialog checked below is
                // answered with Internal.
                run.Answer("Internal");
                run.Do("new appointment", "subject Offsite", "to lee@example.com", "send", "folder calendar", "select 1", "open", "cancelmeeting");

                Assert.Equal("IPM.Schedule.Meeting.Canceled", run.LastSent.MessageClass);
                Assert.Equal("[INTERNAL] Offsite", run.LastSent.Subject);
                // After the cancellation the calendar is empty; the entry moves to Deleted Items
                // with its label.
                Assert.Equal(0, run.App.Session.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderCalendar).Items.Count);
                Outlook.OutlookItem deleted = run.Last(Outlook.OlDefaultFolders.olFolderDeletedItems);
                Assert.Equal("Internal", OutlookRun.Label(deleted));
                // The request's send and the deleted cancelled meeting (OutlookItemsEventsClass1.BeforeItemMove).
                Assert.Equal(2, run.AgentRecords.Count(r => r.Kind == "inspection"));
                Assert.Single(run.Dialogs);
            }
        }

        [Fact]
        public void ScreenAndPrintWatermarks_PostTheLabelOfTheItemInFront()
        {
            using (OutlookRun run = new OutlookRun())
            {
                // The 1.5 s wait lets the watermark timer fire. The screen post may repeat, so it
                // is matched with Any or Contains, never Single.
                run.Do("screen on", "printsignal on", "new", "subject Watermarks", "click Secret", "wait 1.5", "print");
                Func<ClassifierAgent.AgentRecord, bool> screenPost = r => r.Kind == "https" && r.Name.EndsWith("/ActiveWindowInfo") && r.Parts["JsonContent"] == "{\"labelText\":\"SECRET\"}";
                Func<ClassifierAgent.AgentRecord, bool> printPost = r => r.Kind == "https" && r.Name.EndsWith("/PrintWatermarkInfo");
                // Posts reach the agent on its own threads, so the test waits for them.
                run.AwaitAgent(records => records.Any(screenPost) && records.Any(printPost));
                Assert.Contains(run.AgentRecords, r => screenPost(r));
                ClassifierAgent.AgentRecord print = run.AgentRecords.Single(printPost);
                Assert.Equal("ol", print.Parts["AppId"]);
                Assert.Equal("{\"labelText\":\"SECRET\"}", print.Parts["JsonContent"]);

                // The main window in front: the watermark is cleared.
                int before = run.AgentRecords.Count;
                run.Do("explorer", "wait 1.5");
                run.AwaitAgent(records => records.Skip(before).Any(r => r.Kind == "https"));
                Assert.Equal("ol", run.AgentRecords.Last(r => r.Kind == "https").Parts["AppId"]);
                // A post without JsonContent clears the watermark.
                Assert.False(run.AgentRecords.Last(r => r.Kind == "https").Parts.ContainsKey("JsonContent"));
            }
        }

        [Fact]
        public void NordatoIntegration_HidesTheLabelMenus_AndItsSendIsInspectedWithItsOwnTag()
        {
            using (OutlookRun run = new OutlookRun(p => OutlookRun.Field(p, "integration", 2)))
            {
                Assert.All(run.Session.Ctx.Module.GetComponents<AddinExpress.MSO.ADXRibbonGroup>(), g => Assert.False(g.Visible));
                run.Do("new", "to gina@example.com", "subject Figures", "send");
                Assert.Equal("Figures", run.LastSent.Subject);
                // With integration 2 there is no label prefix and no label header, yet the send is
                // still inspected and marked as scanned.
                Assert.Null(OutlookRun.HeaderLabel(run.LastSent));
                Assert.Equal("olkTS", run.AgentRecords.Single(r => r.Kind == "inspection").Fields[0]);
                Assert.Equal("success", run.LastSent.PropertyAccessor.GetProperty(Outlook.OutlookItem.PS_INTERNET_HEADERS + "DLPScanned"));
                Assert.Empty(run.Dialogs);
            }
        }

        [Fact]
        public void InlineResponse_TakesTheLabel_AndTheExplorerMenuChangesIt()
        {
            using (OutlookRun run = new OutlookRun())
            {
                run.Do("new", "to ann@example.com", "subject Plan", "click Internal", "send", "receive", "folder inbox", "select 1", "inline");
                Outlook.OutlookItem inline = (Outlook.OutlookItem)run.App.ActiveExplorer().ActiveInlineResponse;
                Assert.Equal("Internal", OutlookRun.Label(inline));
                run.Do("inlineclick Secret");
                Assert.Equal("Secret", OutlookRun.Label(inline));
                Assert.Contains("+ pane (explorer): This mail is Secret", run.Out.ToString());
            }
        }

        [Fact]
        public void ContextMenuOnAReceivedMeeting_CopiesItsLabelToTheAttendeesAppointment()
        {
            using (OutlookRun run = new OutlookRun())
            {
                run.Do("new appointment", "subject Review", "to max@example.com", "click Secret", "send", "receive");
                // The attendee's copy of the meeting in the calendar, without a label yet.
                Outlook.AppointmentItem appointment = (Outlook.AppointmentItem)run.Last(Outlook.OlDefaultFolders.olFolderCalendar);
                // The attendee's entry starts unlabelled; only selecting the request gives it a
                // label.
                Assert.Equal(Outlook.OlResponseStatus.olResponseNotResponded, appointment.ResponseStatus);
                Assert.Null(OutlookRun.Label(appointment));
                // Selecting the request copies the label too; give the entry another one before the right click.
                run.Do("folder inbox", "select 1");
                Assert.Equal("Secret", OutlookRun.Label(appointment));
                Outlook.UserProperty label = appointment.UserProperties.Find("Classification");
                // The stored value is Base64 of UTF-8 text containing the label name. It is
                // decoded, the name swapped and re-encoded, which gives the entry a different
                // label without using the menu.
                label.Value = Convert.ToBase64String(Encoding.UTF8.GetBytes(Encoding.UTF8.GetString(Convert.FromBase64String((string)label.Value)).Replace("Secret", "Public")));
                Assert.Equal("Public", OutlookRun.Label(appointment));

                run.Do("rightclick");
                // The right click overrides the entry's own label with the request's.
                Assert.Equal("Secret", OutlookRun.Label(appointment));
            }
        }

        [Fact]
        public void Attachments_ALabelledFileRaisesTheMailsLabel_AndUnderForceCorrectAnUnlabelledOneIsRefused()
        {
            // Adding a forceCorrect element to the settings turns on refusal of unlabelled
            // attachments.
            using (OutlookRun run = new OutlookRun(p => OutlookRun.Settings(p).Add(new XElement("forceCorrect"))))
            {
                run.MakeDocument("report.docx", "Secret");
                // A null label writes the document without any label.
                run.MakeDocument("draft.docx", null);
                run.Do("new", "to kim@example.com", "subject Attach", "attach report.docx");
                // Attaching the Secret file raises the unlabelled mail to Secret.
                Assert.Equal("Secret", OutlookRun.Label(run.Open));
                run.Do("menu");
                // Labels below the attachment's are disabled in the menu.
                Assert.Contains("| Confidential [disabled]", run.Out.ToString());

                run.Do("attach draft.docx");
                // The unlabelled file is refused, so only the labelled one stays attached.
                Assert.Equal(new[] { "report.docx" }, run.Open.Attachments.Select(a => a.FileName).ToArray());
                DialogRequest popup = run.Dialogs.Single();
                Assert.Equal("MislabeledMessageBox", popup.Function);
                Assert.Contains("draft.docx", popup.Fields(0));

                run.Do("send");
                Assert.Equal("[SECRET] Attach", run.LastSent.Subject);
            }
        }

        [Fact]
        public void MsipIntegration_SendIsInspectedWithItsOwnTag()
        {
            using (OutlookRun run = new OutlookRun(p => OutlookRun.Field(p, "integration", 4)))
            {
                run.Do("new", "to olga@example.com", "subject Memo", "send");
                ClassifierAgent.AgentRecord request = run.AgentRecords.Single(r => r.Kind == "inspection");
                Assert.Equal("olkMS", request.Fields[0]);
                Assert.Equal("Memo", run.LastSent.Subject);
                Assert.Equal("success", run.LastSent.PropertyAccessor.GetProperty(Outlook.OutlookItem.PS_INTERNET_HEADERS + "DLPScanned"));
            }
        }

        [Fact]
        public void NordatoIntegration_RefusesAnOfficeAttachmentWhoseLabelThePolicyDoesNotKnow()
        {
            using (OutlookRun run = new OutlookRun(p => { OutlookRun.Field(p, "integration", 2); OutlookRun.Settings(p).Add(new XElement("forceCorrect")); }))
            {
                run.MakeDocument("old.docx", "TopSecret");
                run.MakeDocument("ok.docx", "Internal");
                run.Do("new", "to gina@example.com", "attach old.docx", "attach ok.docx");
                Assert.Equal(new[] { "ok.docx" }, run.Open.Attachments.Select(a => a.FileName).ToArray());
                DialogRequest popup = run.Dialogs.Single();
                Assert.Equal("MislabeledMessageBox", popup.Function);
                Assert.Contains("old.docx", popup.Fields(0));
                // The dialog names the unknown label as well as the file.
                Assert.Contains(popup.Fields(0), f => f.Contains("TopSecret"));
            }
        }

        // ------------------------------------------------------------------ rules

        [Fact]
        public void ReplySubject_TakesAHigherLabelOverTheParents_ButKeepsItOnADowngrade()
        {
            using (OutlookRun run = new OutlookRun())
            {
                run.Do("new", "to hal@example.com", "subject Plan", "click Public", "send", "receive", "folder inbox", "select 1");
                run.Do("reply", "click Secret", "send");
                // A higher label replaces the parent's label in the subject.
                Assert.Equal("RE: [SECRET] Plan", run.LastSent.Subject);
                Assert.Equal("Secret", OutlookRun.HeaderLabel(run.LastSent));

                run.Do("receive", "select 2", "reply", "click Internal", "send");
                // On a downgrade the subject keeps [SECRET], while the header carries the label
                // actually chosen.
                Assert.Equal("RE: RE: [SECRET] Plan", run.LastSent.Subject);
                Assert.Equal("Internal", OutlookRun.HeaderLabel(run.LastSent));
            }
        }

        [Fact]
        public void Pane_ShowsTheLabelInTheColorOfItsValue()
        {
            using (OutlookRun run = new OutlookRun())
            {
                run.Do("new", "to lee@example.com", "click Confidential");
                OutlookRun.Ui(() =>
                {
                    RichTextBox box = run.Session.Ctx.Module.GetComponents<AddinExpress.OL.ADXOlFormsCollectionItem>()
                        .Select(i => i.GetCurrentForm()).Where(f => f != null && f.InspectorObj != null)
                        .SelectMany(f => f.Controls.OfType<RichTextBox>()).Single();
                    // The text must be selected before SelectionColor reports its color.
                    box.Select(box.Text.IndexOf("Confidential"), "Confidential".Length);
                    // The sample gives Confidential the color E46C0A.
                    Assert.Equal(unchecked((int)0xFFE46C0A), box.SelectionColor.ToArgb());
                });
            }
        }

        [Fact]
        public void DisabledIntegration_TurnsClassificationOff_SendGoesOutUnlabelledWithoutAsking()
        {
            using (OutlookRun run = new OutlookRun(p => OutlookRun.Field(p, "integration", 5)))
            {
                Assert.All(run.Session.Ctx.Module.GetComponents<AddinExpress.MSO.ADXRibbonGroup>(), g => Assert.False(g.Visible));
                run.Do("new", "to ian@example.com", "subject Lunch", "send");
                Assert.True(run.LastSent.Sent);
                Assert.Null(OutlookRun.HeaderLabel(run.LastSent));
                Assert.DoesNotContain("pane (inspector): ", run.Out.ToString().Replace("[hidden]", ""));
                Assert.Empty(run.Dialogs);
            }
        }

        [Fact]
        public void PolicyWithAnUnknownIntegration_IsRefused_SoNothingIsForcedOrInspected()
        {
            using (OutlookRun run = new OutlookRun(p => OutlookRun.Field(p, "integration", 9)))
            {
                // The sent subject stays unprefixed, no dialog is raised and the agent records no
                // inspection.
                run.Do("new", "to jo@example.com", "subject Notes", "send");
                Assert.Equal("Notes", run.LastSent.Subject);
                Assert.Empty(run.Dialogs);
                Assert.DoesNotContain(run.AgentRecords, r => r.Kind == "inspection");
            }
        }
    }
}
