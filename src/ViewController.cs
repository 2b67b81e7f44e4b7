/*
 * Runs the main window of a tool that copies chosen folders of .pst/.ost mail stores into new
 * store files, with AppKit for the window and Aspose.Email for reading and writing the stores.
 * AddFiles, and AddFolder through FillDataForTree on a BackgroundWorker, build a Node tree under
 * nodeTree that the outline view shows, opening each store and descending its folders with
 * FillTreeFromOSTFile. Clicking a store folder runs DisplayMsgInTable on a worker, guarded by
 * iTableThreadFlag and stopped through stopFlag, and clicking a row fills the preview pane. A
 * "From SaveDlg" notification reaches FromSaveDlg, which gathers checked folders with
 * GetSelectedItems into parallel lists and starts bkThreadSavingPst; UpdateExportStatus shows that
 * worker's per-folder status lists on the second tab. Worker threads queue their UI updates with
 * BeginInvokeOnMainThread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using AppKit;
using Aspose.Email.Mapi;
using Foundation;

namespace PSTSplitter
{
    /// <summary>
    /// Class ViewController.
    /// Implements the <see cref="AppKit.NSViewController" />
    /// </summary>
    /// <seealso cref="AppKit.NSViewController" />
    [Register("ViewController")]
    public class ViewController : NSViewController
    {
        /// <summary>
        /// The node tree
        /// </summary>
        protected Node nodeTree;
        /// <summary>
        /// The tree data source object
        /// </summary>
        TreeDataSource treeDataSourceObj;
        /// <summary>
        /// The table data source object
        /// </summary>
        TableDataSource tableDataSourceObj;
        /// <summary>
        /// The add folder flag
        /// </summary>
        int AddFolderFlag;
        /// <summary>
        /// The input list
        /// </summary>
        public List<string> inputList = new List<string>();
        /// <summary>
        /// The input list fin
        /// </summary>
        public List<Node> inputListFin = new List<Node>();
        /// <summary>
        /// The input list fin root1
        /// </summary>
        public List<string> inputListFinRoot1 = new List<string>();
        /// <summary>
        /// The input list fin root2
        /// </summary>
        public List<string> inputListFinRoot2 = new List<string>();
        /// <summary>
        /// The input list fin root3
        /// </summary>
        public List<string> inputListFinRoot3 = new List<string>();
        /// <summary>
        /// The input list fin root4
        /// </summary>
        public List<string> inputListFinRoot4 = new List<string>();
        /// <summary>
        /// The down flag
        /// </summary>
        bool downFlag;
        /// <summary>
        /// The remove list
        /// </summary>
        public List<int> removeList = new List<int>();
        /// <summary>
        /// The storyboard
        /// </summary>
        NSStoryboard storyboard;
        /// <summary>
        /// The controller
        /// </summary>
        NSViewController controller;
        /// <summary>
        /// The window
        /// </summary>
        NSWindow window;
        /// <summary>
        /// The folders chosen in Add Folder
        /// </summary>
        NSUrl[] folderUrls;
        /// <summary>
        /// The remove flag
        /// </summary>
        int removeFlag;

        /// <summary>
        /// The current message count
        /// </summary>
        int curMsgCount;
        /// <summary>
        /// The i table thread flag
        /// </summary>
        int iTableThreadFlag;
        /// <summary>
        /// The stop flag
        /// </summary>
        int stopFlag;
        /// <summary>
        /// The delete flag
        /// </summary>
        int deleteFlag;
        /// <summary>
        /// The current selected row name
        /// </summary>
        string curSelectedRowName;
        /// <summary>
        /// The file count
        /// </summary>
        int iFileCount;
        /// <summary>
        /// The file count for display
        /// </summary>
        int iFileCountForDisplay;
        /// <summary>
        /// The total mail count
        /// </summary>
        int iTotalMailCount;
        /// <summary>
        /// The total mail count exported
        /// </summary>
        int iTotalMailCountExported;
        /// <summary>
        /// The exported mail count
        /// </summary>
        int iExportedMailCount;
        /// <summary>
        /// The tab22 data source object
        /// </summary>
        Tab22TableDataSource Tab22DataSourceObj;
        /// <summary>
        /// The current output file
        /// </summary>
        string curFile;

        /// <summary>
        /// Gets or sets the attachments.
        /// </summary>
        /// <value>The attachments.</value>
        [Outlet]
        NSTextField Attachments { get; set; }
        /// <summary>
        /// Gets or sets the BCC.
        /// </summary>
        /// <value>The BCC.</value>
        [Outlet]
        NSTextField Bcc { get; set; }
        /// <summary>
        /// Gets or sets the box1.
        /// </summary>
        /// <value>The box1.</value>
        [Outlet]
        NSBox Box1 { get; set; }
        /// <summary>
        /// Gets or sets the box2.
        /// </summary>
        /// <value>The box2.</value>
        [Outlet]
        NSBox Box2 { get; set; }
        /// <summary>
        /// Gets or sets the box3.
        /// </summary>
        /// <value>The box3.</value>
        [Outlet]
        NSBox Box3 { get; set; }
        /// <summary>
        /// Gets or sets the cal end time1.
        /// </summary>
        /// <value>The cal end time1.</value>
        [Outlet]
        NSTextField CalEndTime1 { get; set; }
        /// <summary>
        /// Gets or sets the cal end time2.
        /// </summary>
        /// <value>The cal end time2.</value>
        [Outlet]
        NSTextField CalEndTime2 { get; set; }
        /// <summary>
        /// Gets or sets the cal location1.
        /// </summary>
        /// <value>The cal location1.</value>
        [Outlet]
        NSTextField CalLoc1 { get; set; }
        /// <summary>
        /// Gets or sets the cal location2.
        /// </summary>
        /// <value>The cal location2.</value>
        [Outlet]
        NSTextField CalLoc2 { get; set; }
        /// <summary>
        /// Gets or sets the cal start time.
        /// </summary>
        /// <value>The cal start time.</value>
        [Outlet]
        NSTextField CalStartTime { get; set; }
        /// <summary>
        /// Gets or sets the cal start time2.
        /// </summary>
        /// <value>The cal start time2.</value>
        [Outlet]
        NSTextField CalStartTime2 { get; set; }
        /// <summary>
        /// Gets or sets the cc.
        /// </summary>
        /// <value>The cc.</value>
        [Outlet]
        NSTextField Cc { get; set; }
        /// <summary>
        /// Gets or sets the col1.
        /// </summary>
        /// <value>The col1.</value>
        [Outlet]
        NSTableColumn Col1 { get; set; }
        /// <summary>
        /// Gets or sets the col2.
        /// </summary>
        /// <value>The col2.</value>
        [Outlet]
        NSTableColumn Col2 { get; set; }
        /// <summary>
        /// Gets or sets the col3.
        /// </summary>
        /// <value>The col3.</value>
        [Outlet]
        NSTableColumn Col3 { get; set; }
        /// <summary>
        /// Gets or sets the col4.
        /// </summary>
        /// <value>The col4.</value>
        [Outlet]
        NSTableColumn Col4 { get; set; }
        /// <summary>
        /// Gets or sets the col5.
        /// </summary>
        /// <value>The col5.</value>
        [Outlet]
        NSTableColumn Col5 { get; set; }
        /// <summary>
        /// Gets or sets the col6.
        /// </summary>
        /// <value>The col6.</value>
        [Outlet]
        NSTableColumn Col6 { get; set; }
        /// <summary>
        /// Gets or sets the cn business address1.
        /// </summary>
        /// <value>The cn business address1.</value>
        [Outlet]
        NSTextField ConBAdd1 { get; set; }
        /// <summary>
        /// Gets or sets the cn business address2.
        /// </summary>
        /// <value>The cn business address2.</value>
        [Outlet]
        NSTextField ConBAdd2 { get; set; }
        /// <summary>
        /// Gets or sets the con B fax1.
        /// </summary>
        /// <value>The con B fax1.</value>
        [Outlet]
        NSTextField ConBFax1 { get; set; }
        /// <summary>
        /// Gets or sets the con B fax2.
        /// </summary>
        /// <value>The con B fax2.</value>
        [Outlet]
        NSTextField ConBFax2 { get; set; }
        /// <summary>
        /// Gets or sets the con B ph1.
        /// </summary>
        /// <value>The con B ph1.</value>
        [Outlet]
        NSTextField ConBPh1 { get; set; }
        /// <summary>
        /// Gets or sets the con B ph2.
        /// </summary>
        /// <value>The con B ph2.</value>
        [Outlet]
        NSTextField ConBPh2 { get; set; }
        /// <summary>
        /// Gets or sets the con comp1.
        /// </summary>
        /// <value>The con comp1.</value>
        [Outlet]
        NSTextField ConCom1 { get; set; }
        /// <summary>
        /// Gets or sets the con comp2.
        /// </summary>
        /// <value>The con comp2.</value>
        [Outlet]
        NSTextField ConCom2 { get; set; }
        /// <summary>
        /// Gets or sets the cn email1.
        /// </summary>
        /// <value>The cn email1.</value>
        [Outlet]
        NSTextField ConEmail1 { get; set; }
        /// <summary>
        /// Gets or sets the cn email2.
        /// </summary>
        /// <value>The cn email2.</value>
        [Outlet]
        NSTextField ConEmail2 { get; set; }
        /// <summary>
        /// Gets or sets the cn H add1.
        /// </summary>
        /// <value>The cn H add1.</value>
        [Outlet]
        NSTextField ConHAdd1 { get; set; }
        /// <summary>
        /// Gets or sets the cn H add2.
        /// </summary>
        /// <value>The cn H add2.</value>
        [Outlet]
        NSTextField ConHAdd2 { get; set; }
        /// <summary>
        /// Gets or sets the con H ph1.
        /// </summary>
        /// <value>The con H ph1.</value>
        [Outlet]
        NSTextField ConHPh1 { get; set; }
        /// <summary>
        /// Gets or sets the con H ph2.
        /// </summary>
        /// <value>The con H ph2.</value>
        [Outlet]
        NSTextField ConHPh2 { get; set; }
        /// <summary>
        /// Gets or sets the cn job t1.
        /// </summary>
        /// <value>The cn job t1.</value>
        [Outlet]
        NSTextField ConJobT1 { get; set; }
        /// <summary>
        /// Gets or sets the cn job t2.
        /// </summary>
        /// <value>The cn job t2.</value>
        [Outlet]
        NSTextField ConJobT2 { get; set; }
        /// <summary>
        /// Gets or sets the con M ph1.
        /// </summary>
        /// <value>The con M ph1.</value>
        [Outlet]
        NSTextField ConMPh1 { get; set; }
        /// <summary>
        /// Gets or sets the con M ph2.
        /// </summary>
        /// <value>The con M ph2.</value>
        [Outlet]
        NSTextField ConMPh2 { get; set; }
        /// <summary>
        /// Gets or sets the cn name1.
        /// </summary>
        /// <value>The cn name1.</value>
        [Outlet]
        NSTextField ConName1 { get; set; }
        /// <summary>
        /// Gets or sets the cn name2.
        /// </summary>
        /// <value>The cn name2.</value>
        [Outlet]
        NSTextField ConName2 { get; set; }
        /// <summary>
        /// Gets or sets the cn W add1.
        /// </summary>
        /// <value>The cn W add1.</value>
        [Outlet]
        NSTextField ConWAdd1 { get; set; }
        /// <summary>
        /// Gets or sets the cn W add2.
        /// </summary>
        /// <value>The cn W add2.</value>
        [Outlet]
        NSTextField ConWAdd2 { get; set; }
        /// <summary>
        /// Gets or sets the date.
        /// </summary>
        /// <value>The date.</value>
        [Outlet]
        NSTextField Date { get; set; }
        /// <summary>
        /// Gets or sets the footer label text.
        /// </summary>
        /// <value>The footer label text.</value>
        [Outlet]
        NSTextField FooterLabelText { get; set; }
        /// <summary>
        /// Gets or sets from.
        /// </summary>
        /// <value>From.</value>
        [Outlet]
        NSTextField From { get; set; }
        /// <summary>
        /// Gets or sets the mail body label.
        /// </summary>
        /// <value>The mail body label.</value>
        [Outlet]
        NSScrollView MailBodyLabel { get; set; }
        /// <summary>
        /// Gets or sets the mail body text view.
        /// </summary>
        /// <value>The mail body text view.</value>
        [Outlet]
        NSTextView MailBodyTextView { get; set; }
        /// <summary>
        /// Gets or sets the r pane table.
        /// </summary>
        /// <value>The r pane table.</value>
        [Outlet]
        NSTableView RPaneTable { get; set; }
        /// <summary>
        /// Gets or sets the show reports.
        /// </summary>
        /// <value>The show reports.</value>
        [Outlet]
        NSButton ShowReports { get; set; }
        /// <summary>
        /// Gets or sets the status text.
        /// </summary>
        /// <value>The status text.</value>
        [Outlet]
        NSTextField StatusText { get; set; }
        /// <summary>
        /// Gets or sets the stop button.
        /// </summary>
        /// <value>The stop button.</value>
        [Outlet]
        NSButton StopButton { get; set; }
        /// <summary>
        /// Gets or sets the subject.
        /// </summary>
        /// <value>The subject.</value>
        [Outlet]
        NSTextField Subject { get; set; }
        /// <summary>
        /// Gets or sets the tab11.
        /// </summary>
        /// <value>The tab11.</value>
        [Outlet]
        NSTabViewItem Tab11 { get; set; }
        /// <summary>
        /// Gets or sets the tab1 att.
        /// </summary>
        /// <value>The tab1 att.</value>
        [Outlet]
        NSTextField Tab1Att { get; set; }
        /// <summary>
        /// Gets or sets the tab1 BCC.
        /// </summary>
        /// <value>The tab1 BCC.</value>
        [Outlet]
        NSTextField Tab1Bcc { get; set; }
        /// <summary>
        /// Gets or sets the tab1 body.
        /// </summary>
        /// <value>The tab1 body.</value>
        [Outlet]
        NSBox Tab1Body { get; set; }
        /// <summary>
        /// Gets or sets the tab1 cc.
        /// </summary>
        /// <value>The tab1 cc.</value>
        [Outlet]
        NSTextField Tab1Cc { get; set; }
        /// <summary>
        /// Gets or sets the tab1 date.
        /// </summary>
        /// <value>The tab1 date.</value>
        [Outlet]
        NSTextField Tab1Date { get; set; }
        /// <summary>
        /// Gets or sets from.
        /// </summary>
        /// <value>From.</value>
        [Outlet]
        NSTextField Tab1From { get; set; }
        /// <summary>
        /// Gets or sets the tab1 sub.
        /// </summary>
        /// <value>The tab1 sub.</value>
        [Outlet]
        NSTextField Tab1Sub { get; set; }
        /// <summary>
        /// Gets or sets to.
        /// </summary>
        /// <value>To.</value>
        [Outlet]
        NSTextField Tab1To { get; set; }
        /// <summary>
        /// Gets or sets the tab22.
        /// </summary>
        /// <value>The tab22.</value>
        [Outlet]
        NSTabViewItem Tab22 { get; set; }
        /// <summary>
        /// Gets or sets the tab22 stop button.
        /// </summary>
        /// <value>The tab22 stop button.</value>
        [Outlet]
        NSButton Tab22StopButton { get; set; }
        /// <summary>
        /// Gets or sets the tab22 table.
        /// </summary>
        /// <value>The tab22 table.</value>
        [Outlet]
        NSTableView Tab22Table { get; set; }
        /// <summary>
        /// Gets or sets the tab22 table column1.
        /// </summary>
        /// <value>The tab22 table column1.</value>
        [Outlet]
        NSTableColumn Tab22TableColumn1 { get; set; }
        /// <summary>
        /// Gets or sets the tab22 table column2.
        /// </summary>
        /// <value>The tab22 table column2.</value>
        [Outlet]
        NSTableColumn Tab22TableColumn2 { get; set; }
        /// <summary>
        /// Gets or sets the tab22 table column3.
        /// </summary>
        /// <value>The tab22 table column3.</value>
        [Outlet]
        NSTableColumn Tab22TableColumn3 { get; set; }
        /// <summary>
        /// Gets or sets the tab22 table column4.
        /// </summary>
        /// <value>The tab22 table column4.</value>
        [Outlet]
        NSTableColumn Tab22TableColumn4 { get; set; }
        /// <summary>
        /// Gets or sets the tab view.
        /// </summary>
        /// <value>The tab view.</value>
        [Outlet]
        NSTabView TabView { get; set; }
        /// <summary>
        /// Gets or sets to.
        /// </summary>
        /// <value>To.</value>
        [Outlet]
        NSTextField To { get; set; }
        /// <summary>
        /// Gets or sets the tree column1.
        /// </summary>
        /// <value>The tree column1.</value>
        [Outlet]
        NSTableColumn TreeColumn1 { get; set; }
        /// <summary>
        /// Gets or sets the tree outline view.
        /// </summary>
        /// <value>The tree outline view.</value>
        [Outlet]
        NSOutlineView TreeOutlineView { get; set; }
        /// <summary>
        /// Gets or sets the wait cursor.
        /// </summary>
        /// <value>The wait cursor.</value>
        [Outlet]
        NSProgressIndicator WaitCursor { get; set; }
        /// <summary>
        /// Asks to stop loading the clicked folder's messages.
        /// </summary>
        /// <param name="sender">The sender.</param>
        [Action("StopButtonClick:")]
        void StopButtonClick(NSObject sender)
        {
            // Asks for confirmation and, on "Yes", sets stopFlag to 1. DisplayMsgInTable tests
            // stopFlag before each batch and before each message, so loading ends at the next
            // message rather than at once. The loader clears stopFlag itself when it finishes, so
            // a later load starts without a pending stop.
            try
            {
                // The alert is modal on the main thread, but the loader keeps running on its
                // worker meanwhile. The answer therefore only affects the messages that have not
                // yet been read when "Yes" is pressed.
                NSAlert closeDlg = new NSAlert()
                {
                    AlertStyle = NSAlertStyle.Informational,
                    InformativeText = "Are you sure, you want to stop the operation?",
                    Icon = NSImage.ImageNamed(NSImageName.Caution),
                    MessageText = "Stop",
                };
                closeDlg.AddButton("Yes");
                closeDlg.AddButton("No");
                // RunModal returns 1000 for the first button added, here "Yes", and 1001 for "No";
                // only 1000 sets the flag, so "No" or closing the alert leaves loading untouched.
                var res = closeDlg.RunModal();
                if (res == 1000)
                {
                    stopFlag = 1;
                }
            }
            catch (Exception e)
            {
                // Every handler in this class logs the exception text together with a short tag
                // naming the method and step. The tags are only labels that let a log entry be
                // traced back to one block; the caught exception is not rethrown.
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in VC.SBC01");
            }

        }

        [Action("Tab22ShowReportsClick:")]
        void Tab22ShowReportsClick(NSObject sender)
        {
            // Opens SavingLog.txt in the report folder under the Desktop, the same folder
            // ViewWillAppear creates and OnExportComplete opens after a run. If the file is
            // missing or cannot be opened, Process.Start throws and the error is only logged.
            try
            {
                Process.Start(Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "/TalsaTix/PSTSplitter/SavingLog.txt");
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in VC.T22SHC01");
            }
        }
        [Action("Tab22StopClick:")]
        void Tab22StopClick(NSObject sender)
        {
            // Sets bStopFlag after confirmation. bkThreadSavingPst tests it before each folder,
            // each batch and each message; the folder being copied is then marked "Aborted", later
            // folders get no row, and OnExportComplete reads the same flag to choose the aborted
            // message.
            try
            {
                NSAlert closeDlg = new NSAlert()
                {
                    AlertStyle = NSAlertStyle.Informational,
                    InformativeText = "Are you sure, you want to stop ?",
                    Icon = NSImage.ImageNamed(NSImageName.Caution),
                    MessageText = "Abort",
                };
                closeDlg.AddButton("Ok");
                closeDlg.AddButton("Cancel");
                var res = closeDlg.RunModal();
                // 1000 is the return for the first button, "Ok"; "Cancel" leaves the export
                // running.
                if (res == 1000)
                {
                    bStopFlag = true;
                }
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in VC.T22SC01");
            }
        }
        void ReleaseDesignerOutlets()
        {
            // Disposes each designer outlet and sets it to null. The null test in front of every
            // block means a second call, or a call after some outlets were already released, skips
            // those outlets instead of disposing them twice.
            if (Attachments != null)
            {
                Attachments.Dispose();
                Attachments = null;
            }

            if (Bcc != null)
            {
                Bcc.Dispose();
                Bcc = null;
            }

            if (CalEndTime1 != null)
            {
                CalEndTime1.Dispose();
                CalEndTime1 = null;
            }

            if (CalEndTime2 != null)
            {
                CalEndTime2.Dispose();
                CalEndTime2 = null;
            }

            if (CalLoc1 != null)
            {
                CalLoc1.Dispose();
                CalLoc1 = null;
            }

            if (CalLoc2 != null)
            {
                CalLoc2.Dispose();
                CalLoc2 = null;
            }

            if (CalStartTime != null)
            {
                CalStartTime.Dispose();
                CalStartTime = null;
            }

            if (CalStartTime2 != null)
            {
                CalStartTime2.Dispose();
                CalStartTime2 = null;
            }

            if (Cc != null)
            {
                Cc.Dispose();
                Cc = null;
            }

            if (Col1 != null)
            {
                Col1.Dispose();
                Col1 = null;
            }

            if (Col2 != null)
            {
                Col2.Dispose();
                Col2 = null;
            }

            if (Col3 != null)
            {
                Col3.Dispose();
                Col3 = null;
            }

            if (Col4 != null)
            {
                Col4.Dispose();
                Col4 = null;
            }

            if (Col5 != null)
            {
                Col5.Dispose();
                Col5 = null;
            }

            if (Col6 != null)
            {
                Col6.Dispose();
                Col6 = null;
            }

            if (ConBAdd1 != null)
            {
                ConBAdd1.Dispose();
                ConBAdd1 = null;
            }

            if (ConBAdd2 != null)
            {
                ConBAdd2.Dispose();
                ConBAdd2 = null;
            }

            if (ConBFax1 != null)
            {
                ConBFax1.Dispose();
                ConBFax1 = null;
            }

            if (ConBFax2 != null)
            {
                ConBFax2.Dispose();
                ConBFax2 = null;
            }

            if (ConBPh1 != null)
            {
                ConBPh1.Dispose();
                ConBPh1 = null;
            }

            if (ConBPh2 != null)
            {
                ConBPh2.Dispose();
                ConBPh2 = null;
            }

            if (ConCom1 != null)
            {
                ConCom1.Dispose();
                ConCom1 = null;
            }

            if (ConCom2 != null)
            {
                ConCom2.Dispose();
                ConCom2 = null;
            }

            if (ConEmail1 != null)
            {
                ConEmail1.Dispose();
                ConEmail1 = null;
            }

            if (ConEmail2 != null)
            {
                ConEmail2.Dispose();
                ConEmail2 = null;
            }

            if (ConHAdd1 != null)
            {
                ConHAdd1.Dispose();
                ConHAdd1 = null;
            }

            if (ConHAdd2 != null)
            {
                ConHAdd2.Dispose();
                ConHAdd2 = null;
            }

            if (ConHPh1 != null)
            {
                ConHPh1.Dispose();
                ConHPh1 = null;
            }

            if (ConHPh2 != null)
            {
                ConHPh2.Dispose();
                ConHPh2 = null;
            }

            if (ConJobT1 != null)
            {
                ConJobT1.Dispose();
                ConJobT1 = null;
            }

            if (ConJobT2 != null)
            {
                ConJobT2.Dispose();
                ConJobT2 = null;
            }

            if (ConMPh1 != null)
            {
                ConMPh1.Dispose();
                ConMPh1 = null;
            }

            if (ConMPh2 != null)
            {
                ConMPh2.Dispose();
                ConMPh2 = null;
            }

            if (ConName1 != null)
            {
                ConName1.Dispose();
                ConName1 = null;
            }

            if (ConName2 != null)
            {
                ConName2.Dispose();
                ConName2 = null;
            }

            if (ConWAdd1 != null)
            {
                ConWAdd1.Dispose();
                ConWAdd1 = null;
            }

            if (ConWAdd2 != null)
            {
                ConWAdd2.Dispose();
                ConWAdd2 = null;
            }

            if (Date != null)
            {
                Date.Dispose();
                Date = null;
            }

            if (FooterLabelText != null)
            {
                FooterLabelText.Dispose();
                FooterLabelText = null;
            }

            if (From != null)
            {
                From.Dispose();
                From = null;
            }

            if (MailBodyLabel != null)
            {
                MailBodyLabel.Dispose();
                MailBodyLabel = null;
            }

            if (MailBodyTextView != null)
            {
                MailBodyTextView.Dispose();
                MailBodyTextView = null;
            }

            if (RPaneTable != null)
            {
                RPaneTable.Dispose();
                RPaneTable = null;
            }

            if (ShowReports != null)
            {
                ShowReports.Dispose();
                ShowReports = null;
            }

            if (StatusText != null)
            {
                StatusText.Dispose();
                StatusText = null;
            }

            if (StopButton != null)
            {
                StopButton.Dispose();
                StopButton = null;
            }

            if (Subject != null)
            {
                Subject.Dispose();
                Subject = null;
            }

            if (Tab11 != null)
            {
                Tab11.Dispose();
                Tab11 = null;
            }

            if (Tab1Att != null)
            {
                Tab1Att.Dispose();
                Tab1Att = null;
            }

            if (Tab1Bcc != null)
            {
                Tab1Bcc.Dispose();
                Tab1Bcc = null;
            }

            if (Tab1Body != null)
            {
                Tab1Body.Dispose();
                Tab1Body = null;
            }

            if (Tab1Cc != null)
            {
                Tab1Cc.Dispose();
                Tab1Cc = null;
            }

            if (Tab1Date != null)
            {
                Tab1Date.Dispose();
                Tab1Date = null;
            }

            if (Tab1From != null)
            {
                Tab1From.Dispose();
                Tab1From = null;
            }

            if (Tab1Sub != null)
            {
                Tab1Sub.Dispose();
                Tab1Sub = null;
            }

            if (Tab1To != null)
            {
                Tab1To.Dispose();
                Tab1To = null;
            }

            if (Tab22 != null)
            {
                Tab22.Dispose();
                Tab22 = null;
            }

            if (Tab22StopButton != null)
            {
                Tab22StopButton.Dispose();
                Tab22StopButton = null;
            }

            if (Tab22Table != null)
            {
                Tab22Table.Dispose();
                Tab22Table = null;
            }

            if (Tab22TableColumn1 != null)
            {
                Tab22TableColumn1.Dispose();
                Tab22TableColumn1 = null;
            }

            if (Tab22TableColumn2 != null)
            {
                Tab22TableColumn2.Dispose();
                Tab22TableColumn2 = null;
            }

            if (Tab22TableColumn3 != null)
            {
                Tab22TableColumn3.Dispose();
                Tab22TableColumn3 = null;
            }

            if (Tab22TableColumn4 != null)
            {
                Tab22TableColumn4.Dispose();
                Tab22TableColumn4 = null;
            }

            if (TabView != null)
            {
                TabView.Dispose();
                TabView = null;
            }

            if (To != null)
            {
                To.Dispose();
                To = null;
            }

            if (TreeColumn1 != null)
            {
                TreeColumn1.Dispose();
                TreeColumn1 = null;
            }

            if (TreeOutlineView != null)
            {
                TreeOutlineView.Dispose();
                TreeOutlineView = null;
            }

            if (WaitCursor != null)
            {
                WaitCursor.Dispose();
                WaitCursor = null;
            }

            if (Box1 != null)
            {
                Box1.Dispose();
                Box1 = null;
            }

            if (Box2 != null)
            {
                Box2.Dispose();
                Box2 = null;
            }

            if (Box3 != null)
            {
                Box3.Dispose();
                Box3 = null;
            }
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="ViewController" /> class.
        /// </summary>
        /// <param name="handle">The handle.</param>
        public ViewController(IntPtr handle) : base(handle)
        {
        }
        /// <summary>
        /// Sets up appearance, tree and table data sources after loading from the storyboard.
        /// </summary>
        public override void AwakeFromNib()
        {
            // Prepares the controller after the storyboard loads it: picks the colour mode,
            // recolours the boxes for dark mode, wires the outline view to a TreeDataSource built
            // on nodeTree and creates the empty table source. Each step has its own try, so a
            // missing outlet stops only that step and the others still run.
            base.AwakeFromNib();
            // iBKMode and Constants.iBKModeG default to 1 and change to 2 only when the effective
            // appearance is named dark aqua; any other appearance name keeps 1. Both are written
            // together so other classes reading the Constants copy see the same mode.
            iBKMode = 1;
            Constants.iBKModeG = 1;
            try
            {
                NSAppearance appearance = View.GetEffectiveAppearance();
                // The effective appearance of this view is read once here; nothing in this class
                // listens for later appearance changes, so switching modes while the window is
                // open does not recolour the boxes.
                if (appearance.Name == "NSAppearanceNameDarkAqua")
                {
                    iBKMode = 2;
                    Constants.iBKModeG = 2;
                }
                if (appearance.Name == "NSAppearanceNameAqua")
                {
                    iBKMode = 1;
                    Constants.iBKModeG = 1;
                }
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in VC.AFN0101");
            }
            try
            {
                // In dark mode the two boxes and the body box get darker gray fills; in light mode
                // their storyboard colours are left as they are.
                if (iBKMode == 2)
                {
                    Box2.FillColor = NSColor.SystemGray;
                    Box3.FillColor = NSColor.Gray;
                    Tab1Body.FillColor = NSColor.DarkGray;
                }
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in VC.AFN0102");
            }
            try
            {
                // nodeTree is built here or in ViewDidLoad, whichever runs first, so that the data
                // source always holds the root that files are added to.
                nodeTree = nodeTree ?? new Node("Desktop", "DesktopRoot", "", "", "", "", 0, 1, null, null, null, 0);
                // The tree data source is built from nodeTree, the same root that AddFiles,
                // FillDataForTree and RemoveItem later change and then show through RefreshTree.
                // The delegate receives the same data source object.
                treeDataSourceObj = new TreeDataSource(nodeTree);
                TreeOutlineView.DataSource = treeDataSourceObj;
                TreeOutlineView.Delegate = new TreeDelegate(treeDataSourceObj);
                tableDataSourceObj = new TableDataSource();
                // AddFolderFlag starts at 0, meaning no folder scan is running; AddFolder sets it
                // to 1 before scanning and FillDataForTree puts it back to 0 when the scan ends.
                AddFolderFlag = 0;
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in VC.AFN01");
            }
            try
            {
                // The first tab is selected so the window opens on the browsing view; ViewDidLoad
                // and ViewWillAppear select it again, so the order in which they run does not
                // matter.
                TabView.Select(TabView.Items[0]);
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in VC.FSD03");
            }
        }
        /// <summary>
        /// Shows the clicked message, contact or appointment in the preview.
        /// </summary>
        /// <param name="sender">The sender.</param>
        [Action("TableViewClick:")]
        void TableViewClick(NSObject sender)
        {
            // Fills the preview for the clicked row in one of three layouts, chosen by the
            // ContainerClass of the folder held in the row's seventh column: contacts,
            // appointments, or everything else as mail. The eighth column holds the MapiMessage
            // that DisplayMsgInTable extracted, which gives recipients, attachments and body here.
            try
            {
                int clickedRow = (int)RPaneTable.ClickedRow;
                // ClickedRow is -1 when the click lands outside any row, and then the preview is
                // left as it is.
                if (clickedRow < 0)
                {
                    return;
                }
                // The folder class comparison is exact and case-sensitive; a class string that
                // differs in any character from "IPF.Contact" or "IPF.Appointment" is shown with
                // the mail layout.
                if (tableDataSourceObj.TableList[clickedRow].SeventhColumn.ContainerClass == "IPF.Contact")
                {
                    EnableConUI();
                    DisableCalUI();
                    MailBodyLabel.Hidden = true;
                    // ToMapiMessageItem gives the typed item for the stored message; this branch
                    // expects a MapiContact, and a failing cast is caught by the outer handler
                    // with the contact fields already made visible.
                    MapiContact contact = (MapiContact)tableDataSourceObj.TableList[clickedRow].EightColumn.ToMapiMessageItem();
                    string nonEmpty = "";
                    // Tab1Att is blanked before the attachments are read, so if enumerating them
                    // throws, the previous row's attachment list does not stay on screen.
                    Tab1Att.StringValue = " ";
                    string attachments = string.Empty;
                    try
                    {
                        // Each attachment is named by its long file name, else its display name,
                        // else its short file name; an attachment with none of the three is
                        // skipped. Every name is followed by "; ", so two files a.txt and b.pdf
                        // give "a.txt; b.pdf; ".
                        foreach (MapiAttachment mapiattachment in tableDataSourceObj.TableList[clickedRow].EightColumn.Attachments)
                        {
                            string attachmentName = string.Empty;
                            if (mapiattachment.LongFileName != null)
                            {
                                attachmentName = mapiattachment.LongFileName;
                            }
                            else if (mapiattachment.DisplayName != null)
                            {
                                attachmentName = mapiattachment.DisplayName;
                            }
                            else if (mapiattachment.FileName != null)
                            {
                                attachmentName = mapiattachment.FileName;
                            }
                            if (attachmentName.Length > 0)
                            {
                                attachments = attachments + attachmentName; attachments = attachments + "; ";
                            }
                        }
                        // The tooltip repeats the full list so a long list cut off by the field's
                        // width can still be read.
                        Tab1Att.StringValue = attachments;
                        Tab1Att.ToolTip = attachments;
                    }
                    catch (Exception e)
                    {
                        string otpt = string.Format("{0} exception caught", e);
                        Log.WriteErrorLog(" " + otpt + " in VC.TVC02");
                    }
                    try
                    {
                        // All value fields of the contact layout are emptied before any is filled,
                        // so a field whose getter throws below shows nothing rather than the
                        // previous contact's value.
                        ConName2.StringValue = ""; ConName2.ToolTip = "";
                        ConBPh2.StringValue = ""; ConBPh2.ToolTip = "";
                        ConHPh2.StringValue = ""; ConHPh2.ToolTip = "";
                        ConMPh2.StringValue = ""; ConMPh2.ToolTip = "";
                        ConHAdd2.StringValue = ""; ConHAdd2.ToolTip = "";
                        ConBAdd2.StringValue = ""; ConBAdd2.ToolTip = "";
                        ConBFax2.StringValue = ""; ConBFax2.ToolTip = "";
                        ConCom2.StringValue = ""; ConCom2.ToolTip = "";
                        ConEmail2.StringValue = ""; ConEmail2.ToolTip = "";
                        ConWAdd2.StringValue = ""; ConWAdd2.ToolTip = "";
                        ConJobT2.StringValue = ""; ConJobT2.ToolTip = "";
                    }
                    catch (Exception e)
                    {
                        string otpt = string.Format("{0} exception caught", e);
                        Log.WriteErrorLog(" " + otpt + " in VC.TVC0001");
                    }
                    // Each field is filled inside its own try because any part of the contact,
                    // such as its telephones or addresses, can be null and make the member access
                    // or ToString throw; one failure leaves only that field empty.
                    if (contact != null)
                    {
                        try
                        {
                            // An empty display name is shown as "Contact"; a display name that
                            // cannot be read is shown as a single space.
                            nonEmpty = contact.NameInfo.DisplayName;
                            if (nonEmpty.Length <= 0)
                            {
                                nonEmpty = "Contact";
                            }
                        }
                        catch (Exception e)
                        {
                            string otpt = string.Format("{0} exception caught", e);
                            Log.WriteErrorLog(" " + otpt + " in VC.TVC001");
                            nonEmpty = " ";
                        }
                        try
                        {
                            ConName2.StringValue = nonEmpty;
                            ConName2.ToolTip = nonEmpty;
                        }
                        catch (Exception e)
                        {
                            string otpt = string.Format("{0} exception caught", e);
                            Log.WriteErrorLog(" " + otpt + " in VC.TVC01");
                        }
                        try
                        {
                            // The company name comes from the professional information of the
                            // contact.
                            ConCom2.StringValue = contact.ProfessionalInfo.CompanyName;
                            ConCom2.ToolTip = contact.ProfessionalInfo.CompanyName;
                        }
                        catch (Exception e)
                        {
                            string otpt = string.Format("{0} exception caught", e);
                            Log.WriteErrorLog(" " + otpt + " in VC.TVC02");
                        }
                        try
                        {
                            // ConWAdd2 receives the business home page, going by the property read
                            // here, not a postal address.
                            ConWAdd2.StringValue = contact.PersonalInfo.BusinessHomePage.ToString();
                            ConWAdd2.ToolTip = contact.PersonalInfo.BusinessHomePage.ToString();
                        }
                        catch (Exception e)
                        {
                            string otpt = string.Format("{0} exception caught", e);
                            Log.WriteErrorLog(" " + otpt + " in VC.TVC03");
                        }
                        try
                        {
                            // ConHAdd2 shows the home postal address and, further down, ConBAdd2
                            // the work one.
                            ConHAdd2.StringValue = contact.PhysicalAddresses.HomeAddress.Address.ToString();
                            ConHAdd2.ToolTip = contact.PhysicalAddresses.HomeAddress.Address.ToString();
                        }
                        catch (Exception e)
                        {
                            string otpt = string.Format("{0} exception caught", e);
                            Log.WriteErrorLog(" " + otpt + " in VC.TVC04");
                        }
                        try
                        {
                            // The three phone fields take the business, home and mobile numbers in
                            // turn, each with its own try.
                            ConBPh2.StringValue = contact.Telephones.BusinessTelephoneNumber.ToString();
                            ConBPh2.ToolTip = contact.Telephones.BusinessTelephoneNumber.ToString();
                        }
                        catch (Exception e)
                        {
                            string otpt = string.Format("{0} exception caught", e);
                            Log.WriteErrorLog(" " + otpt + " in VC.TVC05");
                        }
                        try
                        {
                            ConHPh2.StringValue = contact.Telephones.HomeTelephoneNumber.ToString();
                            ConHPh2.ToolTip = contact.Telephones.HomeTelephoneNumber.ToString();
                        }
                        catch (Exception e)
                        {
                            string otpt = string.Format("{0} exception caught", e);
                            Log.WriteErrorLog(" " + otpt + " in VC.TVC06");
                        }
                        try
                        {
                            ConMPh2.StringValue = contact.Telephones.MobileTelephoneNumber.ToString();
                            ConMPh2.ToolTip = contact.Telephones.MobileTelephoneNumber.ToString();
                        }
                        catch (Exception e)
                        {
                            string otpt = string.Format("{0} exception caught", e);
                            Log.WriteErrorLog(" " + otpt + " in VC.TVC07");
                        }
                        try
                        {
                            ConBAdd2.StringValue = contact.PhysicalAddresses.WorkAddress.Address.ToString();
                            ConBAdd2.ToolTip = contact.PhysicalAddresses.WorkAddress.Address.ToString();
                        }
                        catch (Exception e)
                        {
                            string otpt = string.Format("{0} exception caught", e);
                            Log.WriteErrorLog(" " + otpt + " in VC.TVC08");
                        }
                        try
                        {
                            // Only the first e-mail address of the contact is shown.
                            ConEmail2.StringValue = contact.ElectronicAddresses.Email1.EmailAddress.ToString();
                            ConEmail2.ToolTip = contact.ElectronicAddresses.Email1.EmailAddress.ToString();
                        }
                        catch (Exception e)
                        {
                            string otpt = string.Format("{0} exception caught", e);
                            Log.WriteErrorLog(" " + otpt + " in VC.TVC09");
                        }
                        try
                        {
                            // The fax field shows the business fax number only.
                            ConBFax2.StringValue = contact.ElectronicAddresses.BusinessFax.FaxNumber.ToString();
                            ConBFax2.ToolTip = contact.ElectronicAddresses.BusinessFax.FaxNumber.ToString();
                        }
                        catch (Exception e)
                        {
                            string otpt = string.Format("{0} exception caught", e);
                            Log.WriteErrorLog(" " + otpt + " in VC.TVC10");
                        }
                        try
                        {
                            // The job title comes from the professional information, like the
                            // company name.
                            ConJobT2.StringValue = contact.ProfessionalInfo.Title.ToString();
                            ConJobT2.ToolTip = contact.ProfessionalInfo.Title.ToString();
                        }
                        catch (Exception e)
                        {
                            string otpt = string.Format("{0} exception caught", e);
                            Log.WriteErrorLog(" " + otpt + " in VC.TVC11");
                        }
                    }

                }
                else if (tableDataSourceObj.TableList[clickedRow].SeventhColumn.ContainerClass == "IPF.Appointment")
                {
                    // Appointments reuse the mail header fields for subject, recipients and sender
                    // and show start, end and location in the calendar fields. Each field that
                    // throws is set to a single space, so stale values from an earlier row are not
                    // left behind.
                    MailBodyLabel.Hidden = true;
                    EnableCalUI();
                    DisableConUI();
                    // The cast expects a MapiCalendar for this branch; a different item type
                    // throws and is handled by the outer catch.
                    MapiCalendar appointment = (MapiCalendar)tableDataSourceObj.TableList[clickedRow].EightColumn.ToMapiMessageItem();

                    try
                    {
                        Tab1Sub.StringValue = appointment.Subject;
                        Tab1Sub.ToolTip = appointment.Subject;
                    }
                    catch (Exception e)
                    {
                        Tab1Sub.StringValue = " ";
                        Tab1Sub.ToolTip = " ";
                        string otpt = string.Format("{0} exception caught", e);
                        Log.WriteErrorLog(" " + otpt + " in VC.TVCAPP01");
                    }
                    try
                    {
                        // StartDate and EndDate are shown with DateTime.ToString, so their format
                        // follows the current culture.
                        CalStartTime2.StringValue = appointment.StartDate.ToString();
                        CalStartTime2.ToolTip = appointment.StartDate.ToString();
                    }
                    catch (Exception e)
                    {
                        CalStartTime2.StringValue = " ";
                        CalStartTime2.ToolTip = " ";
                        string otpt = string.Format("{0} exception caught", e);
                        Log.WriteErrorLog(" " + otpt + " in VC.TVCAPP02");
                    }
                    try
                    {

                        CalEndTime2.StringValue = appointment.EndDate.ToString();
                        CalEndTime2.ToolTip = appointment.EndDate.ToString();
                    }
                    catch (Exception e)
                    {
                        CalEndTime2.StringValue = " ";
                        CalEndTime2.ToolTip = " ";
                        string otpt = string.Format("{0} exception caught", e);
                        Log.WriteErrorLog(" " + otpt + " in VC.TVCAPP03");
                    }
                    try
                    {
                        // The location string is shown as stored; a null location goes straight to
                        // the field.
                        CalLoc2.StringValue = appointment.Location;
                        CalLoc2.ToolTip = appointment.Location;
                    }
                    catch (Exception e)
                    {
                        CalLoc2.StringValue = " ";
                        CalLoc2.ToolTip = " ";
                        string otpt = string.Format("{0} exception caught", e);
                        Log.WriteErrorLog(" " + otpt + " in VC.TVCAPP04");
                    }
                    try
                    {
                        // Recipients and sender are read from the underlying MapiMessage in the
                        // row, not from the MapiCalendar item.
                        Tab1To.StringValue = tableDataSourceObj.TableList[clickedRow].EightColumn.DisplayTo;
                        Tab1To.ToolTip = tableDataSourceObj.TableList[clickedRow].EightColumn.DisplayTo;
                    }
                    catch (Exception e)
                    {
                        Tab1To.StringValue = " ";
                        Tab1To.ToolTip = " ";
                        string otpt = string.Format("{0} exception caught", e);
                        Log.WriteErrorLog(" " + otpt + " in VC.TVCAPP05");
                    }
                    try
                    {
                        Tab1Cc.StringValue = tableDataSourceObj.TableList[clickedRow].EightColumn.DisplayCc;
                        Tab1Cc.ToolTip = tableDataSourceObj.TableList[clickedRow].EightColumn.DisplayCc;
                    }
                    catch (Exception e)
                    {
                        Tab1Cc.StringValue = " ";
                        Tab1Cc.ToolTip = " ";
                        string otpt = string.Format("{0} exception caught", e);
                        Log.WriteErrorLog(" " + otpt + " in VC.TVCAPP06");
                    }
                    try
                    {
                        Tab1Bcc.StringValue = tableDataSourceObj.TableList[clickedRow].EightColumn.DisplayBcc;
                        Tab1Bcc.ToolTip = tableDataSourceObj.TableList[clickedRow].EightColumn.DisplayBcc;
                    }
                    catch (Exception e)
                    {
                        Tab1Bcc.StringValue = " ";
                        Tab1Bcc.ToolTip = " ";
                        string otpt = string.Format("{0} exception caught", e);
                        Log.WriteErrorLog(" " + otpt + " in VC.TVCAPP07");
                    }
                    try
                    {
                        Tab1From.StringValue = tableDataSourceObj.TableList[clickedRow].EightColumn.SenderName;
                        Tab1From.ToolTip = tableDataSourceObj.TableList[clickedRow].EightColumn.SenderName;
                    }
                    catch (Exception e)
                    {
                        Tab1From.StringValue = " ";
                        Tab1From.ToolTip = " ";
                        string otpt = string.Format("{0} exception caught", e);
                        Log.WriteErrorLog(" " + otpt + " in VC.TVCAPP08");
                    }
                    // Same attachment listing as in the contact branch: long name, else display
                    // name, else file name, each followed by "; ".
                    Tab1Att.StringValue = " "; string attachments = string.Empty;
                    try
                    {
                        foreach (MapiAttachment mapiattachment in tableDataSourceObj.TableList[clickedRow].EightColumn.Attachments)
                        {
                            string attachmentName = string.Empty;
                            if (mapiattachment.LongFileName != null)
                            {
                                attachmentName = mapiattachment.LongFileName;
                            }
                            else if (mapiattachment.DisplayName != null)
                            {
                                attachmentName = mapiattachment.DisplayName;
                            }
                            else if (mapiattachment.FileName != null)
                            {
                                attachmentName = mapiattachment.FileName;
                            }
                            if (attachmentName.Length > 0)
                            {
                                attachments = attachments + attachmentName; attachments = attachments + "; ";
                            }
                        }
                        Tab1Att.StringValue = attachments;
                        Tab1Att.ToolTip = attachments;
                    }
                    catch (Exception e)
                    {
                        string otpt = string.Format("{0} exception caught", e);
                        Log.WriteErrorLog(" " + otpt + " in VC.TVC02");
                    }

                }
                else
                {
                    // Any other folder class is shown as mail: contact and calendar fields are
                    // hidden and the body view is shown again.
                    DisableConUI();
                    DisableCalUI();
                    MailBodyLabel.Hidden = false;
                    // From, To, Subject and date come from the strings stored in the row when it
                    // was loaded, so the preview shows exactly what the table shows; the sixth
                    // column is used for the date.
                    string fromString = tableDataSourceObj.TableList[clickedRow].SecondColumn;
                    string toString = tableDataSourceObj.TableList[clickedRow].ThirdColumn;
                    string subString = tableDataSourceObj.TableList[clickedRow].ForthColumn;
                    string dateString = tableDataSourceObj.TableList[clickedRow].SixthColumn;
                    Tab1From.StringValue = fromString;
                    Tab1From.ToolTip = fromString;
                    Tab1To.StringValue = toString;
                    Tab1To.ToolTip = toString;
                    Tab1Sub.StringValue = subString;
                    Tab1Sub.ToolTip = subString;
                    Tab1Date.StringValue = dateString;
                    Tab1Date.ToolTip = dateString;
                    // Cc and Bcc start as a single space and are replaced only when the message
                    // has a non-null value, so a message without Cc does not keep the previous
                    // message's Cc.
                    Tab1Cc.StringValue = " ";
                    Tab1Bcc.StringValue = " ";
                    try
                    {
                        if (tableDataSourceObj.TableList[clickedRow].EightColumn.DisplayCc != null)
                        {
                            Tab1Cc.StringValue = tableDataSourceObj.TableList[clickedRow].EightColumn.DisplayCc;
                            Tab1Cc.ToolTip = tableDataSourceObj.TableList[clickedRow].EightColumn.DisplayCc;
                        }
                        if (tableDataSourceObj.TableList[clickedRow].EightColumn.DisplayBcc != null)
                        {
                            Tab1Bcc.StringValue = tableDataSourceObj.TableList[clickedRow].EightColumn.DisplayBcc;
                            Tab1Bcc.ToolTip = tableDataSourceObj.TableList[clickedRow].EightColumn.DisplayBcc;
                        }
                    }
                    catch (Exception e)
                    {
                        string otpt = string.Format("{0} exception caught", e);
                        Log.WriteErrorLog(" " + otpt + " in VC.TVC01");
                    }
                    // Attachment names are built as in the other branches and replace the blank
                    // placed just before.
                    Tab1Att.StringValue = " ";
                    string attachments = string.Empty;
                    try
                    {
                        foreach (MapiAttachment mapiattachment in tableDataSourceObj.TableList[clickedRow].EightColumn.Attachments)
                        {
                            string attachmentName = string.Empty;
                            if (mapiattachment.LongFileName != null)
                            {
                                attachmentName = mapiattachment.LongFileName;
                            }
                            else if (mapiattachment.DisplayName != null)
                            {
                                attachmentName = mapiattachment.DisplayName;
                            }
                            else if (mapiattachment.FileName != null)
                            {
                                attachmentName = mapiattachment.FileName;
                            }
                            if (attachmentName.Length > 0)
                            {
                                attachments = attachments + attachmentName; attachments = attachments + "; ";
                            }
                        }
                        Tab1Att.StringValue = attachments;
                        Tab1Att.ToolTip = attachments;
                    }
                    catch (Exception e)
                    {
                        string otpt = string.Format("{0} exception caught", e);
                        Log.WriteErrorLog(" " + otpt + " in VC.TVC02");
                    }
                    // The body is set last and outside any inner try, so a failure here is logged
                    // by the outer handler after every header field has already been filled.
                    MailBodyTextView.TextStorage.MutableString.SetString(new NSString(tableDataSourceObj.TableList[clickedRow].EightColumn.Body));
                }

            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in VC.TVC03");
            }
        }



        /// <summary>
        /// Loads the messages of the clicked mailbox folder into the table.
        /// </summary>
        /// <param name="sender">The sender.</param>
        [Action("TreeOutlineViewClick:")]
        void TreeOutlineViewClick(NSObject sender)
        {
            // Handles a click in the outline. Rows that are not store folders clear the table and
            // preview; a store folder is loaded by DisplayMsgInTable on a BackgroundWorker, with
            // the clicked Node as its argument, after any previous load has stopped.
            try
            {
                // iTableThreadFlag is 1 while DisplayMsgInTable is filling the table. A new folder
                // can only be loaded after the user agrees to cancel the running load.
                if (iTableThreadFlag == 1)
                {
                    // The question is asked only while a previous load is running; its answer
                    // decides whether this click may start a new one.
                    NSAlert closeDlg = new NSAlert()
                    {
                        AlertStyle = NSAlertStyle.Informational,
                        InformativeText = "Messages are still being loaded for previously selected folder. Do you want to cancel it?",
                        Icon = NSImage.ImageNamed(NSImageName.Caution),
                        MessageText = "In Progress",
                    };
                    closeDlg.AddButton("Yes");
                    closeDlg.AddButton("No");
                    var res = closeDlg.RunModal();
                    // Only "Yes" (1000) asks the running loader to stop; "No" returns and ignores
                    // this click, leaving the earlier folder loading.
                    if (res == 1000)
                    {
                        stopFlag = 1;
                        int count = 0;
                        // This waits at most about nine 50 ms sleeps (roughly 450 ms) for the
                        // loader to see stopFlag. A loader still running after that keeps this
                        // click from starting a second one; it stops and clears both flags.
                        while (iTableThreadFlag == 1)
                        {
                            count++;
                            Thread.Sleep(50);
                            if (count > 8)
                            {
                                break;
                            }
                        }
                        if (iTableThreadFlag == 1)
                        {
                            return;
                        }
                    }
                    else
                    {
                        return;
                    }
                }
                // ClickedRow is the row under the click, which can differ from the selected row.
                var clickedRow = TreeOutlineView.ClickedRow;

                // Row 0 and a click outside any row (-1) are treated as no folder; the table,
                // preview and footer are cleared and nothing is loaded.
                if (clickedRow <= 0)
                {

                    FooterLabelText.StringValue = " ";
                    tableDataSourceObj.TableList.Clear();
                    ResetMailDetails();
                    RPaneTable.ReloadData();
                    return;
                }
                // Outline rows map to Node objects, the same objects held in nodeTree.
                Node item = (Node)TreeOutlineView.ItemAtRow(clickedRow);
                // curSelectedRowName lets DeleteNodes notice when the node whose items are on
                // screen is removed, so it can clear the table.
                curSelectedRowName = item.Name;
                // Only nodes whose itemFlag is 3 are loaded; for a file or directory node the
                // table and preview are cleared and the method returns.
                if (item.itemFlag != 3)
                {
                    FooterLabelText.StringValue = " ";
                    tableDataSourceObj.TableList.Clear();
                    ResetMailDetails();
                    RPaneTable.ReloadData();
                    return;
                }
                // The table is cleared on the main thread before the worker starts, because
                // DisplayMsgInTable only appends rows and never clears them.
                tableDataSourceObj.TableList.Clear();
                ResetMailDetails();
                RPaneTable.ReloadData();
                FooterLabelText.StringValue = "Loading...";

                // The flag is set before RunWorkerAsync, so a second click arriving before the
                // worker really starts still sees a load in progress.
                iTableThreadFlag = 1;
                BackgroundWorker bw = new BackgroundWorker();
                // DisplayMsgInTable reads the Node from the DoWorkEventArgs argument passed to
                // RunWorkerAsync.
                bw.DoWork += new DoWorkEventHandler(this.DisplayMsgInTable);
                bw.RunWorkerAsync(item);

            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in VC.TOVC01");
            }
        }
        /// <summary>
        /// Called before the view disappears.
        /// </summary>
        public override void ViewWillDisappear()
        {
            // When the window's close button reports NSCellStateValue.On, the whole process is
            // ended with Kill, so nothing after it runs. Otherwise the view is only going away,
            // and downFlag records that.
            try
            {
                var button = View.Window.StandardWindowButton(NSWindowButton.CloseButton);
                var state = button.State;
                if (state == NSCellStateValue.On)
                {
                    Process.GetCurrentProcess().Kill();
                }
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in VC.VWD01");
            }
            // downFlag makes the next ViewWillAppear return at once, so reappearing after this
            // does not reread the config or reset the export state.
            downFlag = true;
        }
        /// <summary>
        /// Reads the encoded lic.
        /// </summary>
        public void ReadEncodedLic()
        {
            // Applies the Aspose.Email license from an embedded Base64 text: the text is decoded
            // to bytes, read as UTF-8, encoded back to bytes and passed to License.SetLicense as a
            // stream. Any failure, including text that is not valid Base64, is swallowed without
            // logging and the method returns with no license set.
            try
            {
                string licString = "<ASPOSE_EMAIL_LICENSE_BASE64>";
                // Convert.FromBase64String throws FormatException on text that is not Base64; the
                // bare catch below turns that into a silent return.
                byte[] licBytes = Convert.FromBase64String(licString);
                string licDecoded = System.Text.Encoding.UTF8.GetString(licBytes);
                System.IO.MemoryStream licStream = new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(licDecoded));
                Aspose.Email.License license = new Aspose.Email.License();
                license.SetLicense(licStream);
            }
            catch
            {
                return;
            }
        }


        /// <summary>
        /// Called before the view appears.
        /// </summary>
        public override void ViewWillAppear()
        {
            // Runs on each appearance. It applies the license first, then, unless downFlag is set,
            // reads the product type and sets the title, selects the first tab, makes the report
            // folder on the Desktop, and creates a new status source and an empty curFile for the
            // next export.
            base.ViewWillAppear();
            try
            {
                // The license is applied on every appearance, before the downFlag check, so it is
                // set even when the rest is skipped.
                ReadEncodedLic();
                try
                {
                    // The return leaves the whole method, not only this try block, so after a
                    // ViewWillDisappear the tab selection, report folder check, Tab22DataSourceObj
                    // creation and curFile reset are all skipped once.
                    if (downFlag)
                    {
                        downFlag = false;
                        return;
                    }
                    // The config lives at home directory / PRODUCTNAMEDIR / CONFIGFILE.
                    // CONFIGFILEPATH has to be set before ReadEntryFromConfigFile runs, because
                    // that method builds its path from it.
                    strConfigBasePath = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                    CONFIGFILEPATH = strConfigBasePath + "/" + Constants.PRODUCTNAMEDIR;
                    CONFIGFILENAMEWITHPATH = CONFIGFILEPATH + "/" + Constants.CONFIGFILE;
                    // The product type sets the title here and the trial limit in
                    // bkThreadSavingPst: "2" gives the standard title, any other value the demo
                    // title, and only "1" caps exports at 25 copied messages.
                    // ReadEntryFromConfigFile returns "1" when the file is missing or cannot be
                    // read.
                    strProductType = ReadEntryFromConfigFile(Constants.CONFIGFILE, "PType:");
                    Constants.strProdTypeG = strProductType;
                    // The comparison is on the exact string, so a value with extra spaces would
                    // not match "2".
                    if (strProductType == "2")
                    {
                        SetWindowTitle(Constants.STANDARD_PRODUCTNAME);
                    }
                    else
                    {
                        SetWindowTitle(Constants.PRODUCTNAMEDEMO);
                    }
                }
                catch (Exception e)
                {
                    string otpt = string.Format("{0} exception caught", e);
                    Log.WriteErrorLog(" " + otpt + " in VC.VWA01");
                }
                try
                {
                    TabView.Select(TabView.Items[0]);
                }
                catch (Exception e)
                {
                    string otpt = string.Format("{0} exception caught", e);
                    Log.WriteErrorLog(" " + otpt + " in VC.VWA02");
                }
                try
                {
                    // Make a folder on the Desktop to store report
                    String outputdir = Environment.GetFolderPath(Environment.SpecialFolder.Desktop); // Let's get the output directory
                    outputdir += "/TalsaTix/PSTSplitter";  // We need to create the PSTSplitter directory inside TalsaTix
                    // CreateDirectory is called only when the folder is missing; this fixed path
                    // is the one Tab22ShowReportsClick and OnExportComplete open.
                    if (!Directory.Exists(outputdir)) // Directory for saving data
                    {
                        Directory.CreateDirectory(outputdir);
                    }
                }
                catch (Exception e)
                {
                    string otpt = string.Format("{0} exception caught", e);
                    Log.WriteErrorLog(" " + otpt + " in VC.VWA03");
                }
                // A fresh status source is made on each full appearance; UpdateExportStatus
                // attaches it to Tab22Table when an export first reports progress.
                Tab22DataSourceObj = new Tab22TableDataSource();
                // An empty curFile means no output store has been opened yet; bkThreadSavingPst
                // resets it too at the start of each run.
                curFile = string.Empty;
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in VC.VWA04");
            }
        }
        /// <summary>
        /// Gets or sets the represented object.
        /// </summary>
        /// <value>The represented object.</value>
        public override NSObject RepresentedObject
        {
            get
            {
                return base.RepresentedObject;
            }
            set
            {
                base.RepresentedObject = value;
            }
        }
        /// <summary>
        /// The bk mode
        /// </summary>
        int iBKMode;
        /// <summary>
        /// The string product type
        /// </summary>
        string strProductType;
        /// <summary>
        /// The exported item name
        /// </summary>
        public List<string> ExportedItemName = new List<string>();
        /// <summary>
        /// The exported status list
        /// </summary>
        public List<string> ExportedStatusList = new List<string>();
        /// <summary>
        /// The tot mail count list
        /// </summary>
        public List<int> TotMailCountList = new List<int>();
        /// <summary>
        /// The tot exported count list
        /// </summary>
        public List<int> TotExportedCountList = new List<int>();
        /// <summary>
        /// The configuration base path
        /// </summary>
        string strConfigBasePath;
        /// <summary>
        /// The configfilepath
        /// </summary>
        string CONFIGFILEPATH;
        /// <summary>
        /// The configfilename with path
        /// </summary>
        string CONFIGFILENAMEWITHPATH;
        /// <summary>
        /// Updates the export status.
        /// </summary>
        public void UpdateExportStatus()
        {
            // Rebuilds the export status table from four parallel lists. Row i combines
            // ExportedItemName[i], TotMailCountList[i], TotExportedCountList[i] and
            // ExportedStatusList[i]. Example: with iFileCountForDisplay 3 and the status lists
            // holding two entries each, two rows are shown.
            try
            {
                // Clearing and re-adding every row keeps the table equal to the lists; the export
                // queues this after each copied message, so the rebuild runs often during a run.
                Tab22DataSourceObj.Tab22TableList.Clear();
                for (int iValue = 0; iValue < iFileCountForDisplay; iValue++)
                {
                    // A row is added only when all four lists reach index iValue, which is why the
                    // export can raise iFileCountForDisplay before inserting the row's values.
                    if (ExportedItemName.Count >= iValue + 1 && TotMailCountList.Count >= iValue + 1 && TotExportedCountList.Count >= iValue + 1 && ExportedStatusList.Count >= iValue + 1)
                    {
                        Tab22DataSourceObj.Tab22TableList.Add(new Tab22Table(ExportedItemName[iValue], TotMailCountList[iValue].ToString(), TotExportedCountList[iValue].ToString(), ExportedStatusList[iValue]));
                    }
                }
                // DataSource and a new delegate are assigned on each call; both work on the same
                // Tab22DataSourceObj.
                Tab22Table.DataSource = Tab22DataSourceObj;
                Tab22Table.Delegate = new Tab22TableDelegate(Tab22DataSourceObj);
                Tab22Table.ReloadData();
                // Scrolls to the last counted row so the folder being copied stays in view.
                Tab22Table.ScrollRowToVisible(iFileCountForDisplay - 1);

            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in VC.UES01");
            }

        }
        /// <summary>
        /// Sets up the controls and the tree's root after the view loads.
        /// </summary>
        public override void ViewDidLoad()
        {
            // Subscribes FromSaveDlg to the "From SaveDlg" notification on the default center;
            // whatever posts that name starts an export.
            try { NSNotificationCenter.DefaultCenter.AddObserver(new NSString("From SaveDlg"), FromSaveDlg); }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in VC.VDL01");
            }
            try
            {
                // after saving hide stop button
                Tab22StopButton.Enabled = false;
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in VC.VDL02");
            }

            try
            {
                nodeTree = nodeTree ?? new Node("Desktop", "DesktopRoot", "", "", "", "", 0, 1, null, null, null, 0);
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in VC.VDL03");
            }
            //foreach item, set parent , state 
            try
            {
                // The root starts unchecked (State 1), with no loader, no stop request and no
                // pending delete; the table's Stop button stays disabled until DisplayMsgInTable
                // enables it.
                nodeTree.Parent = null;
                nodeTree.State = 1;
                iTableThreadFlag = 0;
                stopFlag = 0;
                deleteFlag = 0;
                curSelectedRowName = "";
                StopButton.Enabled = false;
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in VC.VDL04");
            }
            try
            {
                // Contact and calendar fields start hidden; TableViewClick shows one of the two
                // sets when a contact or appointment row is clicked.
                DisableConUI();
                DisableCalUI();
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in VC.VDL05");
            }


            //tab1 selected
            try
            {
                // The first tab is selected here as well as in AwakeFromNib and ViewWillAppear.
                TabView.Select(TabView.Items[0]);
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in VC.VDL06");
            }
            base.ViewDidLoad();
        }

        /// <summary>
        /// Starts the split that the options sheet asked for.
        /// </summary>
        /// <param name="nSNotification">The n s notification.</param>
        public void FromSaveDlg(NSNotification nSNotification)
        {
            // Prepares and starts an export. It clears the selection lists, walks nodeTree with
            // GetSelectedItems to refill them, warns and stops if nothing was chosen, switches to
            // the status tab, makes a new subfolder for this run, hides the close button and
            // starts bkThreadSavingPst on a BackgroundWorker.
            try
            {
                inputListFin.Clear();
                inputListFinRoot1.Clear();
                inputListFinRoot2.Clear();
                inputListFinRoot3.Clear();
                ExportedItemName.Clear();
                // GetSelectedItems appends to inputListFin, inputListFinRoot1 to 3 and
                // ExportedItemName in step, so index i in each describes the same folder; the
                // worker relies on that.
                GetSelectedItems(nodeTree);
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in VC.FSD01");
            }

            try
            {
                // Only the node list is tested; the other lists were filled in step with it by the
                // same walk.
                if (inputListFin.Count <= 0)
                {
                    var noFileOrFolderSpecified = new NSAlert()
                    {
                        AlertStyle = NSAlertStyle.Warning,
                        Icon = NSImage.ImageNamed(NSImageName.Caution),
                        InformativeText = "You have not selected any file/folders. Please select pst file/folder(s) from left side tree explorer.",
                        MessageText = "Details Missing"

                    };
                    noFileOrFolderSpecified.RunModal();
                    return;
                }
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in VC.FSD02");
                return;
            }
            try
            {
                // The second tab is shown so the status table is in view while the export runs.
                TabView.Select(TabView.Items[1]);
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in VC.FSD03");
            }
            
            try
            {
                // The run's files go into a subfolder named from entry 15 of
                // DateTime.GetDateTimeFormats for the current culture. The name is appended to
                // Constants.savingDestPath itself, so from here on that value includes the run's
                // folder for the worker, the log and the completion dialogs.
                DateTime now = DateTime.Now;
                string timeFolder = now.GetDateTimeFormats()[15];
                Constants.savingDestPath += "/" + timeFolder;
                System.IO.Directory.CreateDirectory(Constants.savingDestPath); 
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in VC.FSD.04");
            }
            try
            {

                // The close button is hidden while the worker runs; OnExportComplete and
                // OnExportCompleteInCaseOfError show it again.
                HideXButton();


            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in VC.FSD05");
            }



            // The worker is started last and takes no argument; it reads everything it needs from
            // fields and Constants.
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += new DoWorkEventHandler(bkThreadSavingPst);
            bw.RunWorkerAsync();

        }
        /// <summary>
        /// Splits the selected folders into new store files, on a background thread.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="eArgs">The e arguments.</param>
        void bkThreadSavingPst(object sender, DoWorkEventArgs eArgs)
        {

            // Copies each selected store folder into an output store file. For index iFileCount it
            // takes the source Node from inputListFin and names from inputListFinRoot1 to 3,
            // creates or opens the output file, rebuilds the folder path inside it, then copies
            // messages in batches, applying the filters in Constants when filterCheck is on.
            // Progress goes to the status lists and the log; the run ends early on bStopFlag or,
            // for product type "1", after 25 copied messages.
            try
            {
                // Log file write start date/ opereation , and destination folder
                Log.WriteLog("\n\n");
                Log.WriteLog("----------------------------------------------");
                Log.WriteLog("Start Date & Time : " + DateTime.Now.ToString());
                Log.WriteLog("----------------------------------------------");
                Log.WriteLog("\n");
                Log.WriteLog("Conversion type: PST splitter");
                Log.WriteLog("\n");
                // The destination logged here already includes the run's subfolder added in
                // FromSaveDlg.
                Log.WriteLog("Destination Path : " + Constants.savingDestPath);
                Log.WriteLog("\n");
                Log.WriteLog("----------------------------------------------");

            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in VC.Thread01");
            }
            try
            {
                // Counters and status lists start empty for the run; ExportedItemName is not
                // cleared here because FromSaveDlg has just refilled it in step with inputListFin.
                iFileCount = 0;
                iFileCountForDisplay = 0;
                // Each export starts without a current output file, as the first one does.
                curFile = string.Empty;
                TotMailCountList.Clear();
                TotExportedCountList.Clear();
                ExportedStatusList.Clear();
                iTotalMailCount = 0;
                iTotalMailCountExported = 0;
                iExportedMailCount = 0;
                // bStopFlag is reset here, so a Stop pressed before the worker reaches this line
                // is dropped.
                bStopFlag = false;
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in VC.Thread02");
            }
            // Enable stop operation button
            try
            {
                // Enabling the status tab's Stop button is queued to the main thread, because this
                // method runs on the worker.
                BeginInvokeOnMainThread(() => { EnableStopButton2(); return; });
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in VC.Thread03");
            }
            // One by one cpy emails by using span to new pst file
            try
            {
                // iFileCount follows the position in inputListFin and also indexes the Root lists
                // and the four status lists. The error paths that use continue increment
                // iFileCount too, which keeps those lists aligned with the folder being processed.
                foreach (Node obj in inputListFin)
                {
                    // if stopbutton pressed we should quit the conversion
                    if (bStopFlag || (strProductType == "1" && iTotalMailCountExported >= 25))
                    {
                        break;
                    }
                    // curMsgCount counts messages copied from this folder only; it is written to
                    // TotExportedCountList[iFileCount] after each copy.
                    curMsgCount = 0;
                    string fileName1 = "";
                    string fileName2 = "";
                    string fileName3 = "";
                    string savingFile = "";
                    try
                    {
                        // If the Root lists are shorter than inputListFin, the indexing throws,
                        // the names stay empty, and the empty path then fails the directory check
                        // below, which records the folder as an error.
                        fileName1 = inputListFinRoot1[iFileCount];
                        fileName2 = inputListFinRoot2[iFileCount];
                        fileName3 = inputListFinRoot3[iFileCount];
                        // savingFile first names the folder savingDestPath/root1, created below;
                        // root2 is added after it as the file name. Example: root1 "Mail" and
                        // root2 "a.pst" give <destination>/Mail/a.pst.
                        savingFile = Constants.savingDestPath;
                        savingFile += "/"+ fileName1;
                    }
                    catch (Exception e)
                    {
                        string otpt = string.Format("{0} exception caught", e);
                        Log.WriteErrorLog(" " + otpt + " in VC.Thread.04");
                    }
                    try
                    {
                        Directory.CreateDirectory(savingFile);
                    }
                    catch (Exception e)
                    {
                        string otpt = string.Format("{0} exception caught", e);
                        Log.WriteErrorLog(" " + otpt + " in VC.Thread.05");
                    }
                    // if directory is not created for some reason(wrong path as drag and drop or got arrow error) , file name is much than 255 , leave this and proceed with other nodes
                    if (Directory.Exists(savingFile) == false)
                    {
                        Log.WriteErrorLog(" Error in VC.Thread.0501");
                        try
                        {
                            // Error rows are inserted with zero counts so the status table still
                            // shows one row for this folder; Insert at iFileCount acts as an
                            // append while each list holds iFileCount entries.
                            TotMailCountList.Insert(iFileCount, 0);
                            ExportedStatusList.Insert(iFileCount, "Error");
                            TotExportedCountList.Insert(iFileCount, 0);
                            iFileCountForDisplay++;
                            iFileCount++;
                            BeginInvokeOnMainThread(() => { UpdateExportStatus(); return; });
                            continue;
                        }
                        catch (Exception e)
                        {
                            string otpt = string.Format("{0} exception caught", e);
                            Log.WriteErrorLog(" " + otpt + " VC.Thread.0502");
                            continue;
                        }

                    }
                    // outputfileName keeps this folder's own file path even when the size option
                    // below switches savingFile to curFile; it is the base for numbered files when
                    // a split happens.
                    savingFile += "/"+fileName2;
                    String outputfileName = savingFile;
                    // With filters on and the size option set, each folder after the first writes
                    // into the current output file, curFile, instead of its own; only a size
                    // overflow starts a new file. fileName2 becomes curFile's name, for example
                    // "a.pst" from ".../Mail/a.pst".
                    if (Constants.filterCheck == true && Constants.Check4 == 1 && curFile.Length > 0)
                    { 
                        int slashIndex = curFile.LastIndexOf("/");
                        if (slashIndex != -1)
                        { 
                            fileName2 = curFile.Substring(slashIndex + 1);
                            savingFile = curFile;
                        }
                    }
                    // strip .pst
                    string newFileName = fileName2.Remove(fileName2.Length - 4);
                    // Create output pst file
                    Aspose.Email.Storage.Pst.PersonalStorage pst2 = null;
                    Aspose.Email.Storage.Pst.FolderInfo rootFolder2 = null;
                    // An existing file at savingFile is opened and appended to. Otherwise a new
                    // Unicode store is created, its display name set to the file name minus its
                    // last four characters, and curFile pointed at it. Example: "a.pst" gives the
                    // display name "a".
                    try
                    {
                        if (File.Exists(savingFile) == false)
                        {
                            // Only a newly created file updates curFile and outputfileName;
                            // opening an existing file leaves curFile as it was.
                            pst2 = Aspose.Email.Storage.Pst.PersonalStorage.Create(savingFile, Aspose.Email.Storage.Pst.FileFormatVersion.Unicode);
                            pst2.Store.ChangeDisplayName(newFileName);
                            rootFolder2 = pst2.RootFolder;
                            outputfileName = savingFile;
                            curFile = savingFile;
                        }
                        else
                        {
                            pst2 = Aspose.Email.Storage.Pst.PersonalStorage.FromFile(savingFile);
                            rootFolder2 = pst2.RootFolder;
                        }
                    }
                    catch (Exception e)
                    {
                        string otpt = string.Format("{0} exception caught", e);
                        Log.WriteErrorLog(" " + otpt + " in VC.Thread.06");
                    }
                    // pst2 stays null when both creation and opening failed; the folder is
                    // recorded as an error and the loop moves on.
                    if (pst2 == null)
                    {
                        Log.WriteErrorLog(" Error in VC.Thread.0601");
                        try
                        {
                            TotMailCountList.Insert(iFileCount, 0);
                            ExportedStatusList.Insert(iFileCount, "Error");
                            TotExportedCountList.Insert(iFileCount, 0);
                            iFileCountForDisplay++;
                            iFileCount++;
                            BeginInvokeOnMainThread(() => { UpdateExportStatus(); return; });
                            continue;
                        }
                        catch (Exception e)
                        {
                            string otpt = string.Format("{0} exception caught", e);
                            Log.WriteErrorLog(" " + otpt + " VC.Thread.0602");
                            continue;
                        }
                    }
                    try
                    {
                        // Rebuilds the source folder's path inside the output store, one name at a
                        // time from the root, reusing subfolders that already exist. Example:
                        // root3 "Top of Personal Folders/Inbox/Work" loses its first 23 characters
                        // and then one more, giving "Inbox/Work"; the loop finds or adds "Inbox",
                        // then "Work", and rootFolder2 ends at "Work".
                        int count1 = 0;
                        String subDirPath = fileName3;
                        if (subDirPath.IndexOf("Top of Personal Folders", 0) != -1)
                        {
                            subDirPath = subDirPath.Remove(0, 23);
                            // After the 23-character prefix the text starts with the separator, as
                            // in "/Inbox"; removing one character gives "Inbox".
                            if (subDirPath.IndexOf("/", 0) != -1)
                            {
                                subDirPath = subDirPath.Remove(0, 1);
                            }
                        }
                        do
                        {
                            count1 = subDirPath.IndexOf('/');
                            if (count1 != -1)
                            {
                                string folder1 = subDirPath.Substring(0, count1);
                                Aspose.Email.Storage.Pst.FolderInfo rf1 = rootFolder2.GetSubFolder(folder1, true);
                                if (rf1 == null)
                                {
                                    // AddSubFolder returns the new folder, so rootFolder2 moves
                                    // one level down whether the folder was found or created.
                                    rootFolder2 = rootFolder2.AddSubFolder(folder1);
                                }
                                else
                                {
                                    rootFolder2 = rf1;
                                }
                                // The part just handled and its slash are removed, so the next
                                // pass starts at the following name.
                                subDirPath = subDirPath.Remove(0, count1 + 1);
                            }
                            else
                            {
                                Aspose.Email.Storage.Pst.FolderInfo rf2 = rootFolder2.GetSubFolder(subDirPath, true);
                                if (rf2 == null)
                                {
                                    rootFolder2 = rootFolder2.AddSubFolder(subDirPath);
                                }
                                else
                                {
                                    rootFolder2 = rf2;
                                }
                                break;
                            }

                        } while (count1 != -1);
                    }
                    catch (Exception e)
                    {
                        // A failure while building the path closes the output store and records
                        // the folder as an error, so no messages go into a half-built folder path.
                        string otpt = string.Format("{0} exception caught", e);
                        Log.WriteErrorLog(" " + otpt + " in VC.Thread08");
                        if (pst2 != null) { pst2.Dispose(); }
                        TotMailCountList.Insert(iFileCount, 0);
                        ExportedStatusList.Insert(iFileCount, "Error");
                        TotExportedCountList.Insert(iFileCount, 0);
                        iFileCountForDisplay++;
                        iFileCount++;
                        BeginInvokeOnMainThread(() => { UpdateExportStatus(); return; });
                        continue;
                    }
                    Aspose.Email.Storage.Pst.FolderInfo folderinfo = null;
                    Aspose.Email.Storage.Pst.PersonalStorage pst = null;
                    Aspose.Email.Storage.Pst.FolderInfo FullfolderinfoObj = null;
                    int iItemCount = 0;
                    Aspose.Email.Storage.Pst.FolderInfo FullfolderinfoObj1 = null;
                    try
                    {
                        // The source store, the folder and its RootfolderInfo are read from the
                        // Node built when the store was added to the tree.
                        folderinfo = obj.PSfolderInfo;
                        pst = obj.pst;
                        FullfolderinfoObj = obj.RootfolderInfo;
                    }
                    catch (Exception e)
                    {
                        string otpt = string.Format("{0} exception caught", e);
                        Log.WriteErrorLog(" " + otpt + " in VC.Thread.09");
                    }
                    // When RootfolderInfo equals the store's root and the node's folder equals
                    // RootfolderInfo, the folder is used directly; otherwise it is looked up again
                    // by display name under RootfolderInfo, and the lookup's ContentCount becomes
                    // the item count.
                    if (pst.RootFolder == FullfolderinfoObj)
                    {
                        if (folderinfo == FullfolderinfoObj)
                        {
                            iItemCount = folderinfo.ContentCount;
                            FullfolderinfoObj1 = folderinfo;
                        }
                        else
                        {
                            try
                            {
                                FullfolderinfoObj1 = FullfolderinfoObj.GetSubFolder(folderinfo.DisplayName);
                                iItemCount = FullfolderinfoObj1.ContentCount;
                            }
                            catch (Exception e)
                            {
                                string otpt = string.Format("{0} exception caught", e);
                                Log.WriteErrorLog(" " + otpt + " in VC.Thread.0902");
                            }
                        }
                    }
                    else
                    {
                        try
                        {
                            FullfolderinfoObj1 = FullfolderinfoObj.GetSubFolder(folderinfo.DisplayName);
                            iItemCount = FullfolderinfoObj1.ContentCount;
                        }
                        catch (Exception e)
                        {
                            string otpt = string.Format("{0} exception caught", e);
                            Log.WriteErrorLog(" " + otpt + " in VC.Thread.0901");
                        }
                    }
                    // From here the copy reads the looked-up folder, not the one stored in the
                    // Node.
                    folderinfo = FullfolderinfoObj1;
                    // A folder that reports no items, or whose lookup failed and left the count at
                    // 0, is recorded as "no data" and skipped without copying.
                    if (iItemCount <= 0)
                    {

                        iTableThreadFlag = 0;
                        Log.WriteErrorLog(" error in VC.Thread0901");
                        try
                        {
                            TotMailCountList.Insert(iFileCount, 0);
                            ExportedStatusList.Insert(iFileCount, "no data");
                            TotExportedCountList.Insert(iFileCount, 0);
                            iFileCountForDisplay++;
                            iFileCount++;
                            BeginInvokeOnMainThread(() => { UpdateExportStatus(); return; });
                            continue;
                        }
                        catch (Exception e)
                        {
                            string otpt = string.Format("{0} exception caught", e);
                            Log.WriteErrorLog(" " + otpt + " VC.Thread.09022");
                            continue;
                        }
                    }
                    // The folder's row starts as "InProgress" with its total item count and zero
                    // copied, and is shown at once.
                    try
                    {
                        iFileCountForDisplay++;
                        // iFileCountForDisplay is raised before the row data is inserted.
                        // UpdateExportStatus skips any index that is not yet present in all four
                        // lists, so a half-filled row is never shown.
                        TotMailCountList.Insert(iFileCount, iItemCount);
                        ExportedStatusList.Insert(iFileCount, "InProgress");
                        TotExportedCountList.Insert(iFileCount, 0);
                        BeginInvokeOnMainThread(() => { UpdateExportStatus(); return; });
                    }
                    catch (Exception e)
                    {
                        string otpt = string.Format("{0} exception caught", e);
                        Log.WriteErrorLog(" " + otpt + " VC.Thread.09021");
                    }
                    // Messages are read in batches of 50 so that a large folder is never loaded
                    // into memory at once. For a folder of 120 items the loop reads from offsets
                    // 0, 50 and 100. If the folder has fewer than 50 items, batchSize is clamped to the
                    // item count, and a single read covers it.
                    int start = 0, batchSize = 50;
                    // The clamp keeps a small folder to one read; for 7 items batchSize becomes 7.
                    if (batchSize > iItemCount)
                    {
                        batchSize = iItemCount;
                    }
                    // repear from start of each item to end of End by reading 50 msgs at a time on memory only when stop is not clicked and limit of 25 is not reached(for trial)
                    while (true)
                    {
                        // The same stop tests run before each batch and before each message; start
                        // >= iItemCount ends the loop after the last batch.
                        if (bStopFlag || (strProductType == "1" && iTotalMailCountExported >= 25) || start >= iItemCount)
                        {
                            break;
                        }
                        try
                        {
                            Aspose.Email.Storage.Pst.MessageInfoCollection msgs = null;
                            try
                            {
                                // A failed read leaves msgs null and ends this folder's copy; the
                                // folder is still marked "Complete" below unless bStopFlag is set.
                                msgs = folderinfo.GetContents(start, batchSize);
                            }
                            catch (Exception e)
                            {
                                string otpt = string.Format("{0} exception caught", e);
                                Log.WriteErrorLog(" " + otpt + " VC.Thread.10");
                                if (msgs == null)
                                {
                                    break;
                                }
                            }
                            // Messages are handled one by one; every failure inside is logged and
                            // the next message is tried.
                            foreach (Aspose.Email.Storage.Pst.MessageInfo item in msgs)
                            {
                                if (bStopFlag || (strProductType == "1" && iTotalMailCountExported >= 25))
                                {
                                    break;
                                }
                                try
                                {
                                    Aspose.Email.Mapi.MapiMessage msg = null;
                                    Aspose.Email.Mapi.MailConversionOptions options = null;
                                    Aspose.Email.MailMessage mm = null;
                                    try
                                    {
                                        try
                                        {
                                            // ExtractMessage reads the full message for this
                                            // listing entry; a message that cannot be read is
                                            // skipped and not counted.
                                            msg = pst.ExtractMessage(item);
                                        }
                                        catch (Exception e)
                                        {
                                            string otpt = string.Format("{0} exception caught", e);
                                            Log.WriteErrorLog(" " + otpt + " VC.Thread.12012");
                                            continue;
                                        }
                                        options = new Aspose.Email.Mapi.MailConversionOptions();
                                        // TNEF conversion is turned off for the MailMessage the
                                        // filters read; the MapiMessage, not this conversion, is
                                        // what gets copied.
                                        options.ConvertAsTnef = false;
                                        int iToskip = 0;
                                        try
                                        {
                                            // The converted MailMessage is only needed by the
                                            // filters; its failure does not stop the copy.
                                            mm = msg.ToMailMessage(options);
                                        }
                                        catch (Exception e)
                                        {
                                            string otpt = string.Format("{0} exception caught", e);
                                            Log.WriteErrorLog(" " + otpt + " VC.Thread.12012.09871");
                                            // If conversion fails, all filters are skipped and
                                            // bAddMessage stays true, so the message is still copied.
                                            iToskip = 1;
                                        }
                                        // bAddMessage starts true, so with filters off, or when
                                        // the filter block throws, the message is copied. An
                                        // exception in any filter skips the filters after it and
                                        // keeps the value reached so far.
                                        bool bAddMessage = true;
                                        try
                                        {
                                            if (iToskip == 0)
                                            {
                                                // The filters are combined with AND. Each later
                                                // check can only keep bAddMessage as it is or set it to
                                                // false. Only the sender check, which runs first,
                                                // sets it to true.
                                                if (Constants.filterCheck == true)
                                                {
                                                    if (Constants.Check1 == 1 && Constants.Check1Text.Length > 0)
                                                    {
                                                        // The sender test is a case-sensitive substring
                                                        // search in the From address, so the text "example"
                                                        // matches any address containing it.
                                                        if (mm.From.Address.IndexOf(Constants.Check1Text) < 0)
                                                        {
                                                            bAddMessage = false;
                                                        }
                                                        else
                                                        {
                                                            bAddMessage = true;
                                                        }
                                                    }
                                                    // The To test only requires Check2Text to be
                                                    // non-empty; the addresses tried come from
                                                    // Constants.ToList, and one address found in the To
                                                    // collection is enough to keep the message.
                                                    if (Constants.Check2 == 1 && Constants.Check2Text.Length > 0)
                                                    {
                                                        int foundTo = 0;
                                                        foreach (string address in Constants.ToList)
                                                        {
                                                            // An address that MailAddress cannot parse throws,
                                                            // which ends the filters for this message with
                                                            // bAddMessage unchanged.
                                                            Aspose.Email.MailAddress toAddress = new Aspose.Email.MailAddress(address);
                                                            if (mm.To.Contains(toAddress))
                                                            {
                                                                foundTo = 1;
                                                            }
                                                        }
                                                        if (foundTo == 0) { bAddMessage = false; }
                                                    }
                                                    if (Constants.Check3 == 1 && Constants.Check3Text.Length > 0)
                                                    {
                                                        // The subject test is also a case-sensitive
                                                        // substring search.
                                                        if (mm.Subject.IndexOf(Constants.Check3Text) < 0)
                                                        {
                                                            bAddMessage = false;
                                                        }
                                                    }
                                                    // The size option does not filter messages; it
                                                    // starts a new output file when the current one on
                                                    // disk is larger than the limit.
                                                    if (Constants.Check4 == 1)
                                                    {
                                                        long curFileSize = 0;
                                                        try
                                                        {
                                                            // A curFile that is empty, missing or unreadable
                                                            // counts as size 0, so no split happens for it.
                                                            curFileSize = new System.IO.FileInfo(curFile).Length;
                                                        }
                                                        catch (Exception e)
                                                        {
                                                            string otpt = string.Format("{0} exception caught", e);
                                                            Log.WriteErrorLog(" " + otpt + " in VC.Th014");
                                                            curFileSize = 0;
                                                        }
                                                        // The limit is Check4SizeDouble times 1024 for type
                                                        // 1 and times 1024 twice for type 2; any other type
                                                        // keeps the number as is. Example: 2 with type 2 is
                                                        // 2 × 1024 × 1024 = 2097152 bytes.
                                                        double sizeLimit = Constants.Check4SizeDouble;
                                                        if (Constants.Check4SizeType == 1)
                                                        {
                                                            sizeLimit *= 1024;
                                                        }
                                                        if (Constants.Check4SizeType == 2)
                                                        {
                                                            sizeLimit *= 1024;
                                                            sizeLimit *= 1024;
                                                        }
                                                        // Convert.ToInt64 rounds to the nearest whole
                                                        // number, so 0.7 with type 1 gives 716.8 and then
                                                        // 717 bytes.
                                                        long sizeLimitBytes = Convert.ToInt64(sizeLimit);
                                                        if (curFileSize > sizeLimitBytes)
                                                        {
                                                            // The full file is closed, then the next free name
                                                            // is chosen by appending _N to outputfileName minus
                                                            // its last four characters. Example: for
                                                            // .../Mail/a.pst with a_1.pst and a_2.pst already
                                                            // present, the loop tries _1, _1 again, _2, and
                                                            // settles on a_3.pst.
                                                            if (pst2 != null) { pst2.Dispose(); }
                                                            try
                                                            {
                                                                int j = 1;
                                                                // outputfileName is the folder's own path, so split
                                                                // files are numbered after it even when the current
                                                                // file was a reused curFile.
                                                                string baseName = outputfileName.Remove(outputfileName.Length - 4);
                                                                savingFile = baseName + "_" + j.ToString() + ".pst";
                                                                while (File.Exists(savingFile) == true)
                                                                {
                                                                    savingFile = baseName + "_" + j.ToString() + ".pst";
                                                                    j++;
                                                                }
                                                            }
                                                            catch (Exception e)
                                                            {
                                                                string otpt = string.Format("{0} exception caught", e);
                                                                Log.WriteErrorLog(" " + otpt + " in VC.Th015");
                                                            }
                                                            try
                                                            {
                                                                // curFile moves to the new file so later size checks
                                                                // measure the new file, not the full one.
                                                                curFile = savingFile;
                                                                pst2 = Aspose.Email.Storage.Pst.PersonalStorage.Create(savingFile, Aspose.Email.Storage.Pst.FileFormatVersion.Unicode);
                                                                rootFolder2 = pst2.RootFolder;
                                                            }
                                                            catch (Exception e)
                                                            {
                                                                string otpt = string.Format("{0} exception caught", e);
                                                                Log.WriteErrorLog(" " + otpt + " in VC.Th016");
                                                            }
                                                            try
                                                            {
                                                                // The folder path is rebuilt in the new file as for
                                                                // the first one, so the message that triggered the
                                                                // split is copied into the matching folder of the
                                                                // new file.
                                                                int count1 = 0;
                                                                String subDirPath = fileName3;
                                                                if (subDirPath.IndexOf("Top of Personal Folders", 0) != -1)
                                                                {
                                                                    subDirPath = subDirPath.Remove(0, 23);
                                                                    if (subDirPath.IndexOf("/", 0) != -1)
                                                                    {
                                                                        subDirPath = subDirPath.Remove(0, 1);
                                                                    }
                                                                }
                                                                do
                                                                {
                                                                    count1 = subDirPath.IndexOf('/');
                                                                    if (count1 != -1)
                                                                    {
                                                                        string folder1 = subDirPath.Substring(0, count1);
                                                                        Aspose.Email.Storage.Pst.FolderInfo rf1 = rootFolder2.GetSubFolder(folder1, true);
                                                                        if (rf1 == null)
                                                                        {
                                                                            rootFolder2 = rootFolder2.AddSubFolder(folder1);
                                                                        }
                                                                        else
                                                                        {
                                                                            rootFolder2 = rf1;
                                                                        }
                                                                        subDirPath = subDirPath.Remove(0, count1 + 1);
                                                                    }
                                                                    else
                                                                    {
                                                                        Aspose.Email.Storage.Pst.FolderInfo rf2 = rootFolder2.GetSubFolder(subDirPath, true);
                                                                        if (rf2 == null)
                                                                        {
                                                                            rootFolder2 = rootFolder2.AddSubFolder(subDirPath);
                                                                        }
                                                                        else
                                                                        {
                                                                            rootFolder2 = rf2;
                                                                        }
                                                                        break;
                                                                    }

                                                                } while (count1 != -1);
                                                            }
                                                            catch (Exception e)
                                                            {
                                                                string otpt = string.Format("{0} exception caught", e);
                                                                Log.WriteErrorLog(" " + otpt + " in VC.Thread08");
                                                            }
                                                        }
                                                    }
                                                    if (Constants.Check5 == 1)
                                                    {
                                                        // CheckDate keeps messages dated on or after the
                                                        // start day and before the end day.
                                                        if (CheckDate(mm.Date) == false)
                                                        {
                                                            bAddMessage = false;
                                                        }
                                                    }
                                                    if (Constants.Check6 == 1)
                                                    {
                                                        // CheckAtt returns true for messages that pass the
                                                        // active attachment options.
                                                        if (CheckAtt(mm, msg) == false)
                                                        {
                                                            bAddMessage = false;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        catch (Exception e)
                                        {
                                            string otpt = string.Format("{0} exception caught", e);
                                            Log.WriteErrorLog(" " + otpt + " in VC.Thread12");
                                        }
                                        // Only a copied message counts toward curMsgCount and the
                                        // trial total; messages removed by the filters are skipped
                                        // without any record.
                                        if (bAddMessage)
                                        {
                                            try
                                            {
                                                // The original MapiMessage is added to rootFolder2,
                                                // which may belong to a new file after a size split.
                                                rootFolder2.AddMessage(msg);
                                            }
                                            catch (Exception e)
                                            {
                                                string otpt = string.Format("{0} exception caught", e);
                                                Log.WriteErrorLog(" " + otpt + " VC.Thread.12013");
                                                continue;
                                            }
                                            //ADD 1 EVERY TIME entire item is exported into TotExportedCountList
                                            try
                                            {
                                                // Both counters grow only after AddMessage
                                                // succeeded, so failed copies are not counted.
                                                curMsgCount++; iTotalMailCountExported++;
                                            }
                                            catch (Exception e)
                                            {
                                                string otpt = string.Format("{0} exception caught", e);
                                                Log.WriteErrorLog(" " + otpt + " VC.Thread.12014");
                                                continue;
                                            }
                                            try
                                            {
                                                // The row's copied count is updated, then a status
                                                // refresh is queued for every copied message.
                                                TotExportedCountList[iFileCount] = curMsgCount;
                                            }
                                            catch (Exception e)
                                            {
                                                string otpt = string.Format("{0} exception caught", e);
                                                Log.WriteErrorLog(" " + otpt + " VC.Thread.12015");
                                                continue;
                                            }
                                            BeginInvokeOnMainThread(() => { UpdateExportStatus(); return; });
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        string otpt = string.Format("{0} exception caught", e);
                                        Log.WriteErrorLog(" " + otpt + " VC.Thread.12");
                                        continue;
                                    }
                                }
                                catch (Exception e)
                                {
                                    string otpt = string.Format("{0} exception caught", e);
                                    Log.WriteErrorLog(" " + otpt + " VC.Thread.13");
                                }
                            }
                            // Tested again after the batch, so a stop ends the folder before the
                            // next read.
                            if (bStopFlag)
                            {
                                break;
                            }
                        }
                        catch (Exception e)
                        {
                            string otpt = string.Format("{0} exception caught", e);
                            Log.WriteErrorLog(" " + otpt + " VC.Thread.14");
                        }
                        // The offset advances by the clamped batch size, so the loop ends once start
                        // reaches iItemCount.
                        start = start + batchSize;
                    }
                    // Release pst independently till each folder contents are Exported . continue loop , repeat to next until iFileCount reaches length of folder size as we call package in each task and dispose to release the memory
                    if (pst2 != null) { pst2.Dispose(); }
                    // The output store is closed before the log entry. The folder's status becomes
                    // "Aborted" only when the user stopped; a folder cut short by the 25-message
                    // trial cap is still marked "Complete".
                    Log.WriteLog("Path : " + ExportedItemName[iFileCount]);
                    //log status of no of items in each folder
                    Log.WriteLog("Total items Count : " + TotMailCountList[iFileCount].ToString());
                    Log.WriteLog("Total converted items Count : " + TotExportedCountList[iFileCount].ToString());
                    Log.WriteLog("\n");
                    if (bStopFlag)
                    {
                        // Once bStopFlag is set the outer loop breaks on its next test, so this is
                        // the last folder of the run.
                        ExportedStatusList[iFileCount] = "Aborted";
                        Log.WriteLog("Conversion aborted.");
                    }
                    else
                    {
                        ExportedStatusList[iFileCount] = "Complete";
                        Log.WriteLog("Conversion completed successfully");
                    }
                    // The final status for this folder is queued for display before the next
                    // folder starts.
                    BeginInvokeOnMainThread(() => { UpdateExportStatus(); return; });
                    // At the end of each pst complete read operation addEntry of starting of each folder len and dst path
                    Log.WriteLog("\n");
                    Log.WriteLog("----------------------------------------------");
                    // iFileCount for keeping count of each file in selected list (filenames changed)
                    iFileCount++;
                }
            }
            catch (Exception e)
            {
                // An exception that escapes the per-folder blocks ends the whole run; later
                // folders get no rows and the error dialog is shown instead of the normal result.
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in VC.Thread16");
                BeginInvokeOnMainThread(() => { OnExportCompleteInCaseOfError(); return; });
                return;
            }

            // Reached after the last folder, a stop or the trial cap; OnExportComplete picks its
            // message from bStopFlag.
            BeginInvokeOnMainThread(() => { OnExportComplete(); return; });
        }
        /// <summary>
        /// Checks the size.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns><c>true</c> if the message is smaller than the size limit, <c>false</c> otherwise.</returns>
        public bool CheckSize(Aspose.Email.MailMessage obj)
        {
            // Serializes the message as EML into memory and compares its byte length with the size
            // option's limit, converted as in the export: times 1024 for type 1, twice for type 2.
            // It returns true only when the message is strictly smaller; a message at or over the
            // limit, or any exception, gives false.
            try
            {
                System.IO.MemoryStream mst = new System.IO.MemoryStream();
                obj.Save(mst, Aspose.Email.SaveOptions.DefaultEml);
                long emlLength = mst.Length;
                double sizeLimit = Constants.Check4SizeDouble;
                if (Constants.Check4SizeType == 1)
                {
                    sizeLimit *= 1024;
                }
                if (Constants.Check4SizeType == 2)
                {
                    sizeLimit *= 1024;
                    sizeLimit *= 1024;
                }
                long sizeLimitBytes = Convert.ToInt64(sizeLimit);
                // With a limit of 1 and type 1, the limit is 1024 bytes, so a 1024-byte message
                // returns false and a 1023-byte one true.
                if (emlLength < sizeLimitBytes)
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in CS001");
            }
            return false;
        }
        /// <summary>
        /// Checks the date.
        /// </summary>
        /// <param name="mailDate">The mail date.</param>
        /// <returns><c>true</c> if the date is in the selected range, <c>false</c> otherwise.</returns>
        public bool CheckDate(DateTime mailDate)
        {
            // Compares calendar days only: the time of day is dropped from the start date, the end
            // date and the mail date. The range includes the start day and excludes the end day,
            // so when start and end fall on the same day every message is rejected. Any exception
            // gives false.
            try
            {
                // The range bounds are read from Constants.Check3SD and Check3ED.
                DateTime sd = Constants.Check3SD;
                DateTime ed = Constants.Check3ED;
                // Rebuilding each value from year, month and day removes the time, so a mail late
                // on the start day still compares equal to the start.
                DateTime sd1 = new DateTime(sd.Year, sd.Month, sd.Day);
                DateTime mm1 = new DateTime(mailDate.Year, mailDate.Month, mailDate.Day);
                if (DateTime.Compare(mm1, sd1) >= 0)
                {
                    DateTime ed1 = new DateTime(ed.Year, ed.Month, ed.Day);
                    // Strictly earlier than the end day passes; the end day itself fails.
                    if (DateTime.Compare(mm1, ed1) < 0)
                    {
                        return true;
                    }
                    return false;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in CD001");
            }
            return false;
        }
        /// <summary>
        /// Checks the att.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="mapiObj">The map object.</param>
        /// <returns><c>true</c> if the attachments match the filter, <c>false</c> otherwise.</returns>
        public bool CheckAtt(Aspose.Email.MailMessage obj, Aspose.Email.Mapi.MapiMessage mapiObj)
        {
            // Runs the attachment options in order. Check61 passes only messages without
            // attachments and returns at once. Otherwise Check62 passes a message with an
            // attachment of a chosen type, and if nothing returned yet, Check63 passes a message
            // with an attachment whose size lies strictly between two limits. A message that
            // passes none of these, or any exception, gives false.
            try
            {
                if (Constants.Check61 == 1)
                {
                    // The count is taken from the MapiMessage, not the converted MailMessage.
                    if (mapiObj.Attachments.Count > 0)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
                else if (Constants.Check62 == 1)
                {
                    // With the type option on but no type chosen, every message passes.
                    if (Constants.Check621 != 1 && Constants.Check622 != 1 && Constants.Check623 != 1 && Constants.Check624 != 1)
                    {
                        return true;
                    }
                    if (mapiObj.Attachments.Count > 0)
                    {
                        foreach (MapiAttachment mapiattachment in mapiObj.Attachments)
                        {
                            string attachmentName = string.Empty;
                            if (mapiattachment.LongFileName != null)
                            {
                                attachmentName = mapiattachment.LongFileName;
                            }
                            else if (mapiattachment.DisplayName != null)
                            {
                                attachmentName = mapiattachment.DisplayName;
                            }
                            else if (mapiattachment.FileName != null)
                            {
                                attachmentName = mapiattachment.FileName;
                            }
                            if (attachmentName.Length > 0)
                            {
                                // Only the last six characters are searched, after lower-casing,
                                // so ".doc" in "report.docx" (length 11, search from index 5,
                                // match at 6) counts, and ".DOC" matches too.
                                int extStart = Math.Max(0, attachmentName.Length - 6);
                                if (Constants.Check621 == 1)
                                {
                                    if (attachmentName.ToLower().IndexOf(".doc", extStart) >= 0)
                                    {
                                        return true;
                                    }
                                }
                                if (Constants.Check622 == 1)
                                {
                                    if (attachmentName.ToLower().IndexOf(".xls", extStart) >= 0)
                                    {
                                        return true;
                                    }
                                }
                                if (Constants.Check623 == 1)
                                {
                                    if (attachmentName.ToLower().IndexOf(".pdf", extStart) >= 0)
                                    {
                                        return true;
                                    }
                                }
                                if (Constants.Check624 == 1)
                                {
                                    // Custom types compare the text from the last dot, case kept,
                                    // against Constants.extStr by substring search; "scan.PNG"
                                    // looks for ".PNG".
                                    int i = attachmentName.LastIndexOf(".");
                                    if (i >= 0)
                                    {
                                        string ext = attachmentName.Substring(i);
                                        i = Constants.extStr.IndexOf(ext);
                                        if (i >= 0)
                                        {
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Reached when Check61 is off and no type test returned true, including when
                // Check62 is off.
                if (Constants.Check63 == 1)
                {
                    if (mapiObj.Attachments.Count > 0)
                    {
                        // The Att folder under the run's destination is created before any size is
                        // checked.
                        String outputdir = Constants.savingDestPath + "/Att";
                        if (!Directory.Exists(outputdir))
                        {
                            Directory.CreateDirectory(outputdir);
                        }

                        foreach (MapiAttachment mapiattachment in mapiObj.Attachments)
                        {
                            // Each attachment is saved to memory only to measure its size. Limits
                            // convert like the export's size limit. Example: minimum 10 with type
                            // 1 and maximum 1 with type 2 pass attachments of 10241 to 1048575
                            // bytes.
                            System.IO.MemoryStream mst = new System.IO.MemoryStream();
                            mapiattachment.Save(mst);
                            long attLength = mst.Length;
                            double minSize = Constants.Check63SizeDoubleAtt1;
                            if (Constants.Check63SizeTypeAtt1 == 1)
                            {
                                minSize *= 1024;
                            }
                            if (Constants.Check63SizeTypeAtt1 == 2)
                            {
                                minSize *= 1024;
                                minSize *= 1024;
                            }
                            long minSizeBytes = Convert.ToInt64(minSize);
                            double maxSize = Constants.Check63SizeDoubleAtt2;
                            if (Constants.Check63SizeTypeAtt2 == 1)
                            {
                                maxSize *= 1024;
                            }
                            if (Constants.Check63SizeTypeAtt2 == 2)
                            {
                                maxSize *= 1024;
                                maxSize *= 1024;
                            }
                            long maxSizeBytes = Convert.ToInt64(maxSize);
                            // Both bounds are exclusive, and one attachment inside the range is
                            // enough.
                            if ((minSizeBytes < attLength) && (attLength < maxSizeBytes))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in CA01");
            }
            return false;
        }
        /// <summary>
        /// Refreshes the tree.
        /// </summary>
        public void RefreshTree()
        {
            // Reloads the whole outline and expands the root and each of its direct children one
            // level; deeper levels are not expanded here.
            try
            {
                TreeOutlineView.ReloadData();
                // Passing false expands only this item, not its descendants.
                TreeOutlineView.ExpandItem(nodeTree, false);
                if (nodeTree.HasChildren)
                {
                    foreach (Node node in nodeTree.leaf)
                    {
                        TreeOutlineView.ExpandItem(node, false);
                    }
                }
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in VC.RT01");
            }
        }

        /// <summary>
        /// Opens the split options sheet over the main view.
        /// </summary>
        /// <param name="sender">The sender.</param>
        [Action("SplitFiles:")]
        public void SplitFiles(NSObject sender)
        {
            // Loads the "SaveDlg" controller from the Main storyboard and shows it as a sheet; the
            // export itself starts later in FromSaveDlg when the "From SaveDlg" notification
            // arrives.
            try
            {
                storyboard = NSStoryboard.FromName("Main", null);
                controller = (NSViewController)storyboard.InstantiateControllerWithIdentifier("SaveDlg");
                PresentViewControllerAsSheet(controller);
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in VC.SF01");
            }
        }

        /// <summary>
        /// Adds the files.
        /// </summary>
        /// <param name="sender">The sender.</param>
        [Action("AddFiles:")]
        public void AddFiles(NSObject sender)
        {
            // Lets the user pick .pst/.ost files and adds one file node per file under nodeTree,
            // with one child for the store's root folder and the rest of its folder tree below
            // from FillTreeFromOSTFile. The opened store is passed into the folder nodes, which
            // DisplayMsgInTable and the export later read from.
            try
            {
                NSOpenPanel dlg = NSOpenPanel.OpenPanel;
                nint result = 0;
                try
                {
                    // Available files/folder filter.. Selections can make are determined here.
                    dlg.CanChooseFiles = true;
                    dlg.AllowsMultipleSelection = true;
                    dlg.CanChooseDirectories = false;
                    // Only files with the pst or ost extension can be chosen, and several at once.
                    dlg.AllowedFileTypes = new string[] { "pst", "ost" };
                    result = dlg.RunModal();

                }
                catch (Exception e)
                {
                    string otpt = string.Format("{0} exception caught", e);
                    Log.WriteErrorLog(" " + otpt + " in VC.AF01");
                    var fileError = new NSAlert()
                    {
                        AlertStyle = NSAlertStyle.Warning,
                        Icon = NSImage.ImageNamed(NSImageName.Caution),
                        InformativeText = "Error in adding file(s). Please try again.",
                        MessageText = "Error"

                    };
                    fileError.RunModal();
                    return;
                }
                // RunModal returns 1 for OK and 0 for Cancel; Cancel ends without a message and
                // any other value shows an error.
                if (result == 1) // NSFileHandlingPanelOKButton
                {
                    var urls = dlg.Urls;
                    // An OK with no URLs is treated as an error.
                    if (urls.Length == 0)
                    {
                        Log.WriteErrorLog("dlg.Urls size is 0 in VC.AF02");
                        var fileError = new NSAlert()
                        {
                            AlertStyle = NSAlertStyle.Warning,
                            Icon = NSImage.ImageNamed(NSImageName.Caution),
                            InformativeText = "Error in adding file(s). Please try again.",
                            MessageText = "Error"

                        };
                        fileError.RunModal();
                        return;
                    }
                    FooterLabelText.StringValue = "Loading...";
                    foreach (var u in urls)
                    {

                        // A file already in inputList stops the whole loop: files before it in
                        // this selection stay added and files after it are dropped. The warning is
                        // shown only when a single file was chosen.
                        String fileName = u.Path;
                        // if file exists dont add
                        if (FindFileInInputList(fileName) == true)
                        {
                            if (urls.Length == 1)
                            {
                                var alreadyExistsDlg = new NSAlert()
                                {
                                    AlertStyle = NSAlertStyle.Warning,
                                    Icon = NSImage.ImageNamed(NSImageName.Caution),
                                    InformativeText = "Selected file(s) already exists. Please select some other file(s).",
                                    MessageText = "Already Exists"

                                };
                                alreadyExistsDlg.RunModal();
                            }
                            FooterLabelText.StringValue = " ";
                            return;
                        }


                        // path1 is the name of the file's folder and path2 the file name. Example:
                        // /data/Mail/a.pst gives path1 "Mail" and path2 "a.pst"; for a file
                        // directly under "/" the slash is removed and path1 stays empty.
                        FileInfo finfo = new System.IO.FileInfo(fileName);
                        string dir = finfo.DirectoryName;
                        int index1 = dir.LastIndexOf("/", StringComparison.CurrentCulture);
                        int dirLen = dir.Length;
                        if (index1 == dirLen - 1)
                        {
                            dir = dir.Remove(index1, 1);
                            index1 = dir.LastIndexOf("/", StringComparison.CurrentCulture);
                        }
                        string path1 = "";
                        string path2 = "";
                        string path3 = "";
                        if (index1 != -1)
                        {
                            path1 = dir.Substring(index1 + 1);
                        }
                        path2 = finfo.Name;
                        // The file node is parented to the root but added to nodeTree.NodeList
                        // only after its store was read, so a file that fails to open appears
                        // neither in the tree nor in inputList.
                        Node fileNode = new Node(fileName, fileName, fileName, path1, path2, path3, 2, 1, null, null, null, 0);
                        if (fileNode == null)
                        {
                            Log.WriteErrorLog("obj is Null in VC.AF03");
                            continue;
                        }
                        fileNode.State = 1;
                        fileNode.Parent = nodeTree;
                        Aspose.Email.Storage.Pst.PersonalStorage pst_ = null;
                        Aspose.Email.Storage.Pst.FolderInfo folderInfo_ = null;
                        string rootFolderName = "";
                        Node node2 = null;
                        try
                        {

                            // The store is opened with FromFile and false as the second argument.
                            // An empty root display name becomes "Root" for the node's name and
                            // path, while the label keeps the real name.
                            pst_ = Aspose.Email.Storage.Pst.PersonalStorage.FromFile(fileName, false);
                            folderInfo_ = pst_.RootFolder;
                            rootFolderName = folderInfo_.DisplayName;
                            if (rootFolderName.Length <= 0)
                            {
                                rootFolderName = "Root";
                            }
                            int subitems = folderInfo_.ContentCount;
                            // The label shows the folder name and its item count, for example
                            // "Inbox (12)".
                            String nodeLabel = folderInfo_.DisplayName + " (" + subitems.ToString() + ")";
                            path3 = rootFolderName;
                            node2 = new Node(nodeLabel, rootFolderName, fileName, path1, path2, path3, 3, 0, folderInfo_, pst_, folderInfo_, subitems);
                            if (node2 == null)
                            {
                                var memoryErrorDlg = new NSAlert()
                                {
                                    AlertStyle = NSAlertStyle.Critical,
                                    Icon = NSImage.ImageNamed(NSImageName.Caution),
                                    MessageText = "Memory allocation error during files Tree creation."

                                };
                                memoryErrorDlg.RunModal();
                                Log.WriteErrorLog(" Memory allocation error in VC.FillDataForTab2-51 func");
                                continue;
                            }
                            node2.State = 1;
                            node2.Parent = fileNode;
                            fileNode.leaf.Add(node2);
                        }
                        catch (Exception e)
                        {
                            string otpt = string.Format("{0} exception caught", e);
                            Log.WriteErrorLog(" " + otpt + " in VC.FillDataforTab2-9 func");
                            continue;
                        }
                        try
                        {
                            // 2 is passed as itemType here and 1 from FillDataForTree;
                            // FillTreeFromOSTFile only hands the value down its recursion.
                            FillTreeFromOSTFile(fileName, folderInfo_, pst_, node2, rootFolderName, 2, path1, path2, path3);
                        }
                        catch (Exception e)
                        {
                            string otpt = string.Format("{0} exception caught", e);
                            Log.WriteErrorLog(" " + otpt + " in VC.FillDataforTab2-10 func");
                            continue;
                        }
                        // inputList records the path so the same file cannot be added twice; the
                        // outline is refreshed after each file.
                        nodeTree.NodeList.Add(fileNode);
                        inputList.Add(fileName);
                        FooterLabelText.StringValue = " ";
                        RefreshTree();
                    }
                }
                else if (result != 0) // Failure
                {
                    // Any result other than OK (1) or Cancel (0) is reported as a failure.
                    Log.WriteErrorLog("result = 0 in VC.AF04");
                    var fileError = new NSAlert()
                    {
                        AlertStyle = NSAlertStyle.Warning,
                        Icon = NSImage.ImageNamed(NSImageName.Caution),
                        InformativeText = "Error in adding file(s). Please try again.",
                        MessageText = "Error"

                    };
                    fileError.RunModal();
                    FooterLabelText.StringValue = " ";
                }

            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in VC.AF05");
                FooterLabelText.StringValue = " ";
            }
        }

        /// <summary>
        /// Fills the tree with the store's folders below the given folder.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="folderInfo">The folder information.</param>
        /// <param name="pst">The PST.</param>
        /// <param name="node">The node.</param>
        /// <param name="folderRoot">The folder root.</param>
        /// <param name="itemType">Type of the item.</param>
        /// <param name="path1">The path1.</param>
        /// <param name="path2">The path2.</param>
        /// <param name="path3">The path3.</param>
        public void FillTreeFromOSTFile(String fileName, Aspose.Email.Storage.Pst.FolderInfo folderInfo, Aspose.Email.Storage.Pst.PersonalStorage pst, Node node, String folderRoot, int itemType, String path1, String path2, String path3)
        {


            // Adds a child node for each subfolder of folderInfo and recurses into it depth first,
            // so the whole folder tree under a store's root ends up below the given node. Each
            // child's name extends folderRoot and its path extends path3 with "/" and the
            // subfolder's display name, for example "Root/Inbox/Work". A child is added to
            // node.leaf only after its own subtree is filled.
            try
            {
                // A folder without subfolders adds nothing and ends the recursion.
                if (folderInfo.HasSubFolders)
                {
                    List<Aspose.Email.Storage.Pst.FolderInfo> subFolders = folderInfo.GetSubFolders();
                    foreach (Aspose.Email.Storage.Pst.FolderInfo item in subFolders)
                    {
                        try
                        {
                            // The count and the recursion both use the folder returned by
                            // GetSubFolder(item.DisplayName) under folderInfo, while the node
                            // itself stores item.
                            int folderItemCount1 = folderInfo.GetSubFolder(item.DisplayName).ContentCount;
                            String nodeLabelSub = item.DisplayName + " (" + folderItemCount1.ToString() + ")";
                            String folderRootSub = folderRoot + "/" + item.DisplayName;
                            String PathSub3 = path3 + "/" + item.DisplayName;
                            // The node also keeps the parent folderInfo, which DisplayMsgInTable
                            // and the export use to look the folder up again by display name.
                            Node nodeSub = new Node(nodeLabelSub, folderRootSub, fileName, path1, path2, PathSub3, 3, 0, item, pst, folderInfo, folderItemCount1);
                            if (nodeSub == null)
                            {
                                var memoryErrorDlg = new NSAlert()
                                {
                                    AlertStyle = NSAlertStyle.Critical,
                                    Icon = NSImage.ImageNamed(NSImageName.Caution),
                                    MessageText = "Memory allocation error during files Tree creation."

                                };
                                memoryErrorDlg.RunModal();
                                Log.WriteErrorLog(" Memory allocation error in VC.FillDataForTab2-5 func");
                                return;
                            }
                            nodeSub.State = 1;
                            nodeSub.Parent = node;
                            Aspose.Email.Storage.Pst.FolderInfo sfi = folderInfo.GetSubFolder(item.DisplayName);
                            String fr = folderRoot + "/" + sfi.DisplayName;
                            // Recursing before the add means a subfolder's node joins the tree
                            // already complete.
                            FillTreeFromOSTFile(fileName, sfi, pst, nodeSub, fr, itemType, path1, path2, PathSub3);
                            node.leaf.Add(nodeSub);
                        }
                        catch (Exception e)
                        {
                            // A failing subfolder is logged and skipped; its siblings are still
                            // added.
                            string otpt = string.Format("{0} exception caught", e);
                            Log.WriteErrorLog(" " + otpt + " in VC.FTFOSTF01");
                        }
                    }
                }
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in VC.FTFOSTF02");
            }
        }
        /// <summary>
        /// Finds the file in input list.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <returns><c>true</c> if the file is in the list, <c>false</c> otherwise.</returns>
        public bool FindFileInInputList(string fileName)
        {
            // Exact, case-sensitive comparison with every path in inputList, which holds both
            // added files and added folder roots; on an exception the answer is false.
            bool ret;
            try
            {
                ret = false;
                inputList.ForEach(item =>
                {
                    if (fileName == item)
                    {
                        ret = true;
                    }
                });
                return ret;
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in VC.FFIIL01");
                return false;
            }
        }
        /// <summary>
        /// Removes the item from input list.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <returns><c>true</c> if the file was removed, <c>false</c> otherwise.</returns>
        public bool RemoveItemFromInputList(string fileName)
        {
            // Removes the first entry equal to fileName and returns true; returns false when
            // nothing matches or an exception occurs.
            bool findFlag;
            try
            {
                bool retVal = false;
                findFlag = false;
                inputList.ForEach(item =>
                {
                    if (fileName == item)
                    {
                        findFlag = true;
                    }
                });
                if (findFlag == true) { inputList.Remove(fileName); retVal = true; }
                return retVal;
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in VC.FFIIL01");
                return false;
            }
        }
        /// <summary>
        /// Adds the folder.
        /// </summary>
        /// <param name="sender">The sender.</param>
        [Action("AddFolder:")]
        public void AddFolder(NSObject sender)
        {
            // AddFolderFlag blocks a second scan: while it is 1 the button does nothing. Each exit
            // that does not start the worker sets it back to 0; when the worker starts,
            // FillDataForTree clears it at its end.
            try
            {
                if (AddFolderFlag == 1) { return; }
                AddFolderFlag = 1;
                NSOpenPanel dlg = NSOpenPanel.OpenPanel;
                nint result = 0;
                try
                {
                    // Available files/folder filter.. Selections can make are determined here.
                    dlg.CanChooseFiles = false;
                    dlg.AllowsMultipleSelection = true;
                    dlg.CanChooseDirectories = true;
                    // Only directories can be chosen, several at a time.
                    result = dlg.RunModal();

                }
                catch (Exception e)
                {
                    string otpt = string.Format("{0} exception caught", e);
                    Log.WriteErrorLog(" " + otpt + " in VC.AFOL01");
                    var fileError = new NSAlert()
                    {
                        AlertStyle = NSAlertStyle.Warning,
                        Icon = NSImage.ImageNamed(NSImageName.Caution),
                        InformativeText = "Error in adding folder(s). Please try again.",
                        MessageText = "Error"

                    };
                    fileError.RunModal();
                    AddFolderFlag = 0;
                    return;
                }
                if (result == 1) // NSFileHandlingPanelOKButton
                {
                    // The spinner and "Loading..." stay until FillDataForTree hides and clears
                    // them when it ends.
                    ShowProgressBar();
                    FooterLabelText.StringValue = "Loading...";
                    folderUrls = dlg.Urls;
                    // An OK with no URLs is treated as an error, and the flag, spinner and footer
                    // are reset before returning.
                    if (folderUrls.Length == 0)
                    {
                        Log.WriteErrorLog("dlg.Urls size is 0 in VC.AFOL02");
                        var folderError = new NSAlert()
                        {
                            AlertStyle = NSAlertStyle.Warning,
                            Icon = NSImage.ImageNamed(NSImageName.Caution),
                            InformativeText = "Error in adding folder(s). Please try again.",
                            MessageText = "Error"

                        };
                        folderError.RunModal();
                        AddFolderFlag = 0;
                        HideProgressBar();
                        FooterLabelText.StringValue = " ";
                        return;
                    }
                    // Scanning a folder tree and opening every store can take long, so it runs on
                    // a BackgroundWorker. folderUrls hands the chosen URLs to it.
                    BackgroundWorker bw = new BackgroundWorker();
                    bw.DoWork += new DoWorkEventHandler(FillDataForTree);
                    bw.RunWorkerAsync();
                    return;
                }
                else if (result != 0) // Failure
                {
                    Log.WriteErrorLog("result = 0 in VC.AFOL04");
                    var fileError = new NSAlert()
                    {
                        AlertStyle = NSAlertStyle.Warning,
                        Icon = NSImage.ImageNamed(NSImageName.Caution),
                        InformativeText = "Error in adding file(s). Please try again.",
                        MessageText = "Error"

                    };
                    fileError.RunModal();
                    AddFolderFlag = 0;
                    return;
                }
                // Reached on Cancel, which needs only the flag reset.
                AddFolderFlag = 0;
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in VC.AFOL05");
                AddFolderFlag = 0;
            }
        }
        /// <summary>
        /// Adds the folder alert.
        /// </summary>
        public void AddFolderAlert()
        {
            // Shown from FillDataForTree, queued to the main thread, when a chosen folder is
            // already in inputList.
            try
            {
                var folderExists = new NSAlert()
                {
                    AlertStyle = NSAlertStyle.Warning,
                    Icon = NSImage.ImageNamed(NSImageName.Caution),
                    InformativeText = "Selected folder(s) already exists. Please select some other folder(s).",
                    MessageText = "Already Exists"
                };
                folderExists.RunModal();
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in VC.AFOLA01");
            }
        }
        /// <summary>
        /// Searches the folder.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="folder">The folder.</param>
        /// <param name="found">The found.</param>
        /// <returns>Node.</returns>
        public Node searchFolder(Node node, string folder, ref int found)
        {
            // Depth-first search by Name through node and all its descendants; the first match
            // wins. found is set to 1 on a match and tells each calling level to stop; null is
            // returned when nothing matches.
            try
            {
                if (node == null)
                {
                    return null;
                }
                if (node.Name == folder)
                {
                    found = 1;
                    return node;
                }
                if (node.HasChildren == true)
                {
                    foreach (Node node1 in node.leaf)
                    {
                        // Children are tried in order, and the search stops at the first subtree
                        // that reports a match.
                        Node nd2 = searchFolder(node1, folder, ref found);
                        if (found == 1)
                        {
                            return nd2;
                        }
                    }
                }
                return null;
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in VC.searchFolder func");
                return null;
            }
        }
        // Search for the deepest existing directory node of the given file path
        /// <summary>
        /// Finds the node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="root">The root.</param>
        /// <param name="folder">The folder.</param>
        /// <param name="foundLevel">The found level.</param>
        /// <returns>System.Int32.</returns>
        public int FindNode(ref Node node, string root, string folder, ref int foundLevel)
        {
            // Finds how much of a file's directory path already exists as nodes. The path relative
            // to root is split on "/", and each part except the last (the file name) is searched
            // for in turn, each search starting at the node found before. Example: root /data/Mail
            // and file /data/Mail/A/B/c.pst give parts A, B, c.pst; with a node A but none for B,
            // foundLevel is 1, node becomes A and 1 is returned.
            try
            {
                String relativePath;
                // Removing root.Length + 1 characters drops the root and the slash after it; a
                // path shorter than that throws and the method returns 0.
                relativePath = folder.Remove(0, root.Length + 1);
                string[] subDir = relativePath.Split('/');
                int folderLen = subDir.Length;
                int found = 0;
                int i = 0;
                foundLevel = 0;
                Node deepestNode = null;
                // The last part is the file name, so it is never searched.
                for (i = 0; i < folderLen - 1; i++)
                {
                    found = 0;
                    node = searchFolder(node, subDir[i], ref found);
                    if (node == null)
                    {
                        found = 0;
                        break;
                    }
                    deepestNode = node;
                    foundLevel++;
                }
                // When even the first part is missing the result is 0 and node may be null; the
                // caller reads node only on 1.
                if (foundLevel > 0)
                {
                    node = deepestNode;
                    return 1;
                }
                return 0;
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in VC.FindNode func");
                return 0;
            }
        }
        /// <summary>
        /// Gets the sub dir information.
        /// </summary>
        /// <param name="root">The root.</param>
        /// <param name="file">The file.</param>
        /// <returns>System.String[].</returns>
        public string[] getSubDirInfo(string root, string file)
        {
            try
            {
                // Returns the parts of file's path below root, file name last: /data/Mail/A/c.pst
                // under /data/Mail gives [A, c.pst]. It returns null when the path is too short
                // for the Remove.
                int rootLen = root.Length;
                string relativePath = file.Remove(0, rootLen + 1);

                return relativePath.Split('/');
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in VC.getSubDirInfo func");
                return null;
            }
        }
        // Read pst/ost files from the chosen folders and add them into the tree
        /// <summary>
        /// Fills the tree with the store files found in the chosen folders.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        public void FillDataForTree(object sender, DoWorkEventArgs e)
        {
            // Runs on a BackgroundWorker. For each chosen folder it adds a directory node under
            // nodeTree, then finds each non-empty .pst/.ost file below it, recreates the directory
            // chain down to the file as nodes, and adds a file node with the store's folder tree.
            // The tree is changed on this thread, while RefreshTree, queued after each file,
            // reloads the view on the main thread.
            try
            {
                foreach (var u in folderUrls)
                {
                    String root = u.Path;

                    // A trailing slash is removed first; then path2 is the folder's own name and
                    // path3 its parent path. Example: /data/Mail gives path2 "Mail" and path3
                    // "/data".
                    int index = root.LastIndexOf("/", StringComparison.CurrentCulture);
                    int rootLen = root.Length;
                    if (index == rootLen - 1)
                    {
                        root = root.Remove(index, 1);
                        index = root.LastIndexOf("/", StringComparison.CurrentCulture);
                    }
                    string path1 = "";
                    string path2 = "";
                    string path3 = "";
                    if (index != -1)
                    {
                        path2 = root.Substring(index + 1);
                        path3 = root.Substring(0, index);
                    }
                    // The duplicate test compares the exact path string with inputList; a match
                    // shows a warning on the main thread and skips the folder.
                    if (FindFileInInputList(root) == true)
                    {
                        BeginInvokeOnMainThread(() => { AddFolderAlert(); return; });
                        continue;
                    }
                    // The folder is recorded before scanning, so the same path cannot be chosen
                    // again even if its scan finds nothing.
                    inputList.Add(root);

                    // Get all pst/ost files recursively
                    var pstnames = System.IO.Directory.EnumerateFiles(root, "*.*", System.IO.SearchOption.AllDirectories);
                    // EnumerateFiles walks all subdirectories lazily as the loop below reads it.
                    // The chosen folder's node is added to the root before any file is found, so a
                    // folder without stores still appears.
                    Node curDirNode = new Node(root, root, "", "", "", "", 1, 1, null, null, null, 0);
                    if (curDirNode == null)
                    {
                        var memoryErrorDlg = new NSAlert()
                        {
                            AlertStyle = NSAlertStyle.Critical,
                            Icon = NSImage.ImageNamed(NSImageName.Caution),
                            MessageText = "Memory allocation error during dir1 Tree creation."

                        };
                        memoryErrorDlg.RunModal();
                        Log.WriteErrorLog("FileInfo: " + root + " Memory allocation error in VC.FDFT01");
                        AddFolderFlag = 0;
                        BeginInvokeOnMainThread(() => { HideProgressBar(); return; });
                        BeginInvokeOnMainThread(() => { ClearFooterStatusText(); return; });
                        return;
                    }
                    curDirNode.Parent = nodeTree;
                    curDirNode.State = 1;
                    nodeTree.NodeList.Add(curDirNode);

                    // chosenDirNode stays the start of every search, while curDirNode is reused as
                    // the current directory node for each file.
                    Node chosenDirNode = curDirNode;
                    foreach (string fileName in pstnames)
                    {
                        try
                        {
                            // A file qualifies when ".pst" or ".ost" appears anywhere in its path,
                            // in any letter case.
                            int indexPst = fileName.LastIndexOf(".pst", StringComparison.CurrentCultureIgnoreCase);
                            int indexOst = fileName.LastIndexOf(".ost", StringComparison.CurrentCultureIgnoreCase);
                            if (indexPst == -1 && indexOst == -1)
                            {
                                continue;
                            }
                            // Zero-length files are skipped before any node is made.
                            System.IO.FileInfo finfo = new System.IO.FileInfo(fileName);
                            if (finfo.Length <= 0)
                            {
                                continue;
                            }

                            // Search in Tree for the directory node of this file
                            // result 1 says the directory is already created inside the chosen
                            // folder's node
                            Node nodeSelected = chosenDirNode;
                            int foundLevel = 0;
                            // FindNode works on a copy of chosenDirNode held in nodeSelected, so
                            // chosenDirNode itself is not moved.
                            int result = FindNode(ref nodeSelected, root, fileName, ref foundLevel);
                            Node objDir = curDirNode;
                            // The parts include the file name last; a null result skips the file.
                            string[] subDirNames = getSubDirInfo(root, fileName);
                            if (subDirNames == null)
                            {
                                continue;
                            }
                            // if the directory is not created already than create from root node else create from already existing path
                            if (result == 1)
                            {
                                // Only the missing directories, from foundLevel on, are created
                                // below the deepest existing one. Example: parts A, B, c.pst with
                                // A found (foundLevel 1) create just B under A.
                                curDirNode = nodeSelected;
                                for (int j = foundLevel; j < subDirNames.Length - 1; j++)
                                {
                                    objDir = new Node(subDirNames[j], subDirNames[j], "", "", "", "", 1, 1, null, null, null, 0);
                                    if (objDir == null)
                                    {
                                        var memoryErrorDlg = new NSAlert()
                                        {
                                            AlertStyle = NSAlertStyle.Critical,
                                            Icon = NSImage.ImageNamed(NSImageName.Caution),
                                            MessageText = "Memory allocation error during dir2 Tree creation."

                                        };
                                        memoryErrorDlg.RunModal();
                                        Log.WriteErrorLog("FileInfo1: " + root + "FileInfo2: " + fileName + " Memory allocation error in VC.FDFT02");
                                        AddFolderFlag = 0;
                                        BeginInvokeOnMainThread(() => { HideProgressBar(); return; });
                                        BeginInvokeOnMainThread(() => { ClearFooterStatusText(); return; });
                                        return;
                                    }
                                    objDir.State = 1;
                                    objDir.Parent = curDirNode;
                                    curDirNode.NodeList.Add(objDir);
                                    curDirNode = objDir;
                                }
                            }
                            else
                            {
                                // Nothing matched, so the whole chain is built from the chosen
                                // folder's node.
                                curDirNode = chosenDirNode;
                                foreach (string subStr in subDirNames)
                                {
                                    // The loop stops at the part equal to the file name, so only
                                    // directories get nodes.
                                    if (subStr == finfo.Name)
                                    {
                                        break;
                                    }
                                    objDir = new Node(subStr, subStr, "", " ", "", "", 1, 1, null, null, null, 0);
                                    if (objDir == null)
                                    {
                                        var memoryErrorDlg = new NSAlert()
                                        {
                                            AlertStyle = NSAlertStyle.Critical,
                                            Icon = NSImage.ImageNamed(NSImageName.Caution),
                                            MessageText = "Memory allocation error during dir3 Tree creation."

                                        };
                                        memoryErrorDlg.RunModal();
                                        Log.WriteErrorLog("FileInfo1: " + root + "FileInfo2: " + fileName + " Memory allocation error in VC.FDFT03");
                                        AddFolderFlag = 0;
                                        BeginInvokeOnMainThread(() => { HideProgressBar(); return; });
                                        BeginInvokeOnMainThread(() => { ClearFooterStatusText(); return; });
                                        return;
                                    }
                                    objDir.State = 1;
                                    objDir.Parent = curDirNode;
                                    curDirNode.NodeList.Add(objDir);
                                    curDirNode = objDir;
                                }
                            }
                            // curDirNode is now this file's directory node, found or just created.
                            objDir = curDirNode;
                            // Add new node for new pst and add information with related

                            String dir = fileName;
                            // path1 is the file's directory relative to the chosen folder's
                            // parent. Example: path3 "/data" and file /data/Mail/Old/a.pst give
                            // path1 "Mail/Old" and path2 "a.pst".
                            index = dir.LastIndexOf("/", StringComparison.CurrentCulture);
                            if (index != -1)
                            {
                                dir = dir.Remove(index);
                            }
                            finfo = new System.IO.FileInfo(fileName);
                            path1 = dir.Remove(0, path3.Length + 1);
                            path2 = finfo.Name;
                            string path4 = "";
                            // The file node's name is the file name, and its parent is the
                            // directory node found or built above.
                            Node fileNode = new Node(finfo.Name, fileName, fileName, path1, path2, path4, 2, 1, null, null, null, 0);
                            if (fileNode == null)
                            {
                                var memoryErrorDlg = new NSAlert()
                                {
                                    AlertStyle = NSAlertStyle.Critical,
                                    Icon = NSImage.ImageNamed(NSImageName.Caution),
                                    MessageText = "Memory allocation error during dir4 Tree creation."

                                };
                                memoryErrorDlg.RunModal();
                                Log.WriteErrorLog(" Memory allocation error in VC.FDFT04");
                                AddFolderFlag = 0;
                                BeginInvokeOnMainThread(() => { HideProgressBar(); return; });
                                BeginInvokeOnMainThread(() => { ClearFooterStatusText(); return; });
                                return;
                            }
                            fileNode.State = 1;
                            fileNode.Parent = objDir;
                            try
                            {
                                // As in AddFiles, the store is opened and its root folder becomes
                                // the file node's one child. The file node joins its directory
                                // only after FillTreeFromOSTFile finishes, and a store that fails
                                // to open leaves no file node.
                                Aspose.Email.Storage.Pst.PersonalStorage pst = Aspose.Email.Storage.Pst.PersonalStorage.FromFile(fileName, false);
                                Aspose.Email.Storage.Pst.FolderInfo folderInfo = pst.RootFolder;
                                string rootFolderName = folderInfo.DisplayName;
                                if (rootFolderName.Length <= 0)
                                {
                                    rootFolderName = "Root";
                                }
                                int subitems = folderInfo.ContentCount;
                                String nodeLabel = folderInfo.DisplayName + " (" + subitems.ToString() + ")";
                                path4 = folderInfo.DisplayName;
                                // An empty root display name becomes "Root" in the node name,
                                // while the label keeps the real name.
                                Node node2 = new Node(nodeLabel, rootFolderName, fileName, path1, path2, path4, 3, 0, folderInfo, pst, folderInfo, subitems);
                                if (node2 == null)
                                {
                                    var memoryErrorDlg = new NSAlert()
                                    {
                                        AlertStyle = NSAlertStyle.Critical,
                                        Icon = NSImage.ImageNamed(NSImageName.Caution),
                                        MessageText = "Memory allocation error during files Tree creation."

                                    };
                                    memoryErrorDlg.RunModal();
                                    Log.WriteErrorLog(" Memory allocation error in VC.FDFT05");
                                    AddFolderFlag = 0;
                                    BeginInvokeOnMainThread(() => { HideProgressBar(); return; });
                                    BeginInvokeOnMainThread(() => { ClearFooterStatusText(); return; });
                                    return;
                                }
                                node2.State = 1;
                                node2.Parent = fileNode;
                                fileNode.leaf.Add(node2);
                                // itemType 1 marks this tree as coming from a folder scan; the
                                // value is only passed down.
                                FillTreeFromOSTFile(fileName, folderInfo, pst, node2, rootFolderName, 1, path1, path2, path4);
                                if (objDir == null)
                                {
                                    Log.WriteErrorLog("Null reference for " + fileName + " in VC.FDFT06");
                                }
                                // The null test above only logs; this line still runs and a null
                                // objDir throws into the catch below.
                                objDir.NodeList.Add(fileNode);
                            }
                            catch (Exception ex)
                            {
                                string otpt = string.Format("{0} exception caught", ex);
                                Log.WriteErrorLog(" " + otpt + " in VC.FDFT07");
                                continue;
                            }
                            // The outline is refreshed once per added file, from the main thread.
                            BeginInvokeOnMainThread(() => { RefreshTree(); return; });
                        }
                        catch (Exception ex)
                        {
                            string otpt = string.Format("{0} exception caught", ex);
                            Log.WriteErrorLog(" " + otpt + " in VC.FDFT08");
                        }

                    }

                }

                // Clearing AddFolderFlag here lets AddFolder start another scan; the spinner and
                // footer are reset on the main thread.
                AddFolderFlag = 0;
                BeginInvokeOnMainThread(() => { HideProgressBar(); return; });
                BeginInvokeOnMainThread(() => { ClearFooterStatusText(); return; });
            }
            catch (Exception ex)
            {
                string otpt = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + otpt + " in VC.FDFT09");
                AddFolderFlag = 0;
                BeginInvokeOnMainThread(() => { HideProgressBar(); return; });
                BeginInvokeOnMainThread(() => { ClearFooterStatusText(); return; });
            }
        }
        /// <summary>
        /// Clears the footer status text.
        /// </summary>
        public void ClearFooterStatusText()
        {
            // Used from worker threads through BeginInvokeOnMainThread; it has no try, unlike
            // ResetFooterStatus.
            FooterLabelText.StringValue = " ";
        }
        /// <summary>
        /// Resets the mail details.
        /// </summary>
        public void ResetMailDetails()
        {
            // Blanks the preview fields to a single space, hides both the calendar and contact
            // groups and empties the body; called whenever the table is cleared.
            try
            {
                Tab1From.StringValue = " ";
                Tab1From.ToolTip = " ";
                Tab1To.StringValue = " ";
                Tab1To.ToolTip = " ";
                Tab1Sub.StringValue = " ";
                Tab1Sub.ToolTip = " ";
                Tab1Date.StringValue = " ";
                Tab1Date.ToolTip = " ";
                Tab1Cc.StringValue = " ";
                Tab1Bcc.StringValue = " ";
                Tab1Att.StringValue = " ";
                CalStartTime2.StringValue = " ";
                CalEndTime2.StringValue = " ";
                CalLoc2.StringValue = " ";
                DisableCalUI();
                DisableConUI();
                MailBodyTextView.TextStorage.MutableString.SetString(new NSString(" "));
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in VC.RMD01");
            }
        }
        /// <summary>
        /// Enables the cal UI.
        /// </summary>
        public void EnableCalUI()
        {
            // Shows the six calendar fields; TableViewClick calls it for appointments and
            // DisableCalUI for every other kind of row.
            try
            {
                CalStartTime.Hidden = false;
                CalStartTime2.Hidden = false;
                CalEndTime1.Hidden = false;
                CalEndTime2.Hidden = false;
                CalLoc1.Hidden = false;
                CalLoc2.Hidden = false;
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in VC.ECalUI01");
            }
        }
        /// <summary>
        /// Disables the cal UI.
        /// </summary>
        public void DisableCalUI()
        {
            // Hides the six calendar fields.
            try
            {
                CalStartTime.Hidden = true;
                CalStartTime2.Hidden = true;
                CalEndTime1.Hidden = true;
                CalEndTime2.Hidden = true;
                CalLoc1.Hidden = true;
                CalLoc2.Hidden = true;
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in VC.DCalUI01");
            }
        }
        /// <summary>
        /// Enables the contact UI.
        /// </summary>
        public void EnableConUI()
        {
            // Shows all 22 contact fields, 11 label and value pairs.
            try
            {
                ConName1.Hidden = false;
                ConName2.Hidden = false;
                ConEmail1.Hidden = false;
                ConEmail2.Hidden = false;
                ConWAdd1.Hidden = false;
                ConWAdd2.Hidden = false;
                ConHAdd1.Hidden = false;
                ConHAdd2.Hidden = false;
                ConBAdd1.Hidden = false;
                ConBAdd2.Hidden = false;
                ConBFax1.Hidden = false;
                ConBFax2.Hidden = false;
                ConJobT1.Hidden = false;
                ConJobT2.Hidden = false;
                ConCom1.Hidden = false;
                ConCom2.Hidden = false;
                ConBPh1.Hidden = false;
                ConBPh2.Hidden = false;
                ConHPh1.Hidden = false;
                ConHPh2.Hidden = false;
                ConMPh1.Hidden = false;
                ConMPh2.Hidden = false;
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in VC.ECUI01");
            }
        }
        /// <summary>
        /// Disables the contact UI.
        /// </summary>
        public void DisableConUI()
        {
            // Hides the same 22 contact fields.
            try
            {
                ConName1.Hidden = true;
                ConName2.Hidden = true;
                ConEmail1.Hidden = true;
                ConEmail2.Hidden = true;
                ConWAdd1.Hidden = true;
                ConWAdd2.Hidden = true;
                ConHAdd1.Hidden = true;
                ConHAdd2.Hidden = true;
                ConBAdd1.Hidden = true;
                ConBAdd2.Hidden = true;
                ConBFax1.Hidden = true;
                ConBFax2.Hidden = true;
                ConJobT1.Hidden = true;
                ConJobT2.Hidden = true;
                ConCom1.Hidden = true;
                ConCom2.Hidden = true;
                ConBPh1.Hidden = true;
                ConBPh2.Hidden = true;
                ConHPh1.Hidden = true;
                ConHPh2.Hidden = true;
                ConMPh1.Hidden = true;
                ConMPh2.Hidden = true;
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in VC.ECUI01");
            }
        }
        /// <summary>
        /// Updates the loading count footer label.
        /// </summary>
        public void UpdateLoadingCountFooterLabel()
        {
            // Shows the running number of rows loaded so far; it is queued after each row, so it
            // may read curMsgCount after later increments.
            FooterLabelText.StringValue = "Loading ( " + curMsgCount.ToString() + " )";
        }
        /// <summary>
        /// Updates the tot count footer label.
        /// </summary>
        public void UpdateTotCountFooterLabel()
        {
            try
            {
                // The final count after a load; a stopped load shows how many rows were loaded
                // before the stop.
                FooterLabelText.StringValue = "Items: " + curMsgCount.ToString();
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in VC.SFS01");
            }
        }
        /// <summary>
        /// Updates the zero count footer label.
        /// </summary>
        public void UpdateZeroCountFooterLabel()
        {
            try
            {
                // Used when the clicked folder reports no items.
                FooterLabelText.StringValue = "Items: 0";
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in VC.SFS01");
            }
        }
        /// <summary>
        /// Gets the selected items.
        /// </summary>
        /// <param name="node">The node.</param>
        public void GetSelectedItems(Node node)
        {
            // Walks the tree and collects checked store folders for export. State 2 is what this
            // method and DeleteNodes treat as checked. Each collected node is appended with its
            // root1, root2 and root3 to the parallel lists, and FullPath plus "/" plus root3
            // becomes its status name.
            try
            {
                // At the root, State 1 ends the walk at once and State 2 without children ends it
                // too; any other case descends into the children.
                if (node.FullName == "DesktopRoot")
                {
                    if (node.State == 1)
                    {
                        return;
                    }
                    else if (node.State == 2)
                    {
                        if (node.HasChildren == false)
                        {
                            return;
                        }
                    }
                }
                else
                {
                    // A non-root node with children is skipped with its whole subtree when State
                    // is 1; with State 2 it may be collected itself and the walk then continues
                    // into its children, so checked subfolders are collected as separate entries.
                    if (node.HasChildren == true)
                    {
                        if (node.State == 1)
                        {
                            return;
                        }
                        else if (node.State == 2)
                        {
                            if (node.itemFlag == 3)
                            {
                                // A folder that reports no messages is not collected, so it gets
                                // no status row.
                                if (node.EmailCount > 0)
                                {
                                    inputListFin.Add(node);
                                    inputListFinRoot1.Add(node.root1);
                                    inputListFinRoot2.Add(node.root2);
                                    inputListFinRoot3.Add(node.root3);
                                    // This name is what the status table and log show for the
                                    // folder.
                                    string oldOutPath = node.FullPath + "/" + node.root3;
                                    ExportedItemName.Add(oldOutPath);
                                }
                            }
                        }
                    }
                    else
                    {
                        // A leaf is collected under the same three conditions and ends the walk on
                        // that branch.
                        if (node.State == 2)
                        {
                            if (node.itemFlag == 3)
                            {
                                if (node.EmailCount > 0)
                                {
                                    inputListFin.Add(node);
                                    inputListFinRoot1.Add(node.root1);
                                    inputListFinRoot2.Add(node.root2);
                                    inputListFinRoot3.Add(node.root3);
                                    string oldOutPath = node.FullPath + "/" + node.root3;
                                    ExportedItemName.Add(oldOutPath);
                                }
                            }
                        }
                        return;
                    }
                }
                // Reached for the root and for non-root nodes with children whose State is not 1.
                foreach (Node nd in node.leaf)
                {
                    GetSelectedItems(nd);
                }
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in VC.GetSelectedItems func");
            }
        }

        /// <summary>
        /// Enables the stop button2.
        /// </summary>
        public void EnableStopButton2()
        {
            // Enables the status tab's Stop button; bkThreadSavingPst queues this at the start of
            // a run and OnExportComplete disables it again.
            Tab22StopButton.Enabled = true;
        }
        /// <summary>
        /// Disables the stop button2.
        /// </summary>
        public void DisableStopButton2()
        {
            Tab22StopButton.Enabled = false;
        }
        /// <summary>
        /// The b stop flag
        /// </summary>
        bool bStopFlag;
        /// <summary>
        /// Enables the stop button.
        /// </summary>
        public void EnableStopButton()
        {
            // The table loader's Stop button, enabled by DisplayMsgInTable when it starts and
            // disabled when it ends.
            StopButton.Enabled = true;
        }
        /// <summary>
        /// Disables the stop button.
        /// </summary>
        public void DisableStopButton()
        {
            StopButton.Enabled = false;
        }
        /// <summary>
        /// Displays the MSG in table.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="arg">The argument.</param>
        public void DisplayMsgInTable(object sender, DoWorkEventArgs arg)
        {
            // Enable stop button to stop operation
            try
            {
                // Runs on the BackgroundWorker started by TreeOutlineViewClick, with the clicked
                // Node as argument. It resolves the node's folder as the export does, titles the
                // columns by folder class, then reads the folder in batches of 50, adding one
                // Table row per message and queuing a table reload and footer update per row. At
                // the end it clears iTableThreadFlag and stopFlag.
                Node inputNode = (Node)arg.Argument;
                try
                {
                    // Button and spinner changes are queued to the main thread because this method
                    // runs on the worker.
                    BeginInvokeOnMainThread(() => { EnableStopButton(); return; });
                    BeginInvokeOnMainThread(() => { ShowProgressBar(); return; });
                }
                catch (Exception e)
                {
                    string otpt = string.Format("{0} exception caught", e);
                    Log.WriteErrorLog(" " + otpt + " in VC.DMIT01");
                }
                // get info like count, pst file and stuff to read contents
                curMsgCount = 0;
                // hack to make displaying pst files (Root folder item names are different)
                Aspose.Email.Storage.Pst.FolderInfo folderinfo = inputNode.PSfolderInfo;
                Aspose.Email.Storage.Pst.PersonalStorage pst = inputNode.pst;
                Aspose.Email.Storage.Pst.FolderInfo FullfolderinfoObj = inputNode.RootfolderInfo;
                int iItemCount = 0;
                Aspose.Email.Storage.Pst.FolderInfo FullfolderinfoObj1 = null;
                // Same folder resolution as bkThreadSavingPst, but without inner try blocks: a
                // failed lookup throws and ends the load through the outer handler, which clears
                // iTableThreadFlag.
                if (pst.RootFolder == FullfolderinfoObj)
                {
                    if (folderinfo == FullfolderinfoObj)
                    {
                        iItemCount = folderinfo.ContentCount;
                        FullfolderinfoObj1 = folderinfo;
                    }
                    else
                    {
                        FullfolderinfoObj1 = FullfolderinfoObj.GetSubFolder(folderinfo.DisplayName);
                        iItemCount = FullfolderinfoObj1.ContentCount;
                    }
                }
                else
                {
                    FullfolderinfoObj1 = FullfolderinfoObj.GetSubFolder(folderinfo.DisplayName);
                    iItemCount = FullfolderinfoObj1.ContentCount;
                }
                folderinfo = FullfolderinfoObj1;
                // An empty folder only shows "Items: 0", releases the flag and hides the spinner
                // and Stop button.
                if (iItemCount <= 0)
                {
                    BeginInvokeOnMainThread(() => { UpdateZeroCountFooterLabel(); return; });
                    iTableThreadFlag = 0;
                    BeginInvokeOnMainThread(() => { HideProgressBar(); return; });
                    BeginInvokeOnMainThread(() => { DisableStopButton(); return; });
                    return;
                }
                // Batches of 50 as in the export; for 7 items batchSize becomes 7 and one read
                // covers the folder.
                int start = 0, batchSize = 50;
                if (batchSize > iItemCount)
                {
                    batchSize = iItemCount;
                }
                // Suitable output for mail client table depending on types (contact/apoointment/mail)
                if (folderinfo.ContainerClass == "IPF.Contact")
                {
                    // Contact folders title the columns Contact Name and Email, appointments
                    // Sender and To, all others From and To; ChangeColumnName touches the table,
                    // so it runs on the main thread.
                    BeginInvokeOnMainThread(() => ChangeColumnName("Contact Name", "Email"));
                }
                else if (folderinfo.ContainerClass == "IPF.Appointment")
                {
                    BeginInvokeOnMainThread(() => ChangeColumnName("Sender", "To"));
                }
                else
                {
                    BeginInvokeOnMainThread(() => ChangeColumnName("From", "To"));
                }

                // repear from start of each item to end of item by reading 50 msgs at a time on memory
                while (true)
                {
                    // stopflag is on exit
                    if (stopFlag == 1)
                    {
                        break;
                    }
                    if (start >= iItemCount)
                    {
                        break;
                    }
                    try
                    {
                        Aspose.Email.Storage.Pst.MessageInfoCollection msgs = null;
                        try
                        {
                            // A failed read leaves msgs null and ends the load.
                            msgs = folderinfo.GetContents(start, batchSize);
                        }
                        catch (Exception e)
                        {
                            string otpt = string.Format("{0} exception caught", e);
                            Log.WriteErrorLog(" " + otpt + " VC.DMIT01");
                            if (msgs == null)
                            {
                                break;
                            }
                        }
                        foreach (Aspose.Email.Storage.Pst.MessageInfo item in msgs)
                        {
                            if (stopFlag == 1)
                            {
                                break;
                            }
                            try
                            {
                                Aspose.Email.Mapi.MapiMessage msg = null;
                                Aspose.Email.Mapi.MailConversionOptions options = null;
                                Aspose.Email.MailMessage mm = null;
                                try
                                {
                                    // A message that fails extraction or conversion is skipped
                                    // without a row or a count.
                                    msg = pst.ExtractMessage(item);
                                    options = new Aspose.Email.Mapi.MailConversionOptions();
                                    options.ConvertAsTnef = false;

                                    mm = msg.ToMailMessage(options);
                                    string attachmentCheck = "false";
                                    // The first value is the text "true" or "false" for whether
                                    // the message has attachments.
                                    if (msg.Attachments.Count > 0)
                                    {
                                        attachmentCheck = "true";
                                    }
                                    // Contact rows carry only the display name, appointment rows
                                    // leave both date values blank, and mail rows show the header
                                    // date and the delivery time. Each row also keeps the folder
                                    // and the MapiMessage that TableViewClick reads.
                                    if (folderinfo.ContainerClass == "IPF.Contact")
                                    {
                                        tableDataSourceObj.TableList.Add(new Table(attachmentCheck, msg.DisplayName, "  ", "  ", "  ", "  ", folderinfo, msg));
                                    }
                                    else if (folderinfo.ContainerClass == "IPF.Appointment")
                                    {
                                        tableDataSourceObj.TableList.Add(new Table(attachmentCheck, mm.From.ToString(), mm.To.ToString(), mm.Subject, "  ", "  ", folderinfo, msg));
                                    }
                                    else
                                    {
                                        tableDataSourceObj.TableList.Add(new Table(attachmentCheck, mm.From.ToString(), mm.To.ToString(), mm.Subject, mm.Date.ToString(), msg.DeliveryTime.ToString(), folderinfo, msg));
                                    }

                                    // A full table reload is queued per message, so the table
                                    // grows as rows arrive.
                                    BeginInvokeOnMainThread(() => RefreshTable());
                                    // curMsgCount rises after the row is added, and the footer
                                    // update reads it later on the main thread.
                                    curMsgCount++;
                                    BeginInvokeOnMainThread(() => UpdateLoadingCountFooterLabel());
                                }
                                catch (Exception e)
                                {
                                    string otpt = string.Format("{0} exception caught", e);
                                    Log.WriteErrorLog(" " + otpt + " VC.DMIT02");
                                    continue;
                                }
                            }
                            catch (Exception e)
                            {
                                string otpt = string.Format("{0} exception caught", e);
                                Log.WriteErrorLog(" " + otpt + " VC.DMIT03");
                            }
                        }
                        if (stopFlag == 1)
                        {
                            break;
                        }
                    }
                    catch (Exception e)
                    {
                        string otpt = string.Format("{0} exception caught", e);
                        Log.WriteErrorLog(" " + otpt + " VC.DMIT04");
                    }

                    start = start + batchSize;

                }

                // Reached after the last batch or a stop; both flags are cleared so
                // TreeOutlineViewClick can start the next load and a later Stop starts fresh.
                iTableThreadFlag = 0;
                stopFlag = 0;
                BeginInvokeOnMainThread(() => UpdateTotCountFooterLabel());
                BeginInvokeOnMainThread(() => HideProgressBar());
                BeginInvokeOnMainThread(() => DisableStopButton());

            }
            catch (Exception e)
            {
                // On an unexpected error the flag is cleared so the next click can load, and the
                // spinner, Stop button and footer are reset.
                iTableThreadFlag = 0;
                BeginInvokeOnMainThread(() => { HideProgressBar(); return; });
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in VC.DMIT05");
                BeginInvokeOnMainThread(() => { DisableStopButton(); return; });
                BeginInvokeOnMainThread(() => { ResetFooterStatus(); return; });

            }
        }
        /// <summary>
        /// Changes the name of the column.
        /// </summary>
        /// <param name="name1">The name1.</param>
        /// <param name="name2">The name2.</param>
        public void ChangeColumnName(string name1, string name2)
        {
            // Retitles the second and third columns and leaves the first alone; a table with fewer
            // than three columns makes the indexing throw.
            NSTableColumn[] aItems = RPaneTable.TableColumns();
            aItems[1].Title = name1;
            aItems[2].Title = name2;
        }
        /// <summary>
        /// Refreshes the table.
        /// </summary>
        public void RefreshTable()
        {
            try
            {
                // Reassigns the data source and a new delegate before reloading; DisplayMsgInTable
                // queues this for every row.
                RPaneTable.DataSource = tableDataSourceObj;
                RPaneTable.Delegate = new TableDelegate(tableDataSourceObj);
                RPaneTable.ReloadData();
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in VC.RT01");
            }
        }
        /// <summary>
        /// Shows the last line in table.
        /// </summary>
        public void ShowLastLineInTable()
        {
            try
            {
                // Scrolls to the last row and shows the row count; with an empty table the index
                // is -1.
                RPaneTable.ScrollRowToVisible(tableDataSourceObj.TableList.Count - 1);
                FooterLabelText.StringValue = "Items: " + tableDataSourceObj.TableList.Count.ToString();
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in VC.SLLIT01");
            }
        }
        /// <summary>
        /// Shows the exit DLG.
        /// </summary>
        public void ShowExitDlg()
        {
        }

        /// <summary>
        /// Removes the item.
        /// </summary>
        /// <param name="sender">The sender.</param>
        [Action("RemoveItem:")]
        public void RemoveItem(NSObject sender)
        {
            // Removes the checked nodes from the tree and their paths from inputList, then
            // unchecks every node and reloads the outline. DeleteNodes removes a node as it finds
            // it and sets deleteFlag when it does, so the loop walks the tree again from the root
            // until a whole walk removes nothing.
            try
            {
                //Apply delete for every deleted node
                removeFlag = 0;
                // deleteFlag starts at 1 only to enter the loop; each pass clears it before
                // walking.
                deleteFlag = 1;
                while (deleteFlag == 1)
                {
                    deleteFlag = 0;
                    DeleteNodes(nodeTree);
                }
                // If nothing is selected , show alert
                if (removeFlag == 0)
                {
                    // removeFlag still 0 means no node was checked during any walk.
                    var nothingSelectedDlg = new NSAlert()
                    {
                        AlertStyle = NSAlertStyle.Warning,
                        Icon = NSImage.ImageNamed(NSImageName.Caution),
                        InformativeText = "Please select onr or more items to remove.",
                        MessageText = "No Selection"

                    };
                    nothingSelectedDlg.RunModal();
                }
                //Reset flags once removed
                ResetNodes(nodeTree);
                // Unchecking happens after the removals, so checked nodes that were not removed
                // become unchecked too.
                RefreshTree();
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in VC.TOVC01");
            }
        }
        /// <summary>
        /// Resets the footer status.
        /// </summary>
        public void ResetFooterStatus()
        {
            try
            {
                FooterLabelText.StringValue = " ";
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in VC.RFS01");
            }
        }

        /// <summary>
        /// Deletes the nodes.
        /// </summary>
        /// <param name="node">The node.</param>
        public void DeleteNodes(Node node)
        {
            // removeFlag rises once for a checked node and again for each checked sibling, so any
            // checked node makes it non-zero; callers only test it against 0.
            try
            {
                if (node.State == 2)
                {
                    removeFlag++;
                    // The node whose FullName is "DesktopRoot" is not removed, even when checked;
                    // its children are still visited.
                    if (node.FullName != "DesktopRoot")
                    {
                        int indexFoundNode = 0;
                        if (removeList.Count > 0) { removeList.Clear(); }
                        // indexFoundNode counts positions in the parent's leaf list and is then
                        // used to remove from the parent's NodeList, so the code relies on both
                        // listing the children in the same order.
                        foreach (Node nd1 in node.Parent.leaf)
                        {
                            if (nd1.State == 2)
                            {
                                removeFlag++;
                                // A node is removed only when a checked sibling has its Name and
                                // its own checkBoxFlag is 1; a checked node with another
                                // checkBoxFlag stays.
                                if (node.Name == nd1.Name && node.checkBoxFlag == 1)
                                {
                                    // If the removed node is the folder whose items are on screen,
                                    // the table, preview and footer are cleared first.
                                    if (node.Name == curSelectedRowName)
                                    {
                                        tableDataSourceObj.TableList.Clear();
                                        ResetMailDetails();
                                        RPaneTable.ReloadData();
                                        ResetFooterStatus();
                                    }
                                    // RemoveItemFromInputList is given FullName; when that equals
                                    // the added path, the file or folder can be added again later.
                                    RemoveItemFromInputList(node.FullName);
                                    // deleteFlag asks RemoveItem for another full walk, and the
                                    // break stops reading the parent's list right after it
                                    // changed.
                                    node.Parent.NodeList.RemoveAt(indexFoundNode);
                                    deleteFlag = 1;
                                    RefreshTree();
                                    break;

                                }
                            }
                            indexFoundNode++;
                        }
                    }
                }
                // Children are visited after the node itself, including the children of a node
                // just removed.
                if (node.HasChildren == true)
                {
                    foreach (Node node1 in node.leaf)
                    {
                        DeleteNodes(node1);
                    }
                }
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in VC.DN01");
            }
        }
        /// <summary>
        /// Resets the nodes.
        /// </summary>
        /// <param name="node">The node.</param>
        public void ResetNodes(Node node)
        {
            try
            {
                // Unchecks node and every descendant by setting State to 1.
                node.State = 1;
                if (node.HasChildren == true)
                {
                    foreach (Node node1 in node.leaf)
                    {
                        ResetNodes(node1);
                    }
                }
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in VC.RN01");
            }
        }

        /// <summary>
        /// Shows the status.
        /// </summary>
        /// <param name="text">The text.</param>
        public void ShowStatus(string text)
        {
            StatusText.StringValue = text;
        }
        /// <summary>
        /// Hides the status.
        /// </summary>
        /// <param name="text">The text.</param>
        public void HideStatus(string text)
        {
            StatusText.StringValue = "";
        }
        /// <summary>
        /// Shows the progress bar.
        /// </summary>
        public void ShowProgressBar()
        {
            try
            {
                // The spinner is started here and stopped by HideProgressBar; worker threads queue
                // both through BeginInvokeOnMainThread.
                WaitCursor.StartAnimation(this);
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in VC.SPB01");
            }
        }
        /// <summary>
        /// Hides the progress bar.
        /// </summary>
        public void HideProgressBar()
        {
            try
            {
                // Stops the spinner that ShowProgressBar started.
                WaitCursor.StopAnimation(this);
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in VC.HPB01");
            }
        }

        /// <summary>
        /// Sets the title of the window.
        /// </summary>
        /// <param name="strTitle">The string title.</param>
        public void SetWindowTitle(String strTitle)
        {
            try
            {
                // Any exception while setting the title is only logged.
                View.Window.Title = strTitle;
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in VC.SetWindowTitle func");
            }
        }
        /// <summary>
        /// Reads the entry from configuration file.
        /// </summary>
        /// <param name="strFileName">Name of the string file.</param>
        /// <param name="strDataToRead">The string data to read.</param>
        /// <returns>System.String.</returns>
        public string ReadEntryFromConfigFile(string strFileName, string strDataToRead)
        {
            // Reads a key from an encrypted config file: each line is decrypted with
            // Security.Decrypt and a fixed key constant, and the first line containing
            // strDataToRead gives the text after its first strDataToRead.Length characters.
            // Example: a decrypted line "PType:2" with key "PType:" returns "2". A missing file
            // returns "1", a read or decrypt error shows an alert and returns "1", and no matching
            // line returns an empty string.
            string strReturn = "";
            try
            {
                // CONFIGFILEPATH must already be set, as ViewWillAppear does before its first
                // call.
                string strPath = CONFIGFILEPATH + "/" + strFileName;
                string line;
                if (System.IO.File.Exists(strPath) == false)
                {
                    return "1";
                }
                // The file is opened read-only and read line by line until a match.
                System.IO.StreamReader file = new System.IO.StreamReader(new System.IO.FileStream(strPath, System.IO.FileMode.Open, System.IO.FileAccess.Read));
                while ((line = file.ReadLine()) != null)
                {
                    string temp1 = Security.Decrypt(line, Constants.ENC_DEC_KEY);
                    // Contains finds the key anywhere, but the value is cut from the line's start,
                    // so the key is expected at the beginning of the line.
                    if (temp1.Contains(strDataToRead))
                    {
                        strReturn = temp1.Substring(strDataToRead.Length);
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in RConfig");
                // The alert is shown on whatever thread calls this method; the callers here run on
                // the main thread.
                var fileError = new NSAlert()
                {
                    AlertStyle = NSAlertStyle.Warning,
                    MessageText = "ErrorCode008: Error in reading product config file. ",
                    Icon = NSImage.ImageNamed(NSImageName.Caution),
                };
                fileError.RunModal();
                strReturn = "1";
            }
            return (strReturn);
        }
        /// <summary>
        /// Hides the x button.
        /// </summary>
        public void HideXButton()
        {
            // Hides the close button for the length of an export, from FromSaveDlg until a
            // completion dialog.
            View.Window.StandardWindowButton(NSWindowButton.CloseButton).Hidden = true;
        }
        /// <summary>
        /// Shows the x button.
        /// </summary>
        public void ShowXButton()
        {
            // Shows the close button again when an export ends.
            View.Window.StandardWindowButton(NSWindowButton.CloseButton).Hidden = false;
        }

        /// <summary>
        /// Called when the export completes.
        /// </summary>
        public void OnExportComplete()
        {
            // Runs on the main thread when bkThreadSavingPst ends, including after a stop or the
            // trial cap. It restores the close button, disables the status Stop button, reports
            // aborted or complete by bStopFlag, adds a trial notice for product type "1", opens
            // the log on "Ok" and then opens the destination folder.
            try
            {
                // Display x button , Stop ,Cancel , Ok
                ShowXButton();
                NSAlert resultDlg;
                try
                {
                    Tab22StopButton.Enabled = false;
                    DisableStopButton2();
                }
                catch (Exception e)
                {
                    string otpt = string.Format("{0} exception caught", e);
                    Log.WriteErrorLog(" " + otpt + " in VC.OEC0101");
                }
                // The message depends only on bStopFlag, so a run ended by the trial cap reports
                // completion.
                if (bStopFlag)
                {
                    resultDlg = new NSAlert()
                    {
                        AlertStyle = NSAlertStyle.Informational,
                        InformativeText = "PST file conversion is aborted. Please check destination folder " + Constants.savingDestPath,
                        Icon = NSImage.ImageNamed(NSImageName.Caution),
                        MessageText = "Conversion Aborted",

                    };
                }
                else
                {
                    resultDlg = new NSAlert()
                    {
                        AlertStyle = NSAlertStyle.Informational,
                        InformativeText = "PST file conversion is completed successfully. Please check destination folder " + Constants.savingDestPath,
                        Icon = NSImage.ImageNamed(NSImageName.InfoFreestanding),
                        MessageText = "Conversion Complete",

                    };
                }
                resultDlg.AddButton("Ok");
                resultDlg.AddButton("Cancel");
                // The button choice is read before the trial notice, which appears whichever
                // button was pressed.
                var res = resultDlg.RunModal();
                // Only product type "1" shows the trial notice, matching the 25-message cap in the
                // export.
                if (strProductType == "1")
                {
                    var fileInTrail = new NSAlert()
                    {
                        AlertStyle = NSAlertStyle.Informational,
                        InformativeText = "This will convert first 25 items in trial edition. Purchase licensed edition for converting all data.",
                        Icon = NSImage.ImageNamed(NSImageName.InfoFreestanding),
                        MessageText = "Trial version"

                    };
                    fileInTrail.RunModal();
                }
                // Open the report when Ok is pressed.
                if (res == 1000)
                {
                    // "Ok" opens SavingLog.txt from the report folder on the Desktop.
                    string outputdir = Environment.GetFolderPath(Environment.SpecialFolder.Desktop); // Let's get the output directory
                    outputdir += "/TalsaTix/PSTSplitter/SavingLog.txt";
                    try
                    {
                        Process.Start(outputdir);
                    }
                    catch (Exception e)
                    {
                        string otpt = string.Format("{0} exception caught", e);
                        Log.WriteErrorLog(" " + otpt + " in OEC01");
                    }
                }
                try
                {
                    // The destination folder is opened whichever button was pressed;
                    // Constants.savingDestPath includes the run's subfolder added in FromSaveDlg.
                    Process.Start(Constants.savingDestPath);
                }
                catch (Exception e)
                {
                    string otpt = string.Format("{0} exception caught", e);
                    Log.WriteErrorLog(" " + otpt + " in OEC02");
                }
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in OEC03");
            }
        }
        /// <summary>
        /// Called when the export ends on an error.
        /// </summary>
        public void OnExportCompleteInCaseOfError()
        {
            // Same flow as OnExportComplete for a run that ended in an exception: close button
            // back, a fixed abort message, the trial notice for type "1", the log on "Ok", then
            // the destination folder.
            try
            {
                ShowXButton();
                var resultDlg = new NSAlert()
                {
                    AlertStyle = NSAlertStyle.Informational,
                    InformativeText = "PST file conversion is not complete due to some error. Please check destination folder " + Constants.savingDestPath,
                    Icon = NSImage.ImageNamed(NSImageName.Caution),
                    MessageText = "Aborted",

                };
                resultDlg.AddButton("Ok");
                resultDlg.AddButton("Cancel");
                var res = resultDlg.RunModal();
                if (strProductType == "1")
                {
                    var fileInTrail = new NSAlert()
                    {
                        AlertStyle = NSAlertStyle.Informational,
                        InformativeText = "This will convert first 25 items in trial edition. Purchase licensed edition for converting all data.",
                        Icon = NSImage.ImageNamed(NSImageName.InfoFreestanding),
                        MessageText = "Trial version"

                    };
                    fileInTrail.RunModal();
                }
                // Open the report when Ok is pressed.
                if (res == 1000)
                {
                    string outputdir = Environment.GetFolderPath(Environment.SpecialFolder.Desktop); // Let's get the output directory
                    outputdir += "/TalsaTix/PSTSplitter/SavingLog.txt";
                    try
                    {
                        Process.Start(outputdir);
                    }
                    catch (Exception e)
                    {
                        string otpt = string.Format("{0} exception caught", e);
                        Log.WriteErrorLog(" " + otpt + " in OECICOE01");
                    }
                }
                try
                {
                    Process.Start(Constants.savingDestPath);
                }
                catch (Exception e)
                {
                    string otpt = string.Format("{0} exception caught", e);
                    Log.WriteErrorLog(" " + otpt + " in OECICOE02");
                }
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in OECICOE03");
            }
        }
        /// <summary>
        /// Posts the activation.
        /// </summary>
        public void PostActivation()
        {

            // Rereads the product type from the config file and retitles the window: "2" gives the
            // standard title and any other value the demo title. The new strProductType also
            // decides whether the next export applies the 25-message cap.
            strProductType = ReadEntryFromConfigFile(Constants.CONFIGFILE, "PType:");
            if (strProductType == "2")
            {
                try
                {
                    SetWindowTitle(Constants.STANDARD_PRODUCTNAME);
                }
                catch (Exception e)
                {
                    string otpt = string.Format("{0} exception caught", e);
                    Log.WriteErrorLog(" " + otpt + " in VC.PA01");
                }
            }
            else
            {
                try
                {
                    SetWindowTitle(Constants.PRODUCTNAMEDEMO);
                }
                catch (Exception e)
                {
                    string otpt = string.Format("{0} exception caught", e);
                    Log.WriteErrorLog(" " + otpt + " in VC.PA02");
                }
            }
        }
    }
}
