using System.IO;
using System.Linq;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LorreRex.Tests
{
    /// <summary>The add-in's jobs, each through OfficeHost's Word session (ELVEDOR sample policy unless said).</summary>
    public class WordAddinJobTests
    {
        // The sample without agent rules: a forced label on save and close, no inspection.
        private static WordRun ForceUserOnly(params string[] more)
        {
            // Dropping every dlp element leaves no agent rules, so nothing goes to inspection; the
            // extra fields are applied after the drop.
            return new WordRun("word.policy.xml", new[] { "-dlp" }.Concat(more).ToArray());
        }

        [Fact]
        public void LabelFromTheMenu_IsStampedEverywhereAndReported()
        {
            using (WordRun w = ForceUserOnly().Run("new", "click Confidential"))
            {
                Assert.True(w.Has("custom property: Classification = Confidential"));
                Assert.True(w.Has("custom property: ClassifiedBy = WORKGROUP\\alice"));
                Assert.Contains("<attrValue xml:space=\"preserve\">Confidential</attrValue>", w.Line("xml part:"));
                Assert.Contains("ClassificationData:<Classification:Confidential>", w.Line("built-in property: Keywords"));
                Assert.Contains("[[ELVEDORClassification locked: CONFIDENTIAL]]", w.Line("section 1 header wdHeaderFooterPrimary:"));
                Assert.Contains("Classified by alice on", w.Line("section 1 footer wdHeaderFooterPrimary:"));
                Assert.Contains("WordArt \"CONFIDENTIAL\"", w.Line("section 1 header wdHeaderFooterPrimary shape ELVEDORClassification"));
                Assert.Equal("ribbon menu: Confidential", w.Line("ribbon menu:"));
                Assert.Contains("\"This document is Confidential\"", w.Line("pane:"));
                // EventSent reads the event parcel from the add-in's log, and Received checks that
                // the agent got it as well.
                Assert.True(w.EventSent(f => f[1] == "FCE" && f[4] == "Classification:Confidential"));
                Assert.True(w.Received("event", r => r.Fields[4] == "Classification:Confidential"));
            }
        }

        [Fact]
        public void SaveOfAnUnlabelledDocument_ForcesALabel_AsksTheAgent_AndTheLabelSurvivesReopening()
        {
            // The default sample keeps the dlp rules, so the save also goes to the agent for
            // inspection. Each answer line is queued ahead of the action whose dialog it answers.
            using (WordRun w = new WordRun().Run("new", "type Quarterly report", "answer Internal", "save", "close", "open Document1.docx"))
            {
                // The forced label menu offers every label in this order.
                Assert.Contains(w.Dialogs, d => d.Function == "SelectFileClassification" && d.Fields(0).SequenceEqual(new[] { "Secret", "Confidential", "Internal", "Public" }));
                Assert.True(w.Received("inspection", r => r.Fields[0] == "wrd" && r.Fields[4] == "Internal" && r.Fields[5] == "1"));
                Assert.True(w.Has("custom property: Classification = Internal"));
                Assert.Contains(">Internal</attrValue>", w.Line("xml part:"));
                Assert.Contains("INTERNAL]]", w.Line("section 1 header wdHeaderFooterPrimary:"));
                Assert.Contains("[[ELVEDORClassification locked: Classified by alice", w.Line("section 1 footer wdHeaderFooterPrimary:"));
                Assert.Contains("WordArt \"INTERNAL\"", w.Line("section 1 header wdHeaderFooterPrimary shape"));
            }
        }

        [Fact]
        public void SaveWithTheLabelMenuCancelled_DoesNotSave()
        {
            // Cancelling the label menu aborts the whole save, so neither the file nor the
            // property may exist.
            using (WordRun w = ForceUserOnly().Run("new", "type x", "answer cancel", "save"))
            {
                Assert.Contains("the save was cancelled", w.Out.ToString());
                Assert.False(File.Exists(w.File("Document1.docx")));
                Assert.False(w.Has("custom property: Classification"));
            }
        }

        [Fact]
        public void CloseOfAChangedDocument_AsksToSave_CancelKeepsItOpen_YesLabelsAndSaves()
        {
            // Here the cancel answers the save prompt that close raises, not the label menu.
            using (WordRun w = ForceUserOnly().Run("new", "type x", "answer cancel", "close"))
            {
                Assert.Contains(w.Dialogs, d => d.Function == "MessageBox" && d.Args[1].StartsWith("Do you want to save changes to Document1"));
                Assert.True(w.Has("documents: Document1"));

                // The yes answers the save prompt, and Public answers the forced label menu that
                // the save then opens.
                w.Run("answer yes", "answer Public", "close");
                // Has matches by prefix, so this only shows a documents line exists; the next
                // assert shows Document1 is gone.
                Assert.True(w.Has("documents: "));
                Assert.False(w.Has("documents: Document1"));
                w.Run("open Document1.docx");
                Assert.True(w.Has("custom property: Classification = Public"));
            }
        }

        [Fact]
        public void Print_PostsThePrintWatermarkInfoWithTheLabel()
        {
            using (WordRun w = ForceUserOnly().Run("new", "click Secret", "printsignal on", "print"))
            {
                System.Func<ClassifierAgent.AgentRecord, bool> posted = r => r.Name.EndsWith("/PrintWatermarkInfo") && r.Parts["AppId"] == "wd"
                    && r.Parts["JsonContent"].Contains("\"labelText\":\"SECRET\"") && r.Parts["JsonContent"].Contains("\"labels\":[\"Classification:Secret\"]");
                // The add-in gives the post 200 ms; on a loaded machine the user prints once more.
                for (int i = 0; i < 2 && !w.Received("https", posted); i++) w.Run("print");
                // If the loop above never matched, this fails after Received's 3 s wait.
                Assert.True(w.Received("https", posted));
            }
        }

        [Fact]
        public void ExportAndSendOfAnUnlabelledChangedDocument_NeedALabel()
        {
            // The cancel answers the label menu that export forces, and the add-in then cancels
            // the export command.
            using (WordRun w = ForceUserOnly().Run("new", "type x", "answer cancel", "export x.pdf"))
            {
                Assert.Contains("FileSaveAsPdfOrXps cancelled by the add-in", w.Out.ToString());
                Assert.False(File.Exists(w.File("x.pdf")));

                // Send forces the same label menu as export, answered here with Internal.
                w.Run("answer Internal", "send");
                Assert.Contains("goes to a new mail as an attachment", w.Out.ToString());
                Assert.True(w.Has("custom property: Classification = Internal"));
            }
        }

        [Fact]
        public void ScreenWatermark_PostsTheLabelOfTheWindowInFront()
        {
            // The wait gives the add-in time to post the window in front, and Received allows 3 s
            // more.
            using (WordRun w = ForceUserOnly().Run("new", "click Internal", "screen on", "wait 3"))
            {
                Assert.True(w.Received("https", r => r.Name.EndsWith("/ActiveWindowInfo") && r.Parts["AppId"] == "wd"
                    && r.Parts.ContainsKey("JsonContent") && r.Parts["JsonContent"].Contains("\"labelText\":\"INTERNAL\"")));
            }
        }

        [Fact]
        public void SaveAsAnOlderFormat_KeepsTheLabelInPropertiesOnly()
        {
            using (WordRun w = ForceUserOnly().Run("new", "click Confidential", "saveas r.doc"))
            {
                // Saving as .doc changes the format. The label is kept only in custom properties,
                // with no header, footer or watermark.
                Assert.Contains("(saved), format 0", w.Line("active:"));
                Assert.True(w.Has("custom property: Classification = Confidential"));
                Assert.DoesNotContain("CONFIDENTIAL", w.Line("section 1 header wdHeaderFooterPrimary:"));
                Assert.DoesNotContain("Classified by", w.Line("section 1 footer wdHeaderFooterPrimary:"));
                Assert.False(w.Has("section 1 header wdHeaderFooterPrimary shape"));
            }
        }

        [Fact]
        public void Nordato_MislabelledDocumentIsFlaggedOnOpen_BlockedOnPrint_AndAChangedLabelNeedsAJustification()
        {
            // Setting the property directly gives a label without any header mark. After close and
            // reopen, the add-in flags that mismatch.
            using (WordRun w = new WordRun("word-nordato.policy.xml").Run("new", "property Classification Secret", "autosave", "close", "open Document1.docx", "wait 1"))
            {
                Assert.Contains(w.Dialogs, d => d.Function == "MislabeledMessageBox" && d.Fields(0).Contains("No Classification in the Header"));

                w.Run("print");
                Assert.Contains("printing was cancelled", w.Out.ToString());

                // With the header mark added, only the property changes from Secret to Internal,
                // and that change asks for a justification.
                w.Run("header SECRET", "property Classification Internal", "answer label was wrong", "save");
                Assert.Contains(w.Dialogs, d => d.Function == "GetOverrideClassifyJustification" && d.Fields(0).Contains("Classification:Secret"));
                Assert.True(w.EventSent(f => f[3] == "Classification:Secret" && f[4] == "Classification:Internal" && f[5] == "label was wrong"));
                Assert.Contains("the save was cancelled", w.Out.ToString());
            }
        }
    }

    /// <summary>The rules a label click rests on: override, downgrade, owner, justification, removal, policy.</summary>
    public class WordAddinRuleTests
    {
        [Fact]
        public void Downgrade_AsksForAJustification_UpgradeDoesNot()
        {
            // Secret to Public is a downgrade and asks for one justification, answered by the
            // queued line.
            using (WordRun w = new WordRun("word.policy.xml", "-dlp").Run("new", "click Secret", "answer press release", "click Public"))
            {
                Assert.Single(w.Dialogs, d => d.Function == "GetOverrideClassifyJustification");
                Assert.True(w.Has("custom property: Classification = Public"));
                Assert.True(w.EventSent(f => f[5] == "press release" && f[6] == "0"));

                // Public to Secret is an upgrade, so the dialog count stays at one.
                w.Run("click Secret");
                Assert.Single(w.Dialogs, d => d.Function == "GetOverrideClassifyJustification");
                Assert.True(w.Has("custom property: Classification = Secret"));
            }
        }

        [Theory]
        [InlineData("allowOverride=0")]
        [InlineData("allowOverrideOpt=1")]
        public void ChangeThePolicyForbids_IsBlockedAndTheLabelStays(string field)
        {
            // Either field alone must block the change and keep Secret.
            using (WordRun w = new WordRun("word.policy.xml", "-dlp", field).Run("new", "click Secret", "click Public"))
            {
                Assert.Contains(w.Dialogs, d => d.Function == "FileClassificationBlockedMessageBox" && d.Fields(0).Contains("Classification:Secret"));
                Assert.True(w.Has("custom property: Classification = Secret"));
            }
        }

        [Fact]
        public void OwnerOnly_BlocksALabelSetByAnotherUser()
        {
            string path;
            using (WordRun alice = new WordRun("word.policy.xml", "-dlp").Run("new", "click Internal", "saveas shared.docx"))
            {
                path = alice.File("shared.docx");
                // The file is copied out because Dispose deletes this run's work folder.
                File.Copy(path, Path.Combine(Path.GetTempPath(), "lorrerex-shared.docx"), true);
            }
            // The second session runs as another user with ownerOnly set, so it may not relabel
            // the first user's document.
            using (WordRun bob = new WordRun("word.policy.xml", "-dlp", "ownerOnly=1", "userName=WORKGROUP\\bob"))
            {
                bob.Run("open " + Path.Combine(Path.GetTempPath(), "lorrerex-shared.docx"), "click Internal");
                Assert.Contains(bob.Dialogs, d => d.Function == "FileClassificationBlockedMessageBox");
                // Both the label and its owner stay as the first user set them.
                Assert.True(bob.Has("custom property: ClassifiedBy = WORKGROUP\\alice"));
            }
        }

        [Fact]
        public void Remove_CancelledJustificationKeepsTheLabel_AGivenOneClearsEveryMark()
        {
            // A cancelled justification on Remove keeps the label, but the event is still written
            // with an empty new label.
            using (WordRun w = new WordRun("word.policy.xml", "-dlp").Run("new", "click Secret", "answer cancel", "click Remove"))
            {
                Assert.True(w.Has("custom property: Classification = Secret"));
                Assert.True(w.EventSent(f => f[3] == "Classification:Secret" && f[4] == "" && f[6] == "1"));

                // Removal must clear every mark the label click added.
                w.Run("answer not secret any more", "click Remove");
                Assert.False(w.Has("custom property: Classification"));
                Assert.False(w.Has("custom property: ClassifiedBy"));
                Assert.False(w.Has("xml part:"));
                Assert.DoesNotContain("ClassificationData", w.Line("built-in property: Keywords"));
                Assert.DoesNotContain("[[", w.Line("section 1 header wdHeaderFooterPrimary:"));
                Assert.False(w.Has("section 1 header wdHeaderFooterPrimary shape"));
                Assert.False(w.Has("section 1 footer wdHeaderFooterPrimary"));
                Assert.Equal("ribbon menu: Unclassified", w.Line("ribbon menu:"));
            }
        }

        // Word renames shapes (e.g. when headers are copied): the add-in finds its watermark by the label's text.
        private static void RenameWatermarks(WordRun w)
        {
            Word.Application app = (Word.Application)w.Driver.Application;
            // Every shape in the primary header of section 1 gets the same name.
            foreach (Word.Shape s in app.ActiveDocument.Sections[1].Headers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary].Shapes) s.Name = "WordArt 1";
        }

        [Fact]
        public void ARenamedWatermark_GetsItsNameBackOnSave_AndIsReplacedOnRelabelling()
        {
            // Typing changes the document so that the save goes through.
            using (WordRun w = new WordRun("word.policy.xml", "-dlp").Run("new", "click Public", "type x"))
            {
                RenameWatermarks(w);
                w.Run("save");
                Assert.Contains("shape ELVEDORClassification", w.Line("section 1 header wdHeaderFooterPrimary shape"));

                RenameWatermarks(w);
                w.Run("click Secret");
                // Relabelling must replace the renamed watermark, not add a second one.
                Assert.Single(w.State, l => l.StartsWith("section 1 header wdHeaderFooterPrimary shape"));
                Assert.Contains("WordArt \"SECRET\"", w.Line("section 1 header wdHeaderFooterPrimary shape ELVEDORClassification"));
            }
        }

        [Fact]
        public void RewrittenPolicy_IsReadAgainWhileRunning()
        {
            // ApplySettings takes a new policy once 5 s have passed since the last.
            using (WordRun w = new WordRun().Run("wait 5.2", "policy word-nordato.policy.xml"))
            {
                // Polls for up to 50 × 0.2 s = 10 s before the group must be hidden.
                for (int i = 0; i < 50 && w.Line("ribbon group:") == "ribbon group: Classification"; i++) w.Run("wait 0.2");
                Assert.Equal("ribbon group: Classification [hidden]", w.Line("ribbon group:"));
            }
        }

        [Fact]
        public void APolicyWithAnUnknownIntegration_TurnsClassificationOff()
        {
            // An integration value the add-in does not know turns classification off, so the group
            // hides and the menu disables.
            using (WordRun w = new WordRun("word.policy.xml", "integration=7").Run("new"))
            {
                Assert.Equal("ribbon group: Classification [hidden]", w.Line("ribbon group:"));
                Assert.Equal("ribbon menu: Unclassified [disabled]", w.Line("ribbon menu:"));
            }
        }
    }
}
