using System;
using System.Collections.Generic;
using AppKit;

namespace PSTSplitter
{
    /// <summary>
    /// Class Tab22Table: one row of the export status table.
    /// </summary>
    public class Tab22Table
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Tab22Table" /> class.
        /// </summary>
        /// <param name="name">The folder path.</param>
        /// <param name="total">The item count.</param>
        /// <param name="exported">The exported item count.</param>
        /// <param name="status">The status.</param>
        public Tab22Table(string name, string total, string exported, string status)
        {
            Name = name;
            Total = total;
            Exported = exported;
            Status = status;
        }

        public string Name { get; set; }

        public string Total { get; set; }

        public string Exported { get; set; }

        public string Status { get; set; }
    }

    /// <summary>
    /// Class Tab22TableDataSource: the rows of the export status table.
    /// Implements the <see cref="AppKit.NSTableViewDataSource" />
    /// </summary>
    /// <seealso cref="AppKit.NSTableViewDataSource" />
    public class Tab22TableDataSource : NSTableViewDataSource
    {
        /// <summary>
        /// The tab22 table list
        /// </summary>
        public List<Tab22Table> Tab22TableList = new List<Tab22Table>();

        public override nint GetRowCount(NSTableView tableView)
        {
            return Tab22TableList.Count;
        }
    }
}
