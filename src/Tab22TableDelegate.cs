using System;
using AppKit;

namespace PSTSplitter
{
    /// <summary>
    /// Class Tab22TableDelegate: the text of each cell of the export status table, by the
    /// storyboard's column identifiers Tab22TableColumn1 to Tab22TableColumn4.
    /// Implements the <see cref="AppKit.NSTableViewDelegate" />
    /// </summary>
    /// <seealso cref="AppKit.NSTableViewDelegate" />
    public class Tab22TableDelegate : NSTableViewDelegate
    {
        /// <summary>
        /// The data source
        /// </summary>
        Tab22TableDataSource dataSource;

        /// <summary>
        /// Initializes a new instance of the <see cref="Tab22TableDelegate" /> class.
        /// </summary>
        /// <param name="dataSource">The data source.</param>
        public Tab22TableDelegate(Tab22TableDataSource dataSource)
        {
            this.dataSource = dataSource;
        }

        public override NSView GetViewForItem(NSTableView tableView, NSTableColumn tableColumn, nint row)
        {
            NSTextField textField = new NSTextField();
            try
            {
                Tab22Table item = dataSource.Tab22TableList[(int)row];
                switch (tableColumn.Identifier)
                {
                    case "Tab22TableColumn1":
                        textField.StringValue = item.Name;
                        break;
                    case "Tab22TableColumn2":
                        textField.StringValue = item.Total;
                        break;
                    case "Tab22TableColumn3":
                        textField.StringValue = item.Exported;
                        break;
                    case "Tab22TableColumn4":
                        textField.StringValue = item.Status;
                        break;
                }
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in T22D.GVFI01");
            }
            return textField;
        }
    }
}
