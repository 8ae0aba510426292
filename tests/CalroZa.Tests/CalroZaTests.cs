using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ClassifierDialogs;
using Microsoft.Office.Core;
using Xunit;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace CalroZa.Tests
{
    /// <summary>
    /// The PowerPoint add-in's jobs, each through the module as OfficeHost starts it, then the
    /// rules the label changes rest on. The sample policy: ELVEDOR, ad hoc menu, forced label with
    /// agent inspection, labels Secret > Confidential > Internal > Public, justification on downgrade.
    /// </summary>
    public class CalroZaTests
    {
        // ------------------------------------------------------------------ jobs

        [Fact]
        public void MenuLabel_IsStoredInPropertiesXmlPartKeywordsAndStampedOnSlides()
        {
            using (PowerPointRun run = new PowerPointRun())
            {
                run.Do("new", "click Confidential");

                PowerPoint.Presentation p = run.Active;
                Assert.Equal("Confidential", PowerPointRun.Property(p, "Classification"));
                Assert.Equal("Confidential", PowerPointRun.XmlLabel(p));
                // Keywords holds the label in the ClassificationData:<Classification:Label> form.
                Assert.Contains("ClassificationData:<Classification:Confidential>", Convert.ToString(p.BuiltInProperties.Find("Keywords").RawValue));
                var texts = PowerPointRun.SlideTexts(p);
                // Header and watermark end with the label in upper case after '='. The footer
                // holds the "Classified by" text instead.
                Assert.Contains(texts, t => t.StartsWith("ELVEDORHeader") && t.EndsWith("=CONFIDENTIAL"));
                Assert.Contains(texts, t => t.StartsWith("ELVEDORFooter") && t.Contains("Classified by"));
                Assert.Contains(texts, t => t.StartsWith("ELVEDORWatermark") && t.EndsWith("=CONFIDENTIAL"));
                // The ribbon menu caption follows the label chosen.
                Assert.Equal("Confidential", run.Session.Ctx.Module.GetComponents<AddinExpress.MSO.ADXRibbonMenu>().Single().Caption);
            }
        }

        [Fact]
        public void Pane_ShowsUnclassifiedTextThenTheLabel()
        {
            using (PowerPointRun run = new PowerPointRun())
            {
                run.Do("new");
                Assert.Contains("+ pane: Not classified yet", run.Out.ToString());
                run.Do("click Secret");
                Assert.Contains("+ pane: This presentation is Secret", run.Out.ToString());
            }
        }

        [Fact]
        public void Save_ForcesALabelOnAnUnlabelledPresentation_AndTheFileKeepsIt()
        {
            using (PowerPointRun run = new PowerPointRun())
            {
                // Answers are used in the order the dialogs ask: first the label, then the Save As
                // file name.
                run.Session.Ctx.Answers.Enqueue("Internal");
                run.Session.Ctx.Answers.Enqueue("Deck.pptx");
                run.Do("new", "save", "close", "open Deck.pptx");

                Assert.Equal("SelectFileClassification", run.Dialogs.First().Function);
                // The label dialog lists the policy's labels from highest to lowest.
                Assert.Equal(new[] { "Secret", "Confidential", "Internal", "Public" }, run.Dialogs.First().Fields(0));
                PowerPoint.Presentation p = run.Active;
                Assert.Equal(run.Path_("Deck.pptx"), p.FullName);
                Assert.Equal("Internal", PowerPointRun.XmlLabel(p));
                Assert.Equal("Internal", PowerPointRun.Property(p, "Classification"));
                // After the Save As the label is written in full: the header is on the slide.
                Assert.Contains(PowerPointRun.SlideTexts(p), t => t.EndsWith("=INTERNAL"));
            }
        }

        [Fact]
        public void Save_IsCancelledWhenTheUserPicksNoLabel()
        {
            using (PowerPointRun run = new PowerPointRun())
            {
                // Cancelling the label dialog stops the save. No label part is written and no Save
                // As dialog follows.
                run.Session.Ctx.Answers.Enqueue("cancel");
                run.Do("new", "slide", "save");

                Assert.Equal(MsoTriState.msoFalse, run.Active.Saved);
                Assert.Null(PowerPointRun.XmlLabel(run.Active));
                Assert.Equal(1, run.Dialogs.Count);
            }
        }

        [Fact]
        public void Close_AsksToSave_ThenForcesALabel_HasTheAgentInspect_AndSaves()
        {
            using (PowerPointRun run = new PowerPointRun())
            {
                // One answer per dialog, in order: save prompt, label, file name.
                foreach (string a in new[] { "Yes", "Internal", "Closed.pptx" }) run.Session.Ctx.Answers.Enqueue(a);
                // The added slide leaves unsaved changes, so closing asks to save.
                run.Do("new", "slide", "close");

                Assert.Equal(new[] { "MessageBox", "SelectFileClassification", "PowerPoint" }, run.Dialogs.Select(d => d.Function));
                Assert.Equal(0, run.Driver.App.Presentations.Count);
                // Single: the forced label leads to exactly one inspection by the agent.
                var inspection = run.AgentRecords.Single(r => r.Kind == "inspection");
                // Fields[0] is the application id, and Fields[4] is the label chosen.
                Assert.Equal("ppt", inspection.Fields[0]);
                Assert.Equal("Internal", inspection.Fields[4]);
                Assert.Equal("1", inspection.Fields[5]);   // Originator.ForcedUser
                run.Do("open Closed.pptx");
                Assert.Equal("Internal", PowerPointRun.XmlLabel(run.Active));
            }
        }

        [Fact]
        public void Close_CancelKeepsThePresentationOpen()
        {
            using (PowerPointRun run = new PowerPointRun())
            {
                // This answers the save prompt, so no label dialog follows and the presentation
                // stays open.
                run.Session.Ctx.Answers.Enqueue("Cancel");
                run.Do("new", "slide", "close");

                Assert.Equal(1, run.Driver.App.Presentations.Count);
                Assert.Equal("MessageBox", run.Dialogs.Single().Function);
            }
        }

        [Fact]
        public void Export_IsBlockedWhenNoLabelIsChosen()
        {
            using (PowerPointRun run = new PowerPointRun())
            {
                run.Session.Ctx.Answers.Enqueue("cancel");
                // Exporting needs a label first, so cancelling the label dialog cancels the
                // command.
                run.Do("new", "slide", "command FileSaveAsPdfOrXps");

                Assert.Contains("FileSaveAsPdfOrXps cancelled by the add-in", run.Out.ToString());
                Assert.Equal("SelectFileClassification", run.Dialogs.Single().Function);
            }
        }

        [Fact]
        public void Send_CancelledLabelChoiceSendsNothingToTheAgent()
        {
            using (PowerPointRun run = new PowerPointRun())
            {
                run.Session.Ctx.Answers.Enqueue("cancel");
                run.Do("new", "slide", "command FileSendAsAttachment");

                Assert.Contains("FileSendAsAttachment cancelled by the add-in", run.Out.ToString());
                // A cancelled label choice gives the agent nothing to inspect.
                Assert.DoesNotContain(run.AgentRecords, r => r.Kind == "inspection");
            }
        }

        [Fact]
        public void Print_PostsTheLabelForThePrintWatermark()
        {
            using (PowerPointRun run = new PowerPointRun())
            {
                // The print watermark is on only around the print, so the print post carries the
                // current label.
                run.Do("new", "click Secret", "printmark on", "print", "printmark off");

                Func<ClassifierAgent.AgentRecord, bool> printPost = r => r.Kind == "https" && r.Name.EndsWith("/PrintWatermarkInfo");
                // Agent records arrive asynchronously, so the test waits for the post before
                // asserting on it.
                run.AwaitAgent(records => records.Any(printPost));
                var post = run.AgentRecords.Single(printPost);
                // labelText is the label in upper case. The title begins with the presentation's
                // name.
                Assert.Contains("\"labelText\":\"SECRET\"", post.Parts["JsonContent"]);
                Assert.Contains("\"title\":\"Presentation", post.Parts["JsonContent"]);
            }
        }

        [Fact]
        public void ScreenWatermark_PostsTheActiveWindowsLabel()
        {
            using (PowerPointRun run = new PowerPointRun())
            {
                run.Do("new", "click Public", "screen on", "wait 2.5", "screen off");

                Func<ClassifierAgent.AgentRecord, bool> windowPost = r => r.Kind == "https" && r.Name.EndsWith("/ActiveWindowInfo");
                run.AwaitAgent(records => records.Any(windowPost));
                // First rather than Single, because the active window may be posted more than once
                // while the screen watermark is on.
                var post = run.AgentRecords.First(windowPost);
                // The window post uses "pp", while inspection records and the event parcel use
                // "ppt".
                Assert.Equal("pp", post.Parts["AppId"]);
                Assert.Contains("\"labelText\":\"PUBLIC\"", post.Parts["JsonContent"]);
            }
        }

        [Fact]
        public void RewrittenPolicy_IsReadAgainWhileRunning()
        {
            using (PowerPointRun run = new PowerPointRun())
            {
                AddinExpress.MSO.ADXRibbonCustomControl group = run.Session.Ctx.Module.GetComponents<AddinExpress.MSO.ADXRibbonMenu>().Single().Parent;
                Assert.True(group.Visible);
                // ApplySettings takes a new policy once 5 s have passed since the last.
                run.Do("wait 5.2", "policy powerpoint-nordato.policy.xml");
                // Polls for at most 50 × 0.2 s = 10 s for the new policy to hide the group.
                for (int i = 0; i < 50 && group.Visible; i++) run.Do("wait 0.2");

                Assert.False(group.Visible);
                Assert.Contains("ApplySettings: integration = NORDATO", File.ReadAllText(run.Driver.LogFile));
            }
        }

        [Fact]
        public void Open_MislabelledFile_ShowsTheMislabelPopup()
        {
            Action<XElement> nordato = policy =>
            {
                PowerPointRun.Field(policy, "integration", 2);
                PowerPointRun.Settings(policy).Add(new XElement("forceCorrect"));
            };
            using (PowerPointRun run = new PowerPointRun(nordato))
            {
                // "Bogus" is not one of the policy's labels, which gives the reason shown in the
                // popup.
                run.MakeFile("Odd.pptx", p => p.CustomProperties.Add("Classification", false, MsoDocProperties.msoPropertyTypeString, "Bogus"));
                // The open check is not awaited by "open", so the test waits before looking at the
                // dialogs.
                run.Do("open Odd.pptx", "wait 1");

                DialogRequest popup = run.Dialogs.Single();
                Assert.Equal("MislabeledMessageBox", popup.Function);
                // The fields alternate placeholder and value: file name, then mislabel reason.
                Assert.Equal(new[] { "%FILE%", "Odd.pptx", "%MISLABEL_REASON%", "Unrecognized Classification Label Value" }, popup.Fields(0));
            }
        }

        [Fact]
        public void Open_TemplatesEndingWithAnOr_AreCheckedWithoutHanging()
        {
            Action<XElement> nordato = policy =>
            {
                PowerPointRun.Field(policy, "integration", 2);
                PowerPointRun.Settings(policy).Add(new XElement("forceCorrect"));
                // Both templates end with %%OR%% and nothing after it, so each has an empty
                // alternative.
                policy.Descendants("ClassificationCfg").First().Add(
                    new XElement("CompareHeader"), new XElement("HeaderTemplate", "%%CLASSIFICATION_LABEL%%%%OR%%"),
                    new XElement("CompareFooter"), new XElement("FooterTemplate", "%%CLASSIFICATION_LABEL%%%%OR%%"));
            };
            using (PowerPointRun run = new PowerPointRun(nordato))
            {
                run.MakeFile("Draft.pptx", p =>
                {
                    p.CustomProperties.Add("Classification", false, MsoDocProperties.msoPropertyTypeString, "Secret");
                    PowerPoint.Shapes shapes = p.Slides.Add(1, PowerPoint.PpSlideLayout.ppLayoutBlank).Shapes;
                    // The boxes hold "Draft", which is not the label, so only the empty
                    // alternative can match them.
                    foreach (string name in new[] { "hc", "fc" })
                    {
                        PowerPoint.Shape box = shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 0, 0, 100, 20);
                        box.Name = name;
                        box.TextFrame.TextRange.Text = "Draft";
                    }
                });
                run.Do("open Draft.pptx", "wait 1");

                // The empty alternative matches at the end of each text, so the file is not mislabelled.
                Assert.Empty(run.Dialogs);
            }
        }

        [Fact]
        public void LabelChange_SendsAnEventParcel()
        {
            string debug = Path.Combine(Path.GetDirectoryName(typeof(CalroZa.AddinModule).Assembly.Location), "DEBUG");
            string log = Path.Combine(Path.GetDirectoryName(typeof(CalroZa.AddinModule).Assembly.Location), "CalroZa.log");
            // The DEBUG file beside the add-in assembly is removed in finally, so later tests run
            // without it even when this one fails.
            File.WriteAllText(debug, "");
            // The log may hold earlier runs, so only text after this offset is read.
            long logStart = File.Exists(log) ? new FileInfo(log).Length : 0;
            try
            {
                using (PowerPointRun run = new PowerPointRun())
                {
                    run.Do("new", "click Internal");

                    string written;
                    // FileShare.ReadWrite lets the log be opened while the add-in still has it
                    // open for writing.
                    using (FileStream fs = new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        fs.Seek(logStart, SeekOrigin.Begin);
                        written = new StreamReader(fs).ReadToEnd();
                    }
                    // Single: one label change sends exactly one event.
                    string sent = written.Split('\n').Single(l => l.Contains("SendClassificationEvent: event sent"));
                    Assert.Contains("'ppt\0FCE\0Presentation", sent);
                    // "\00" is a NUL followed by the digit 0, since C# \0 takes no more digits.
                    Assert.Contains("\0\0Classification:Internal\0\00\0", sent);
                    // The parcel stays for the agent, which reads it.
                    Func<ClassifierAgent.AgentRecord, bool> parcel = r => r.Kind == "event";
                    run.AwaitAgent(records => records.Any(parcel));
                    Assert.Contains(run.AgentRecords, r => parcel(r));
                }
            }
            finally
            {
                File.Delete(debug);
            }
        }

        [Fact]
        public void LabelPart_IsPutBackWhenItIsDeleted()
        {
            using (PowerPointRun run = new PowerPointRun())
            {
                run.Do("new", "click Internal");
                // CustomXMLParts is indexed from 1, and the label part is the first part.
                string id = run.Active.CustomXMLParts[1].Id;
                // The inspector step deletes the label part. The add-in writes it again under a
                // new id.
                run.Do("inspector");

                Assert.Equal("Internal", PowerPointRun.XmlLabel(run.Active));
                Assert.NotEqual(id, run.Active.CustomXMLParts[1].Id);
                // The add-in follows the copy: the next label replaces it instead of adding a part.
                run.Do("click Secret");
                // One part means the label was written into the restored part, not into a second
                // one.
                Assert.Equal(1, run.Active.CustomXMLParts.Count);
            }
        }

        // ------------------------------------------------------------------ rules

        [Fact]
        public void OwnerOnly_BlocksChangingAnotherUsersLabel()
        {
            using (PowerPointRun run = new PowerPointRun(p => PowerPointRun.Field(p, "ownerOnly", 1)))
            {
                run.MakeFile("Theirs.pptx", p =>
                {
                    // The part names another user and computer as the labeller, so ownerOnly
                    // treats the label as theirs.
                    p.CustomXMLParts.Add("<ELVEDORClassification><attrValue>Internal</attrValue><customPropName>Classification</customPropName>"
                        + "<userName>OTHER\\bob</userName><computerName>elsewhere</computerName></ELVEDORClassification>");
                    p.CustomProperties.Add("Classification", false, MsoDocProperties.msoPropertyTypeString, "Internal");
                });
                run.Do("open Theirs.pptx", "click Secret");

                Assert.Equal("FileClassificationBlockedMessageBox", run.Dialogs.Single().Function);
                Assert.Equal("Internal", PowerPointRun.XmlLabel(run.Active));
            }
        }

        [Fact]
        public void NoOverride_BlocksAnyChangeOfAnExistingLabel()
        {
            // With override off, even an upgrade of an existing label is refused.
            using (PowerPointRun run = new PowerPointRun(p => PowerPointRun.Field(p, "allowOverride", 0)))
            {
                run.Do("new", "click Internal", "click Secret");

                Assert.Equal("FileClassificationBlockedMessageBox", run.Dialogs.Single().Function);
                Assert.Equal("Internal", PowerPointRun.XmlLabel(run.Active));
            }
        }

        [Fact]
        public void DowngradeOption_BlocksADowngradeButNotAnUpgrade()
        {
            // Justification is turned off, so the downgrade is stopped by the option rather than
            // by a justification prompt.
            using (PowerPointRun run = new PowerPointRun(p => { PowerPointRun.Field(p, "allowOverrideOpt", 1); PowerPointRun.Field(p, "forceJustify", 0); }))
            {
                run.Do("new", "click Confidential", "click Public");
                Assert.Equal("FileClassificationBlockedMessageBox", run.Dialogs.Single().Function);
                Assert.Equal("Confidential", PowerPointRun.XmlLabel(run.Active));

                run.Do("click Secret");
                Assert.Equal("Secret", PowerPointRun.XmlLabel(run.Active));
                // Still one dialog: the upgrade asked nothing.
                Assert.Single(run.Dialogs);
            }
        }

        [Fact]
        public void Justification_IsAskedOnDowngradeOnly_AndCancelKeepsTheLabel()
        {
            using (PowerPointRun run = new PowerPointRun())
            {
                // Internal to Secret is an upgrade, so no justification is asked.
                run.Do("new", "click Internal", "click Secret");
                Assert.Empty(run.Dialogs);
                Assert.Equal("Secret", PowerPointRun.XmlLabel(run.Active));

                // Cancelling the justification keeps the old label.
                run.Session.Ctx.Answers.Enqueue("cancel");
                run.Do("click Public");
                DialogRequest asked = run.Dialogs.Single();
                Assert.Equal("GetOverrideClassifyJustification", asked.Function);
                // The second field is mapped because it only begins with the presentation's name.
                Assert.Equal(new[] { "%FILE%", "Presentation" }, asked.Fields(0).Take(2).Select(f => f.StartsWith("Presentation") ? "Presentation" : f));
                Assert.Equal("Secret", PowerPointRun.XmlLabel(run.Active));

                // Any non-cancel answer serves as the justification text.
                run.Session.Ctx.Answers.Enqueue("release");
                run.Do("click Public");
                Assert.Equal("Public", PowerPointRun.XmlLabel(run.Active));
            }
        }

        [Fact]
        public void RemovingTheLabel_ClearsPropertiesPartAndStamps()
        {
            // Justification is off, so the removal goes through without a dialog.
            using (PowerPointRun run = new PowerPointRun(p => PowerPointRun.Field(p, "forceJustify", 0)))
            {
                run.Do("new", "click Internal", "click Remove");

                PowerPoint.Presentation p = run.Active;
                Assert.Null(PowerPointRun.XmlLabel(p));
                Assert.Null(PowerPointRun.Property(p, "Classification"));
                Assert.Null(PowerPointRun.Property(p, "ClassificationGUID"));
                // No shape stamped by the add-in may remain on any slide.
                Assert.DoesNotContain(PowerPointRun.SlideTexts(p), t => t.StartsWith("ELVEDOR"));
            }
        }
    }
}
