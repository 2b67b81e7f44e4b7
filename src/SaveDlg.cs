/*
 * Works as the options sheet behind the split. BrowseClick fills the destination field from a
 * folder picker. OkClick stops if the destination is blank; otherwise it copies every control's
 * state into the static fields of Constants, posts the "From SaveDlg" notification and then closes
 * the sheet through CancelClick. The Constants fields are the only state shared with the rest of
 * the program, and they are all written before the notification goes out, so whatever observes it
 * reads the new values. Each step logs its own exception with a short tag and goes on.
 */
using System;
using System.Collections.Generic;
using AppKit;
using Foundation;

namespace PSTSplitter
{
    /// <summary>
    /// Class SaveDlg: the split options sheet. OK writes the destination and the filters into
    /// Constants and posts "From SaveDlg", which starts the split in ViewController.
    /// Implements the <see cref="AppKit.NSViewController" />
    /// </summary>
    /// <seealso cref="AppKit.NSViewController" />
    [Register("SaveDlg")]
    public class SaveDlg : NSViewController
    {
        /// <summary>
        /// Each outlet is filled from the storyboard. Only DestPath is written by this class (in
        /// BrowseClick); OkClick reads all the others.
        /// </summary>
        [Outlet]
        NSTextField DestPath { get; set; }
        [Outlet]
        NSButton filterCheck { get; set; }
        [Outlet]
        NSButton Check1 { get; set; }
        [Outlet]
        NSTextField Check1Text { get; set; }
        [Outlet]
        NSButton Check2 { get; set; }
        [Outlet]
        NSTextField Check2Text { get; set; }
        [Outlet]
        NSButton Check3 { get; set; }
        [Outlet]
        NSTextField Check3Text { get; set; }
        [Outlet]
        NSButton Check4 { get; set; }
        [Outlet]
        NSTextField Check4Size { get; set; }
        [Outlet]
        NSPopUpButton Check4SizeType { get; set; }
        [Outlet]
        NSButton Check5 { get; set; }
        [Outlet]
        NSDatePicker Check3SD { get; set; }
        [Outlet]
        NSDatePicker Check3ED { get; set; }
        [Outlet]
        NSButton Check6 { get; set; }
        [Outlet]
        NSButton Check61 { get; set; }
        [Outlet]
        NSButton Check62 { get; set; }
        [Outlet]
        NSButton Check621 { get; set; }
        [Outlet]
        NSButton Check622 { get; set; }
        [Outlet]
        NSButton Check623 { get; set; }
        [Outlet]
        NSButton Check624 { get; set; }
        [Outlet]
        NSTextField extStr { get; set; }
        [Outlet]
        NSButton Check63 { get; set; }
        [Outlet]
        NSTextField Check63Size1 { get; set; }
        [Outlet]
        NSPopUpButton Check63SizeType1 { get; set; }
        [Outlet]
        NSTextField Check63Size2 { get; set; }
        [Outlet]
        NSPopUpButton Check63SizeType2 { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SaveDlg" /> class.
        /// </summary>
        /// <param name="handle">The handle.</param>
        public SaveDlg(IntPtr handle) : base(handle)
        {
        }

        /// <summary>
        /// Chooses the destination folder.
        /// </summary>
        /// <param name="sender">The sender.</param>
        [Action("BrowseClick:")]
        void BrowseClick(NSObject sender)
        {
            try
            {
                // The panel is set to return exactly one directory and no files.
                NSOpenPanel dlg = NSOpenPanel.OpenPanel;
                dlg.CanChooseFiles = false;
                dlg.CanChooseDirectories = true;
                dlg.AllowsMultipleSelection = false;
                // A result of 1 means the user confirmed. Cancelling leaves the field's current
                // text unchanged.
                if (dlg.RunModal() == 1)
                {
                    // Multiple selection is off, so Urls holds a single entry. Path gives the
                    // plain file-system path without the URL scheme.
                    DestPath.StringValue = dlg.Urls[0].Path;
                }
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in SD.BC01");
            }
        }

        /// <summary>
        /// Writes the options into Constants and starts the split; an empty destination is asked
        /// for again.
        /// </summary>
        /// <param name="sender">The sender.</param>
        [Action("OkClick:")]
        void OkClick(NSObject sender)
        {
            try
            {
                // A value of only spaces trims to length 0 and counts as missing. The method
                // returns before any Constants field is touched, and the sheet stays open.
                if (DestPath.StringValue.Trim().Length <= 0)
                {
                    var noDestination = new NSAlert()
                    {
                        AlertStyle = NSAlertStyle.Warning,
                        Icon = NSImage.ImageNamed(NSImageName.Caution),
                        InformativeText = "Please select the destination folder.",
                        MessageText = "Destination Missing"
                    };
                    noDestination.RunModal();
                    return;
                }
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in SD.OC01");
                // An error here also returns early, so nothing is written and no notification is
                // posted.
                return;
            }
            try
            {
                // For example, " /Users/me/Out/ " is stored as "/Users/me/Out".
                Constants.savingDestPath = DestPath.StringValue.Trim().TrimEnd('/');
                Constants.filterCheck = filterCheck.State == NSCellStateValue.On;
                Constants.Check1 = IsOn(Check1);
                Constants.Check1Text = Check1Text.StringValue;
                Constants.Check2 = IsOn(Check2);
                Constants.Check2Text = Check2Text.StringValue;
                // A fresh list is made on each OK, so addresses from an earlier run do not pile
                // up.
                Constants.ToList = new List<string>();
                foreach (string address in Check2Text.StringValue.Split(new char[] { ';', ',' }))
                {
                    if (address.Trim().Length > 0)
                    {
                        Constants.ToList.Add(address.Trim());
                    }
                }
                Constants.Check3 = IsOn(Check3);
                Constants.Check3Text = Check3Text.StringValue;
                Constants.Check4 = IsOn(Check4);
                // The size text becomes 0 when it cannot be parsed. The popup's selected index is
                // stored as the unit code, so the item order must match 0 Bytes, 1 KB, 2 MB; with
                // nothing selected the index is -1.
                Constants.Check4SizeDouble = ReadSize(Check4Size);
                Constants.Check4SizeType = (int)Check4SizeType.IndexOfSelectedItem;
                Constants.Check5 = IsOn(Check5);
                // Both picker values are stored as they are, and nothing here checks that the
                // start comes before the end.
                Constants.Check3SD = (DateTime)Check3SD.DateValue;
                Constants.Check3ED = (DateTime)Check3ED.DateValue;
                Constants.Check6 = IsOn(Check6);
                Constants.Check61 = IsOn(Check61);
                Constants.Check62 = IsOn(Check62);
                Constants.Check621 = IsOn(Check621);
                Constants.Check622 = IsOn(Check622);
                Constants.Check623 = IsOn(Check623);
                Constants.Check624 = IsOn(Check624);
                Constants.extStr = extStr.StringValue;
                Constants.Check63 = IsOn(Check63);
                // The attachment size range has two limits, and each limit has its own unit popup.
                Constants.Check63SizeDoubleAtt1 = ReadSize(Check63Size1);
                Constants.Check63SizeTypeAtt1 = (int)Check63SizeType1.IndexOfSelectedItem;
                Constants.Check63SizeDoubleAtt2 = ReadSize(Check63Size2);
                Constants.Check63SizeTypeAtt2 = (int)Check63SizeType2.IndexOfSelectedItem;
            }
            catch (Exception e)
            {
                // If a step fails here, the fields written before it keep their new values, and
                // the notification below is still posted.
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in SD.OC02");
            }
            try
            {
                // The notification carries no object. Observers read everything from Constants.
                NSNotificationCenter.DefaultCenter.PostNotificationName("From SaveDlg", null);
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in SD.OC03");
            }
            // OK shares the closing step with Cancel, so the sheet closes after the notification
            // even if a step above failed.
            CancelClick(sender);
        }

        /// <summary>
        /// Closes the sheet.
        /// </summary>
        /// <param name="sender">The sender.</param>
        [Action("CancelClick:")]
        void CancelClick(NSObject sender)
        {
            try
            {
                // The sheet is dismissed through the controller that presented it.
                PresentingViewController.DismissViewController(this);
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in SD.CC01");
            }
        }

        /// <summary>
        /// 1 for a checked checkbox, else 0, as the export reads its filters.
        /// </summary>
        /// <param name="checkBox">The check box.</param>
        /// <returns>System.Int32.</returns>
        static int IsOn(NSButton checkBox)
        {
            // A checkbox in the mixed state counts as 0, the same as off.
            return checkBox.State == NSCellStateValue.On ? 1 : 0;
        }

        /// <summary>
        /// The number in the field, or 0 where there is none.
        /// </summary>
        /// <param name="field">The field.</param>
        /// <returns>System.Double.</returns>
        static double ReadSize(NSTextField field)
        {
            double size;
            // TryParse follows the current culture. So "2.5" gives 2.5 where "." is the decimal
            // separator, while empty or non-numeric text falls through to 0.
            if (double.TryParse(field.StringValue, out size))
            {
                return size;
            }
            return 0;
        }
    }
}
