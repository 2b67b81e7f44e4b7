/*
 * Drives the splitter end to end by feeding scripted gestures to App.Run, then checks three
 * things: the printed output, the stores written under each destination, and the report logs. Each
 * test builds its stores with App.Store, Folder and Mails. It then either calls Split, which
 * queues the whole add-check-split-confirm script in one run, or hands App.Run its own lines.
 * Contents reads a written store back as JSON and uses Walk to flatten it into folder-path:subject
 * strings, so a whole store can be compared as one ordered list. Each test makes its own App.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;
using static PSTSplitter.Tests.App;

namespace PSTSplitter.Tests
{
    public class SplitTests
    {
        /// <summary>
        /// The subjects in a store file, with the folder path of each: "Inbox/Work:subject".
        /// </summary>
        static List<string> Contents(string file)
        {
            // Entries are built by Walk in depth-first order, so an equality assertion on the list
            // also checks the order of the items.
            List<string> found = new List<string>();
            using JsonDocument document = JsonDocument.Parse(File.ReadAllText(file));
            // The store's top folder is walked with an empty path, so its name never appears in an
            // entry: a message in Work under Inbox comes out as "Inbox/Work:w0".
            Walk(document.RootElement.GetProperty("RootFolder"), "", found);
            return found;
        }

        static void Walk(JsonElement folder, string path, List<string> found)
        {
            // Each folder's own messages are added before its subfolders are visited. GetProperty
            // throws if Messages or SubFolders is absent, so every written folder must carry both
            // arrays, even when they are empty.
            foreach (JsonElement message in folder.GetProperty("Messages").EnumerateArray())
            {
                found.Add(path + ":" + message.GetProperty("Subject").GetString());
            }
            foreach (JsonElement sub in folder.GetProperty("SubFolders").EnumerateArray())
            {
                // The separator is added only once the path is non-empty, so first-level folders
                // get a bare name such as "Inbox".
                Walk(sub, (path.Length > 0 ? path + "/" : "") + sub.GetProperty("DisplayName").GetString(), found);
            }
        }

        /// <summary>
        /// Checks the one store, splits it into dest with these sheet gestures, and answers both
        /// closing alerts; gives what the program printed.
        /// </summary>
        static string Split(App app, string store, string dest, params string[] sheet)
        {
            // Sheet gestures go after the destination is typed and before OK is clicked, so they
            // act on the open save sheet.
            List<string> lines = new List<string> { "click Add Files", store, "check TreeOutlineView 1", "click Split", "type DestPath " + dest };
            lines.AddRange(sheet);
            // The wait comes before the two empty answers so that both alerts are already up, and
            // the final show captures the status table.
            lines.AddRange(new[] { "click OK", "wait", "", "", "show" });
            return app.Run(lines.ToArray());
        }

        [Fact]
        public void SplitCopiesTheCheckedFoldersIntoANewStore()
        {
            App app = new App();
            // Inbox holds i0 and i1, and Work under it holds w0 to w2, five items in all.
            string a = app.Store("mail/a.pst", Folder("Inbox", "IPF.Note", Mails(2, "i"), Folder("Work", "IPF.Note", Mails(3, "w"))));
            string dest = app.Home + "/dest";

            string output = Split(app, a, dest);

            Assert.Contains("alert: Conversion Complete: PST file conversion is completed successfully. Please check destination folder " + dest + "/", output);
            Assert.Contains("alert: Trial version: ", output);
            // Each checked folder gets its own status row, named by the source store path plus the
            // store's top folder, with its total and exported counts.
            Assert.Contains("TabView: Item Preview | [Status]\nTab22Table: Path | Total | Exported | Status\n"
                + "  0: " + a + "/Top of Personal Folders/Inbox | 2 | 2 | Complete\n"
                + "  1: " + a + "/Top of Personal Folders/Inbox/Work | 3 | 3 | Complete\n", output);
            // Single fails unless exactly one file was written; that file keeps the source's
            // relative mail/a.pst path under dest.
            string file = Directory.GetFiles(dest, "*", SearchOption.AllDirectories).Single();
            Assert.EndsWith("/mail/a.pst", file);
            Assert.Equal(new[] { "Inbox:i0", "Inbox:i1", "Inbox/Work:w0", "Inbox/Work:w1", "Inbox/Work:w2" }, Contents(file));
            string report = File.ReadAllText(app.Report + "/SavingLog.txt");
            Assert.Contains("Destination Path : " + dest + "/", report);
            Assert.Contains("Path : " + a + "/Top of Personal Folders/Inbox/Work\nTotal items Count : 3\nTotal converted items Count : 3\n", report);
            Assert.Contains("Conversion completed successfully", report);

            // The written store is opened in a fresh run, and clicking row 4 selects Work, whose
            // three items the footer then counts.
            string reopened = app.Run("click Add Files", file, "click TreeOutlineView 4", "wait", "show");
            Assert.Contains("  3:       Inbox (2)\n  4:         Work (3)\n", reopened);
            Assert.Contains("FooterLabelText: Items: 3\n", reopened);
        }

        [Fact]
        public void SplitAsksForTheSelectionAndTheDestination()
        {
            App app = new App();
            string a = app.Store("a.pst", Folder("Inbox", "IPF.Note", Mails(1, "i")));
            string dest = app.Home + "/dest";

            // The first OK has neither a checked folder nor a destination and raises Destination
            // Missing, leaving the save sheet open. The second OK, after the path is typed, raises
            // Details Missing and returns to the window, so the destination check comes first.
            string output = app.Run("click Add Files", a, "click Split", "click OK", "", "show", "type DestPath " + dest, "click OK", "", "show");

            Assert.Contains("alert: Destination Missing: ", output);
            Assert.Contains("> show\nsheet: SaveDlg\n", output);
            Assert.Contains("alert: Details Missing: You have not selected any file/folders.", output);
            Assert.Contains("> show\nwindow: ", output);
            Assert.False(Directory.Exists(dest));
        }

        [Fact]
        public void TheTrialSplitsTwentyFiveItems()
        {
            App app = new App();
            // Thirty items in two folders: Inbox's twenty go out whole and Sent gives five, so the
            // cut at 25 falls partway through Sent.
            string a = app.Store("a.pst", Folder("Inbox", "IPF.Note", Mails(20, "i")), Folder("Sent", "IPF.Note", Mails(10, "s")));

            string output = Split(app, a, app.Home + "/dest");

            Assert.Contains("Inbox | 20 | 20 | Complete\n", output);
            Assert.Contains("Sent | 10 | 5 | Complete\n", output);
            Assert.Equal(25, Contents(Directory.GetFiles(app.Home + "/dest", "a.pst", SearchOption.AllDirectories).Single()).Count);
            Assert.False(Directory.Exists(app.Home + "/.PSTSplitter"));
        }

        [Fact]
        public void FiltersKeepOnlyTheMatchingItems()
        {
            App app = new App();
            string a = app.Store("a.pst", Folder("Inbox", "IPF.Note", new[]
            {
                Mail("Budget plan", "ann@example.com", "bob@example.com", "2026-03-01", "report.docx"),
                Mail("Lunch", "carl@test.org", "dan@test.org", "2026-03-05", "sheet.xls"),
                Mail("budget", "ann@example.com", "eve@example.com,bob@example.com", "2026-03-03", "paper.pdf"),
                Mail("Photos", "zed@zed.com", "zed@zed.com", "2026-02-28", "pic.zip"),
                Mail("Hello", "x@y.com", "x@y.com", "2026-03-04"),
            }));
            // The run counter gives each call its own destination (dest0, dest1 and so on), so
            // every filter is read back from its own file.
            int run = 0;
            Func<string[], string> subjects = sheet =>
            {
                string dest = app.Home + "/dest" + run++;
                Split(app, a, dest, new[] { "type filterCheck on" }.Concat(sheet).ToArray());
                // Substring(6) drops the "Inbox:" prefix, leaving bare subjects in store order.
                return string.Join(",", Contents(Directory.GetFiles(dest, "a.pst", SearchOption.AllDirectories).Single()).Select(s => s.Substring(6)));
            };

            // The text ann@ appears only in the second Mail field of the first and third messages,
            // and exactly those two pass.
            Assert.Equal("Budget plan,budget", subjects(new[] { "type Check1 on", "type Check1Text ann@" }));
            // Upper-case DAN still matches Lunch, and the second entry matches one of budget's two
            // recipients, so entries are case-insensitive and an item passes if it hits any entry.
            Assert.Equal("Lunch,budget", subjects(new[] { "type Check2 on", "type Check2Text DAN@test.org; eve@example.com" }));
            // Budget keeps "Budget plan" but not lower-case "budget", so this subject match is
            // case-sensitive.
            Assert.Equal("Budget plan", subjects(new[] { "type Check3 on", "type Check3Text Budget" }));
            // The start date is inclusive and the end date is exclusive: the 03-01, 03-03 and
            // 03-04 items pass, while Lunch on 03-05 and Photos on 02-28 do not.
            Assert.Equal("Budget plan,budget,Hello", subjects(new[] { "type Check5 on", "type Check3SD 2026-03-01", "type Check3ED 2026-03-05" }));
            // Hello is the only message with no attachment.
            Assert.Equal("Hello", subjects(new[] { "type Check6 on", "type Check61 on" }));
            // Under Check62 each box picks attachment types: 621 matches only the .docx, 622 with
            // 623 the .xls and .pdf, and 624 the typed extension list.
            Assert.Equal("Budget plan", subjects(new[] { "type Check6 on", "type Check62 on", "type Check621 on" }));
            Assert.Equal("Lunch,budget", subjects(new[] { "type Check6 on", "type Check62 on", "type Check622 on", "type Check623 on" }));
            Assert.Equal("Photos", subjects(new[] { "type Check6 on", "type Check62 on", "type Check624 on", "type extStr .zip;.rar" }));
            Assert.Equal("Lunch,budget", subjects(new[] { "type Check6 on", "type Check63 on", "type Check63Size1 800", "type Check63Size2 1", "type Check63SizeType2 KB" }));

            // Two split runs by size in one session: the second starts its own files in its own destination.
            string[] bySize = { "type filterCheck on", "type Check4 on", "type Check4Size 1", "type Check4SizeType KB", "click OK", "wait", "", "" };
            app.Run(new[] { "click Add Files", a, "check TreeOutlineView 1", "click Split", "type DestPath " + app.Home + "/sized1" }.Concat(bySize)
                .Concat(new[] { "click Split", "type DestPath " + app.Home + "/sized2" }).Concat(bySize).ToArray());
            foreach (string dest in new[] { app.Home + "/sized1", app.Home + "/sized2" })
            {
                string[] files = Directory.GetFiles(dest, "*.pst", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal).ToArray();
                // A 1 KB cap spreads the five Inbox items over several files named a.pst, a_1.pst,
                // a_2.pst. Ordinal sorting puts '.' before '_', so these three come first, and
                // only they are checked by name.
                Assert.Equal(new[] { "a.pst", "a_1.pst", "a_2.pst" }, files.Select(Path.GetFileName).Take(3));
                Assert.All(files, f => Assert.StartsWith("Inbox:", Contents(f)[0]));
                // The parts together must hold exactly the store's five items.
                Assert.Equal(5, files.Sum(f => Contents(f).Count));
            }
        }

        [Fact]
        public void StopAbortsTheRunningSplit()
        {
            App app = new App();
            // Twenty-six items, each with a 1,000,000-byte attachment, keep the split running long
            // enough for the stop click to land mid-run.
            object[] large = Enumerable.Range(0, 26).Select(i => (object)new { Subject = "m" + i, Attachments = new[] { new { LongFileName = "f.bin", Data = new byte[1000000] } } }).ToArray();
            string a = app.Store("a.pst", Folder("Inbox", "IPF.Note", large));

            // "1" picks Ok in the Abort alert, and the two empty lines answer the closing alerts.
            string output = app.Run("click Add Files", a, "check TreeOutlineView 1", "click Split", "type DestPath " + app.Home + "/dest", "click OK",
                "wait 0.2", "click Tab22StopButton", "1", "wait", "", "", "show");

            Assert.Contains("alert: Abort: Are you sure, you want to stop ? [1 Ok] [2 Cancel]", output);
            Assert.Contains("alert: Conversion Aborted: ", output);
            // The exported count is read from the status row text that follows "Inbox | 26 | ".
            // The range 0 to 24 accepts any stop point short of the 25-item cut.
            int exported = int.Parse(output.Split("Inbox | 26 | ")[1].Split(' ')[0]);
            Assert.InRange(exported, 0, 24);
            Assert.Contains("Inbox | 26 | " + exported + " | Aborted\n", output);
            Assert.Contains("Conversion aborted.", File.ReadAllText(app.Report + "/SavingLog.txt"));
        }

        [Fact]
        public void ShowReportsCannotOpenTheReportHereAndLogsIt()
        {
            App app = new App();
            string a = app.Store("a.pst", Folder("Inbox", "IPF.Note", Mails(1, "i")));

            Split(app, a, app.Home + "/dest");
            // Show Reports runs in a second run on the same App, after the split has already
            // written SavingLog.txt.
            app.Run("click Status", "click Show Reports");

            Assert.Contains("Total converted items Count : 1", File.ReadAllText(app.Report + "/SavingLog.txt"));
            Assert.Contains(" in VC.T22SHC01", File.ReadAllText(app.Report + "/ErrorLog.txt"));
        }
    }
}
