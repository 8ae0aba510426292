using System;
using System.IO;
using System.Linq;
using Microsoft.Office.Core;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace EvvoTo.Tests
{
    /// <summary>The jobs of EvvoTo through the module as OfficeHost starts it, then the rules they rest on.</summary>
    public class EvvoToTests
    {
        // ---------------------------------------------------------------- jobs
        [Fact]
        public void MenuClickLabelsWorkbookEverywhereAndReportsTheEvent()
        {
            using (ExcelHost h = new ExcelHost(new TestPolicy()))
            {
                Excel.Workbook wb = h.NewWorkbook();
                // The menu lists the labels in the order of the Config values, followed by no
                // Remove while the workbook is unlabelled.
                Assert.Equal(new[] { "Secret", "Confidential", "Internal", "Public" }, h.OpenMenu());

                h.Click("Internal");

                Assert.Equal("Internal", ExcelHost.Label(wb));
                Assert.Equal("Internal", ExcelHost.Property(wb, "Classification"));
                Assert.Equal("WORKGROUP\\user", ExcelHost.Property(wb, "ClassifiedBy"));
                Assert.Equal("ClassificationData:<Classification:Internal>", (string)((DocumentProperties)wb.BuiltinDocumentProperties)["Keywords"].Value);
                Excel.PageSetup ps = ((Excel.Worksheet)wb.Worksheets[1]).PageSetup;
                // These are Excel header codes: font Arial, size 10, and the colour 0070C0 given
                // for Internal in Config, not the hdr fontColor 000000. The label text ends the
                // first line and also ends the header.
                Assert.StartsWith("&\"Arial\"&10&K0070C0INTERNAL\n", ps.CenterHeader);
                Assert.EndsWith("INTERNAL", ps.CenterHeader);
                Assert.Contains("Classified by user on ", ps.RightFooter);
                // The first-page header must get the same stamp, or a workbook with a distinct
                // first page would print unlabelled.
                Assert.Equal(ps.CenterHeader, ((Excel.Worksheet)wb.Worksheets[1]).PageSetup.FirstPage.CenterHeader.Text);
                Assert.Equal("Internal", h.Menu.Caption);
                // Event fields are separated by NUL. The field before the new label is empty
                // because the workbook had no label before.
                Assert.Contains("SendClassificationEvent: event sent 'xls\0FCE\0Book1\0\0Classification:Internal\0\00\0", h.Log());
                // Fields[4] of an event record holds the new label.
                Assert.Equal("Classification:Internal", h.WaitFor("event").Fields[4]);
                // Remove is offered only once the workbook carries a label.
                Assert.Contains("Remove", h.OpenMenu());
            }
        }

        [Fact]
        public void ClickWhileEditingInGroupedSheetsLeavesEditModeAndRestoresTheGroup()
        {
            using (ExcelHost h = new ExcelHost(new TestPolicy()))
            {
                Excel.Workbook wb = h.NewWorkbook();
                wb.Worksheets.Add();
                ((Excel.Sheets)wb.Worksheets[new[] { "Sheet1", "Sheet2" }]).Select();
                // The label is applied while a cell is being edited. The click has to end edit
                // mode first.
                h.App.StartCellEdit();

                h.Click("Public");

                Assert.False(h.App.CellEditMode);
                Assert.Equal("Public", ExcelHost.Label(wb));
                Assert.Contains("PUBLIC", ((Excel.Worksheet)wb.Worksheets[2]).PageSetup.CenterHeader);
                Assert.Equal(2, wb.Window.SelectedSheets.Count);
            }
        }

        [Fact]
        public void ExportOfUnlabelledWorkbookAsksForLabelAndIsCancelledWithoutOne()
        {
            using (ExcelHost h = new ExcelHost(new TestPolicy()))
            {
                Excel.Workbook wb = h.NewWorkbook();
                // No answer is queued, so the label dialog is cancelled and the export is refused.
                Assert.False(h.Command("FileSaveAsPdfOrXps"));
                Assert.Single(h.Dialogs("SelectFileClassification"));
                Assert.Null(ExcelHost.Label(wb));

                // The queued answer picks Public in the label dialog, so this export goes ahead.
                h.Answers.Enqueue("Public");
                Assert.True(h.Command("FileEmailAsPdfEmailAttachment"));
                Assert.Equal("Public", ExcelHost.Label(wb));
                Assert.Equal("Public", h.WaitFor("inspection").Fields[4]);
            }
        }

        [Fact]
        public void SaveOfUnlabelledWorkbookForcesLabelAndAsksTheAgent()
        {
            using (ExcelHost h = new ExcelHost(new TestPolicy()))
            {
                Excel.Workbook wb = h.NewWorkbook();
                // Order matters. The label dialog is asked before Excel's save-as path, so the
                // label comes first in the queue.
                h.Answers.Enqueue("Confidential");
                h.Answers.Enqueue("forced.xlsx");

                Assert.True(h.Save(wb));

                Assert.Equal(h.InWork("forced.xlsx"), wb.FullName);
                ClassifierAgent.AgentRecord r = h.WaitFor("inspection");
                // These are Fields 0, 1, 4 and 5 of the inspection request.
                Assert.Equal(new[] { "xls", "", "Confidential", "1" }, new[] { r.Fields[0], r.Fields[1], r.Fields[4], r.Fields[5] });
                Assert.Contains("ClassificationData:<Classification:Confidential>", r.Fields);
                Assert.True(wb.Saved);
                // The file is reopened in a fresh Application, so the label is read from the saved
                // file rather than from memory.
                Assert.Equal("Confidential", ExcelHost.Label(new Excel.Application().Workbooks.Open(wb.FullName)));
            }
        }

        [Fact]
        public void SaveAsAnotherFormatReappliesTheLabelAndItSurvivesReopening()
        {
            using (ExcelHost h = new ExcelHost(new TestPolicy()))
            {
                Excel.Workbook wb = h.NewWorkbook();
                h.Click("Secret");
                h.Save(wb, "a.xlsx", true);
                string guid = ExcelHost.Property(wb, "ClassificationGUID");

                h.Save(wb, "a.xls", true);

                Assert.Equal(Excel.XlFileFormat.xlExcel8, wb.FileFormat);
                // Saving in another format makes a new ClassificationGUID.
                Assert.NotEqual(guid, ExcelHost.Property(wb, "ClassificationGUID"));
                Assert.True(wb.Saved);
                wb.Close();
                Excel.Workbook again = h.App.Workbooks.Open(h.InWork("a.xls"));
                // Settle lets the add-in handle the open before the label and menu are read.
                h.Settle();
                Assert.Equal("Secret", ExcelHost.Label(again));
                Assert.Equal("Secret", ExcelHost.Property(again, "Classification"));
                Assert.Contains("SECRET", ((Excel.Worksheet)again.Worksheets[1]).PageSetup.CenterHeader);
                Assert.Equal("Secret", h.Menu.Caption);
            }
        }

        [Fact]
        public void CloseOfChangedWorkbookAsksTheAddinsQuestionAndNoDiscards()
        {
            using (ExcelHost h = new ExcelHost(new TestPolicy()))
            {
                Excel.Workbook wb = h.NewWorkbook();
                h.Click("Internal");
                h.Save(wb, "c.xlsx", true);
                h.App.ActiveCell.Value = "changed";
                // This answers the add-in's own MessageBox. Answer parses it as DialogResult.No.
                h.Answers.Enqueue("No");

                Assert.True(wb.Close());

                Assert.Single(h.Dialogs("MessageBox"));
                Assert.Equal(0, h.App.Workbooks.Count);
                // The reopened file still holds "Hello", so the unsaved change was discarded.
                Assert.Equal("Hello", new Excel.Application().Workbooks.Open(h.InWork("c.xlsx")).Application.ActiveCell.Value);
            }
        }

        [Fact]
        public void PrintPostsPrintWatermarkInfoWithTheLabel()
        {
            using (ExcelHost h = new ExcelHost(new TestPolicy()))
            {
                Excel.Workbook wb = h.NewWorkbook();
                h.Click("Public");

                Assert.True(wb.PrintOut());

                ClassifierAgent.AgentRecord r = h.WaitFor("https", "PrintWatermarkInfo");
                Assert.Equal("wd", r.Parts["AppId"]);
                Assert.Contains("\"title\":\"Book1\",\"labelText\":\"PUBLIC\"", r.Parts["JsonContent"]);
                Assert.Contains("\"labels\":[\"Classification:Public\"]", r.Parts["JsonContent"]);
            }
        }

        [Fact]
        public void TaskPaneShowsTheLabelOfTheActiveWorkbook()
        {
            using (ExcelHost h = new ExcelHost(new TestPolicy()))
            {
                h.NewWorkbook();
                System.Windows.Forms.Form pane = h.Module.GetComponents<AddinExpress.MSO.ADXTaskPanesCollectionItemBase>().First().TaskPaneInstance;
                System.Windows.Forms.RichTextBox text = pane.Controls.OfType<System.Windows.Forms.RichTextBox>().First();
                Assert.Equal("This workbook is Unclassified", text.Text);

                h.Click("Confidential");

                Assert.True(pane.Visible);
                Assert.Equal("This workbook is Confidential", text.Text);
            }
        }

        [Fact]
        public void ScreenWatermarkPostsTheLabelOfTheWorkbookInFront()
        {
            using (ExcelHost h = new ExcelHost(new TestPolicy()))
            {
                h.NewWorkbook();
                h.Click("Internal");
                // The screen-watermark post is sent from a timer, so the timers are given 1.5 s to
                // run.
                h.Pump(1.5);

                ClassifierAgent.AgentRecord r = h.WaitFor("https", "ActiveWindowInfo");
                Assert.Equal("xl", r.Parts["AppId"]);
                Assert.Contains("\"labelText\":\"INTERNAL\"", r.Parts["JsonContent"]);
                Assert.Contains("\"fullFileName\":\"Book1\"", r.Parts["JsonContent"]);
            }
        }

        [Fact]
        public void OpeningAMislabelledWorkbookShowsThePopupAfterTheOpen()
        {
            // The file lives outside the host's work folder because it has to outlive the first
            // host, whose folder is deleted on Dispose.
            string file = Path.Combine(Path.GetTempPath(), "evvoto-plain-" + Guid.NewGuid().ToString("N") + ".xlsx");
            // Without force or DLP the first host saves the workbook with no label asked for.
            using (ExcelHost h = new ExcelHost(new TestPolicy { Force = false, Dlp = false }))
            {
                Assert.True(h.App.UserSave(h.NewWorkbook(), file, true));
            }
            try
            {
                using (ExcelHost h = new ExcelHost(new TestPolicy { Integration = 2, ForceCorrect = true }))
                {
                    h.App.Workbooks.Open(file);
                    h.Settle();
                    // Nothing is shown during the open itself. The popup comes only after timers
                    // have run.
                    Assert.Empty(h.Dialogs("MislabeledMessageBox"));
                    h.Pump(1);

                    Assert.Contains("Classification Label Name or Value is missing from Custom Properties", Assert.Single(h.Dialogs("MislabeledMessageBox")));
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void LabelPartDeletedByTheHostIsPutBack()
        {
            using (ExcelHost h = new ExcelHost(new TestPolicy()))
            {
                Excel.Workbook wb = h.NewWorkbook();
                h.Click("Internal");
                CustomXMLPart part = wb.CustomXMLParts.Cast<CustomXMLPart>().Single();

                part.Delete();

                Assert.Equal("Internal", ExcelHost.Label(wb));
                // The part is recreated rather than kept, so its Id changes.
                Assert.NotEqual(part.Id, wb.CustomXMLParts.Cast<CustomXMLPart>().Single().Id);
            }
        }

        [Fact]
        public void RewrittenPolicyIsAppliedWhenTheAgentWritesIt()
        {
            TestPolicy policy = new TestPolicy();
            using (ExcelHost h = new ExcelHost(policy))
            {
                h.NewWorkbook();
                AddinExpress.MSO.ADXRibbonCustomControl group = h.Menu.Parent;
                Assert.True(group.Visible);
                h.Pump(5.2);   // ApplySettings takes a new policy once 5 s have passed since the last

                // With Adhoc at 0 the Classification group is hidden once the new policy is read.
                policy.Adhoc = 0;
                File.WriteAllBytes(ExcelHost.PolicyPath, policy.Build(h.Port));
                h.Pump(1);

                Assert.False(group.Visible);
                // Two ApplySettings lines are expected: one at start and one for the rewritten
                // file.
                Assert.Equal(2, h.Log().Split('\n').Count(l => l.Contains("ApplySettings: integration = ELVEDOR")));
            }
        }

        [Fact]
        public void SwitchingWindowsShowsTheLabelOfTheWorkbookInFront()
        {
            using (ExcelHost h = new ExcelHost(new TestPolicy()))
            {
                Excel.Workbook first = h.NewWorkbook();
                h.Click("Secret");
                h.NewWorkbook();
                Assert.Equal("Unclassified", h.Menu.Caption);

                first.Activate();
                h.Settle();

                Assert.Equal("Secret", h.Menu.Caption);
            }
        }

        [Fact]
        public void StartRemovesALoadBehaviorOtherThan3()
        {
            string key = @"Software\Microsoft\Office\Excel\AddIns\EvvoTo.AddinModule";
            // LoadBehavior 2 is written before the host starts, so the add-in meets it on start.
            using (Microsoft.Win32.RegistryKey k = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(key)) k.SetValue("LoadBehavior", 2);
            try
            {
                using (ExcelHost h = new ExcelHost(new TestPolicy()))
                using (Microsoft.Win32.RegistryKey k = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(key))
                {
                    Assert.Null(k.GetValue("LoadBehavior"));
                }
            }
            finally
            {
                // Passing false means no exception when the key is already gone.
                Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(key, false);
            }
        }

        // ---------------------------------------------------------------- rules
        [Fact]
        public void OwnerOnlyBlocksChangesToAnotherUsersLabelButNotToOwnOnes()
        {
            // ForceJustify 0 keeps justification dialogs out of the blocked-dialog count.
            using (ExcelHost h = new ExcelHost(new TestPolicy { OwnerOnly = 1, ForceJustify = 0 }))
            {
                Excel.Workbook wb = h.NewWorkbook();
                h.Click("Internal");
                h.Click("Confidential");
                Assert.Equal("Confidential", ExcelHost.Label(wb));
                Assert.Empty(h.Dialogs("FileClassificationBlockedMessageBox"));

                // Naming another user as the label's owner makes the label look set by someone
                // else.
                wb.CustomXMLParts.Cast<CustomXMLPart>().Single().SelectSingleNode("/ELVEDORClassification/userName").Text = "OTHER\\bob";
                h.Click("Secret");

                Assert.Equal("Confidential", ExcelHost.Label(wb));
                Assert.Contains("Classification:Confidential", Assert.Single(h.Dialogs("FileClassificationBlockedMessageBox")));
            }
        }

        [Fact]
        public void NoOverrideBlocksChangeAndRemoval()
        {
            using (ExcelHost h = new ExcelHost(new TestPolicy { AllowOverride = 0 }))
            {
                Excel.Workbook wb = h.NewWorkbook();
                h.Click("Internal");
                h.Click("Public");
                h.Click("Remove");

                Assert.Equal("Internal", ExcelHost.Label(wb));
                // One blocked dialog is shown for the Public attempt and one for Remove.
                Assert.Equal(2, h.Dialogs("FileClassificationBlockedMessageBox").Count);
            }
        }

        [Fact]
        public void DowngradeNeedsJustificationAndCancelKeepsTheLabelWhileUpgradeDoesNot()
        {
            using (ExcelHost h = new ExcelHost(new TestPolicy { ForceJustifyOpt = 1 }))
            {
                Excel.Workbook wb = h.NewWorkbook();
                h.Click("Confidential");

                // No answer is queued, so the justification dialog is cancelled and the label
                // stays.
                h.Click("Public");
                Assert.Equal("Confidential", ExcelHost.Label(wb));
                // The event still reports the attempt with the old label, an empty new label and
                // no justification.
                Assert.Contains("SendClassificationEvent: event sent 'xls\0FCE\0Book1\0Classification:Confidential\0\0\01\0", h.Log());

                h.Answers.Enqueue("needed by the auditors");
                h.Click("Public");
                Assert.Equal("Public", ExcelHost.Label(wb));
                Assert.Contains("Classification:Confidential\0Classification:Public\0needed by the auditors\00\0", h.Log());

                h.Click("Secret");
                Assert.Equal("Secret", ExcelHost.Label(wb));
                // Two justifications were asked, both for Public. Going up to Secret asked for
                // none.
                Assert.Equal(2, h.Dialogs("GetOverrideClassifyJustification").Count);
            }
        }

        [Fact]
        public void RemovingTheLabelTakesItsStampsAwayButLeavesTheUsersHeaderText()
        {
            using (ExcelHost h = new ExcelHost(new TestPolicy { ForceJustify = 0 }))
            {
                Excel.Workbook wb = h.NewWorkbook();
                Excel.PageSetup ps = ((Excel.Worksheet)wb.Worksheets[1]).PageSetup;
                // This is header text the user typed, which removal must leave alone.
                ps.LeftHeader = "Budget 2026";
                h.Click("Internal");

                h.Click("Remove");

                Assert.Null(ExcelHost.Label(wb));
                Assert.Null(ExcelHost.Property(wb, "Classification"));
                // The centre header and the right footer held only the stamps, so they end up
                // empty.
                Assert.Equal("", ps.CenterHeader);
                Assert.Equal("", ps.RightFooter);
                Assert.Equal("Budget 2026", ps.LeftHeader);
                Assert.Equal("Unclassified", h.Menu.Caption);
            }
        }

        [Fact]
        public void PictureWatermarkGoesIntoTheCenterHeaderAndLeavesWithTheLabel()
        {
            string images = Path.Combine(ExcelHost.AddinDirectory, "WatermarkImages");
            Directory.CreateDirectory(images);
            // The bitmap is 8×4, but the header picture takes the 120×60 given in the policy's wm
            // element.
            using (System.Drawing.Bitmap b = new System.Drawing.Bitmap(8, 4)) b.Save(Path.Combine(images, "mark.png"), System.Drawing.Imaging.ImageFormat.Png);
            using (ExcelHost h = new ExcelHost(new TestPolicy { WatermarkImage = "mark.png", ForceJustify = 0 }))
            {
                Excel.Workbook wb = h.NewWorkbook();
                Excel.PageSetup ps = ((Excel.Worksheet)wb.Worksheets[1]).PageSetup;

                h.Click("Internal");

                Assert.EndsWith("&G", ps.CenterHeader);
                Assert.Equal("ClassifierWatermark.png", Path.GetFileName(ps.CenterHeaderPicture.Filename));
                Assert.Equal(new[] { 120f, 60f }, new[] { ps.CenterHeaderPicture.Width, ps.CenterHeaderPicture.Height });

                h.Click("Remove");

                Assert.DoesNotContain("&G", ps.CenterHeader);
                // After removal the centre header has no picture left, so reading its Filename
                // throws.
                Assert.Throws<System.Runtime.InteropServices.COMException>(() => ps.CenterHeaderPicture.Filename);
            }
        }

        [Fact]
        public void HeaderIsLeftOutOfASheetWhereItWouldPassThe249CharacterLimit()
        {
            using (ExcelHost h = new ExcelHost(new TestPolicy()))
            {
                Excel.Workbook wb = h.NewWorkbook();
                wb.Worksheets.Add();
                ((Excel.Worksheet)wb.Worksheets[2]).PageSetup.LeftHeader = new string('x', 230);

                h.Click("Internal");

                Assert.Contains("INTERNAL", ((Excel.Worksheet)wb.Worksheets[1]).PageSetup.CenterHeader);
                Assert.Equal("", ((Excel.Worksheet)wb.Worksheets[2]).PageSetup.CenterHeader);
                Assert.Contains("Classified by user", ((Excel.Worksheet)wb.Worksheets[2]).PageSetup.RightFooter);
            }
        }

        [Fact]
        public void AgentAnswerReplacesTheLabelAndTopLabelIsNotInspected()
        {
            using (ExcelHost h = new ExcelHost(new TestPolicy()))
            {
                // The handler answers as the agent would. It writes the new label into the file
                // named by Fields[2], and bytes into Fields[3] and Fields[3] + "-2".
                h.Agent.Handle("xls", r =>
                {
                    h.Agent.Record(new ClassifierAgent.AgentRecord { Kind = "inspection", Name = r.Name, Fields = r.Fields });
                    File.WriteAllBytes(r.Fields[3], BitConverter.GetBytes(10));
                    File.WriteAllText(r.Fields[2], "Confidential" + Environment.NewLine);
                    File.WriteAllBytes(r.Fields[3] + "-2", new byte[0]);
                });
                Excel.Workbook wb = h.NewWorkbook();
                h.Click("Public");
                h.Save(wb, "agent.xlsx", true);
                Assert.Equal("Confidential", ExcelHost.Label(wb));
                // A label set by the agent's answer names System as its owner.
                Assert.Equal("System", wb.CustomXMLParts.Cast<CustomXMLPart>().Single().SelectSingleNode("/ELVEDORClassification/userName").Text);

                // After Secret, the save of the changed workbook sends no inspection, so only the
                // first one stays.
                h.Click("Secret");
                h.App.ActiveCell.Value = "more";
                h.Save(wb);
                Assert.Single(h.Records("inspection"));
                Assert.Equal("Secret", ExcelHost.Label(wb));
            }
        }
    }
}
