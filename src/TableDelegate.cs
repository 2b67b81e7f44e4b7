using System;
using AppKit;

namespace PSTSplitter
{
    /// <summary>
    /// Class TableDelegate: the text of each cell of the message table, by the storyboard's
    /// column identifiers Col1 to Col6.
    /// Implements the <see cref="AppKit.NSTableViewDelegate" />
    /// </summary>
    /// <seealso cref="AppKit.NSTableViewDelegate" />
    public class TableDelegate : NSTableViewDelegate
    {
        /// <summary>
        /// The data source
        /// </summary>
        TableDataSource dataSource;

        /// <summary>
        /// Initializes a new instance of the <see cref="TableDelegate" /> class.
        /// </summary>
        /// <param name="dataSource">The data source.</param>
        public TableDelegate(TableDataSource dataSource)
        {
            this.dataSource = dataSource;
        }

        public override NSView GetViewForItem(NSTableView tableView, NSTableColumn tableColumn, nint row)
        {
            NSTextField textField = new NSTextField();
            try
            {
                Table item = dataSource.TableList[(int)row];
                switch (tableColumn.Identifier)
                {
                    case "Col1":
                        textField.StringValue = item.FirstColumn;
                        break;
                    case "Col2":
                        textField.StringValue = item.SecondColumn;
                        break;
                    case "Col3":
                        textField.StringValue = item.ThirdColumn;
                        break;
                    case "Col4":
                        textField.StringValue = item.ForthColumn;
                        break;
                    case "Col5":
                        textField.StringValue = item.FifthColumn;
                        break;
                    case "Col6":
                        textField.StringValue = item.SixthColumn;
                        break;
                }
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in TBD.GVFI01");
            }
            return textField;
        }
    }
}
