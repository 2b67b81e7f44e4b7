/*
 * Checks the main window end to end. Each test makes a fresh App with its own home folder, writes
 * JSON stores, drives one or two runs with gesture lines, and matches the printed text, mostly in
 * the part that follows a given show. A line that comes after a gesture which opens a dialog or an
 * alert serves as its answer; for example, the Stop alert's "[1 Yes] [2 No]" is answered with "1".
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;
using static PSTSplitter.Tests.App;

namespace PSTSplitter.Tests
{
    public class MainWindowTests
    {
        /// <summary>
        /// What each show printed, in order.
        /// </summary>
        static string[] Shows(string output)
        {
            // The host echoes every line as "> " plus the line, so splitting on the echoed show
            // and dropping the text before the first one gives one piece per show. Each piece runs
            // to the next echoed show and also holds the output of the gestures in between. For
            // example, "w\n> show\nA\n> click X\n> show\nB" gives "A\n> click X\n" and "B".
            return output.Split("> show\n").Skip(1).ToArray();
        }

        /// <summary>
        /// The tree's rows in what one show printed.
        /// </summary>
        static string Tree(string shown)
        {
            // This relies on the tree being printed before the table in each show; if either
            // heading is missing, a negative index makes Substring throw.
            int start = shown.IndexOf("TreeOutlineView: ");
            return shown.Substring(start, shown.IndexOf("RPaneTable: ") - start);
        }

        static object Contact()
        {
            return new
            {
                MessageClass = "IPM.Contact", DisplayName = "Bob Ray",
                Contact = new { NameInfo = new { DisplayName = "Bob Ray" }, ProfessionalInfo = new { CompanyName = "Acme", Title = "Chief" }, ElectronicAddresses = new { Email1 = new { EmailAddress = "bob@example.com" } } },
            };
        }

        static object Appointment()
        {
            return new { MessageClass = "IPM.Appointment", Subject = "Review", Calendar = new { Location = "Room 1", StartDate = "2026-03-02T10:00:00", EndDate = "2026-03-02T11:00:00" } };
        }

        [Fact]
        public void StartShowsTheTrialWindowAndTheDarkFills()
        {
            App app = new App();
            // With no lines the input holds a single empty line, which only adds an echoed "> "
            // after the startup show, so the output still begins with the window line.
            string light = app.Run();
            Assert.StartsWith("window: PST Splitter - Trial\ntoolbar: Add Files | Add Folder | Remove", light);
            Assert.Contains("TabView: [Item Preview] | Status\n", light);
            Assert.DoesNotContain(": fill ", light);
            Assert.True(Directory.Exists(app.Report));

            // The same App and home folder are used, with dark mode set for this run only; fills
            // are printed only here, and each box's fill names its colour.
            string dark = app.RunWith(new Dictionary<string, string> { ["AppleInterfaceStyle"] = "Dark" });
            Assert.Contains("Box2: fill systemGray\n", dark);
            Assert.Contains("Box3: fill gray\n", dark);
            Assert.Contains("Tab1Body: fill darkGray\n", dark);
        }

        [Fact]
        public void AddFilesShowsEachStoreOnceAndLeavesOutOthers()
        {
            App app = new App();
            string a = app.Store("mail/a.pst", Folder("Inbox", "IPF.Note", Mails(3, "a")), Folder("Sent", "IPF.Note", Mails(1, "s")));
            string b = app.Store("mail/b.pst", Folder("Inbox", "IPF.Note", Mails(2, "b")));
            string bad = app.Home + "/mail/bad.pst";
            File.WriteAllText(bad, "not a store");

            // The paths in an Add Files answer are joined by ";". bad.pst is not JSON and is left
            // out. Adding a a second time raises Already Exists, and the empty line after it
            // answers that alert. The fourth add gets an empty answer. In the tree each store
            // appears once, its root counts 0 messages, and indentation grows by two spaces per
            // level.
            string output = app.Run("click Add Files", a + ";" + bad, "click Add Files", b, "click Add Files", a, "", "click Add Files", "", "show");

            Assert.Contains("alert: Already Exists: ", output);
            Assert.Equal("TreeOutlineView: Mail stores\n  0: [ ] Desktop\n  1:   [ ] " + a + "\n  2:     Top of Personal Folders (0)\n  3:       Inbox (3)\n  4:       Sent (1)\n"
                + "  5:   [ ] " + b + "\n  6:     Top of Personal Folders (0)\n  7:       Inbox (2)\n", Tree(Shows(output)[0]));
        }

        [Fact]
        public void AddFolderBuildsTheDirectoriesAndSkipsOtherFiles()
        {
            App app = new App();
            app.Store("mail/top.pst", Folder("Inbox", "IPF.Note", Mails(1, "t")));
            app.Store("mail/2020/y.ost", Folder("Inbox", "IPF.Note", Mails(2, "y")));
            app.Store("mail/2020/q1/x.pst", Folder("Inbox", "IPF.Note", Mails(3, "x")));
            File.WriteAllText(app.Home + "/mail/empty.pst", "");
            File.WriteAllText(app.Home + "/mail/notes.txt", "notes");
            string mail = app.Home + "/mail";
            app.Store("more/z.pst", Folder("Inbox", "IPF.Note", Mails(1, "z")));
            app.Store("more/2020/w.pst", Folder("Inbox", "IPF.Note", Mails(1, "w")));

            // Each wait without seconds returns once nothing new has been queued for half a
            // second, which lets the folder scan finish. Adding mail again with a trailing slash
            // counts as the same folder. In the expected tree, subfolders become rows, .ost files
            // count as stores, and empty.pst and notes.txt do not appear.
            string output = app.Run("click Add Folder", mail, "wait", "click Add Folder", mail + "/", "wait", "", "click Add Folder", app.Home + "/more", "wait", "show");

            Assert.Contains("alert: Already Exists: Selected folder(s) already exists.", output);
            Assert.Equal("TreeOutlineView: Mail stores\n  0: [ ] Desktop\n  1:   [ ] " + mail + "\n  2:     [ ] top.pst\n  3:       Top of Personal Folders (0)\n  4:         Inbox (1)\n"
                + "  5:     [ ] 2020\n  6:       [ ] y.ost\n  7:         Top of Personal Folders (0)\n  8:           Inbox (2)\n"
                + "  9:       [ ] q1\n  10:         [ ] x.pst\n  11:           Top of Personal Folders (0)\n  12:             Inbox (3)\n"
                + "  13:   [ ] " + app.Home + "/more\n  14:     [ ] z.pst\n  15:       Top of Personal Folders (0)\n  16:         Inbox (1)\n"
                + "  17:     [ ] 2020\n  18:       [ ] w.pst\n  19:         Top of Personal Folders (0)\n  20:           Inbox (1)\n", Tree(Shows(output)[0]));
        }

        [Fact]
        public void RemoveTakesTheCheckedStoreAwayAndAsksForASelection()
        {
            App app = new App();
            string a = app.Store("a.pst", Folder("Inbox", "IPF.Note", Mails(1, "a")));
            string b = app.Store("b.pst", Folder("Inbox", "IPF.Note", Mails(1, "b")));

            // check toggles the checkbox in row 1, which is store a, so Remove takes a away. The
            // second Remove, with nothing checked, raises No Selection, answered by the empty
            // line. Re-adding a then gives no Already Exists, and a lands at row 4, after b's rows
            // 1 to 3.
            string output = app.Run("click Add Files", a + ";" + b, "check TreeOutlineView 1", "click Remove", "show", "click Remove", "", "click Add Files", a, "show");

            string[] shows = Shows(output);
            Assert.Equal("TreeOutlineView: Mail stores\n  0: [ ] Desktop\n  1:   [ ] " + b + "\n  2:     Top of Personal Folders (0)\n  3:       Inbox (1)\n", Tree(shows[0]));
            Assert.Contains("alert: No Selection: ", output);
            Assert.DoesNotContain("Already Exists", output);
            Assert.Contains("  4:   [ ] " + a + "\n", Tree(shows[1]));
        }

        [Fact]
        public void BrowseFillsTheTableByFolderKind()
        {
            App app = new App();
            string a = app.Store("a.pst", Folder("Inbox", "IPF.Note", new[] { Mail("first", attachments: "x.doc"), Mail("second") }),
                Folder("Contacts", "IPF.Contact", new[] { Contact() }), Folder("Calendar", "IPF.Appointment", new[] { Appointment() }),
                Folder("Empty", "IPF.Note", new object[0]));

            // After adding a, rows 3 to 6 are Inbox, Contacts, Calendar and Empty. The last click
            // selects the store row itself, and no wait comes before that show.
            string output = app.Run("click Add Files", a, "click TreeOutlineView 3", "wait", "show", "click TreeOutlineView 4", "wait", "show",
                "click TreeOutlineView 5", "wait", "show", "click TreeOutlineView 6", "wait", "show", "click TreeOutlineView 3", "wait", "click TreeOutlineView 1", "show");

            string[] shows = Shows(output);
            // The table's headings change with the folder kind, and the first column shows whether
            // the item has attachments: "first" has x.doc, so it shows true.
            Assert.Contains("RPaneTable: Attachment | From | To | Subject | Date | Received\n  0: true | Sender <ann@example.com> | bob@example.com | first | ", shows[0]);
            Assert.Contains("\n  1: false | Sender <ann@example.com> | bob@example.com | second | ", shows[0]);
            Assert.Contains("FooterLabelText: Items: 2\n", shows[0]);
            Assert.Contains("RPaneTable: Attachment | Contact Name | Email | Subject | Date | Received\n  0: false | Bob Ray | ", shows[1]);
            Assert.Contains("RPaneTable: Attachment | Sender | To | Subject | Date | Received\n  0: false |  |  | Review | ", shows[2]);
            Assert.Contains("FooterLabelText: Items: 0\n", shows[3]);
            // Selecting a store row leaves the table with headings and no rows, and the footer
            // holds a single space.
            Assert.Contains("Received\nFooterLabelText:  \n", shows[4]);
        }

        [Fact]
        public void PreviewShowsTheClickedItem()
        {
            App app = new App();
            string a = app.Store("a.pst", Folder("Inbox", "IPF.Note", new[] { Mail("first", attachments: new[] { "x.doc", "y.pdf" }) }),
                Folder("Contacts", "IPF.Contact", new[] { Contact() }), Folder("Calendar", "IPF.Appointment", new[] { Appointment() }));

            // Each click on RPaneTable 0 previews the first item of the folder just opened; the
            // later checks show that each preview lists only the fields of its own item kind.
            string output = app.Run("click Add Files", a, "click TreeOutlineView 3", "wait", "click RPaneTable 0", "show",
                "click TreeOutlineView 4", "wait", "click RPaneTable 0", "show", "click TreeOutlineView 5", "wait", "click RPaneTable 0", "show");

            string[] shows = Shows(output);
            Assert.Contains("Tab1From: Sender <ann@example.com>\n", shows[0]);
            Assert.Contains("Tab1To: bob@example.com\n", shows[0]);
            Assert.Contains("Tab1Sub: first\n", shows[0]);
            Assert.Contains("Tab1Cc: cc@example.com\n", shows[0]);
            // Attachment names are each followed by "; ", including the last one.
            Assert.Contains("Tab1Att: x.doc; y.pdf; \n", shows[0]);
            Assert.Contains("MailBodyTextView: Body of first\n", shows[0]);
            Assert.DoesNotContain("ConName2", shows[0]);
            Assert.Contains("ConName2: Bob Ray\n", shows[1]);
            Assert.Contains("ConCom2: Acme\n", shows[1]);
            Assert.Contains("ConJobT2: Chief\n", shows[1]);
            Assert.Contains("ConEmail2: bob@example.com\n", shows[1]);
            Assert.DoesNotContain("MailBodyTextView", shows[1]);
            Assert.Contains("Tab1Sub: Review\n", shows[2]);
            // Only the year and the hour and minute are pinned; the rest of the date format is
            // left open.
            Assert.Matches("CalStartTime2: .*2026.*10:00", shows[2]);
            Assert.Matches("CalEndTime2: .*2026.*11:00", shows[2]);
            Assert.Contains("CalLoc2: Room 1\n", shows[2]);
            Assert.DoesNotContain("ConName2", shows[2]);
        }

        [Fact]
        public void StopEndsTheRunningLoad()
        {
            App app = new App();
            // The 200000 messages carry only a subject, so loading the Big folder (row 3) takes
            // long enough to stop. "wait 0.1" lets it run for 100 ms, the click on StopButton is
            // answered with "1", which is Yes, and the plain wait lets the queue settle before the
            // show.
            object[] many = Enumerable.Range(0, 200000).Select(i => (object)new { Subject = "m" + i }).ToArray();
            string big = app.Store("big.pst", Folder("Big", "IPF.Note", many));

            string output = app.Run("click Add Files", big, "click TreeOutlineView 3", "wait 0.1", "click StopButton", "1", "wait", "show");

            Assert.Contains("alert: Stop: Are you sure, you want to stop the operation? [1 Yes] [2 No]", output);
            // The count is the text between "FooterLabelText: Items: " and the next newline; a
            // value from 1 to 199999 shows that the load both started and ended early.
            int items = int.Parse(Shows(output)[0].Split("FooterLabelText: Items: ")[1].Split('\n')[0]);
            Assert.InRange(items, 1, 199999);
        }

        [Fact]
        public void AnUnreadableConfigFileLeavesTheTrial()
        {
            App app = new App();
            Directory.CreateDirectory(app.Home + "/.PSTSplitter");
            // The config text "PType:2\n" raises ErrorCode008 at startup, before the first window
            // is printed. The empty line answers that alert. The window stays in the trial, and
            // the file keeps its exact contents.
            File.WriteAllText(app.Home + "/.PSTSplitter/PSTSplitter.cfg", "PType:2\n");

            string output = app.Run("", "show");

            Assert.StartsWith("alert: ErrorCode008: Error in reading product config file. ", output);
            Assert.Contains("> show\nwindow: PST Splitter - Trial\n", output);
            Assert.Equal("PType:2\n", File.ReadAllText(app.Home + "/.PSTSplitter/PSTSplitter.cfg"));
        }
    }
}
