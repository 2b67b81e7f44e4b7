using System;
using System.Collections.Generic;
using AppKit;

namespace PSTSplitter
{
    /// <summary>
    /// Class Table: one row of the message table, with the folder and the message it shows.
    /// </summary>
    public class Table
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Table" /> class.
        /// </summary>
        /// <param name="first">The attachment flag.</param>
        /// <param name="second">From.</param>
        /// <param name="third">To.</param>
        /// <param name="forth">The subject.</param>
        /// <param name="fifth">The date.</param>
        /// <param name="sixth">The received date.</param>
        /// <param name="seventh">The folder.</param>
        /// <param name="eighth">The message.</param>
        public Table(string first, string second, string third, string forth, string fifth, string sixth, Aspose.Email.Storage.Pst.FolderInfo seventh, Aspose.Email.Mapi.MapiMessage eighth)
        {
            FirstColumn = first;
            SecondColumn = second;
            ThirdColumn = third;
            ForthColumn = forth;
            FifthColumn = fifth;
            SixthColumn = sixth;
            SeventhColumn = seventh;
            EightColumn = eighth;
        }

        public string FirstColumn { get; set; }

        public string SecondColumn { get; set; }

        public string ThirdColumn { get; set; }

        public string ForthColumn { get; set; }

        public string FifthColumn { get; set; }

        public string SixthColumn { get; set; }

        public Aspose.Email.Storage.Pst.FolderInfo SeventhColumn { get; set; }

        public Aspose.Email.Mapi.MapiMessage EightColumn { get; set; }
    }

    /// <summary>
    /// Class TableDataSource: the rows of the message table.
    /// Implements the <see cref="AppKit.NSTableViewDataSource" />
    /// </summary>
    /// <seealso cref="AppKit.NSTableViewDataSource" />
    public class TableDataSource : NSTableViewDataSource
    {
        /// <summary>
        /// The table list
        /// </summary>
        public List<Table> TableList = new List<Table>();

        public override nint GetRowCount(NSTableView tableView)
        {
            return TableList.Count;
        }
    }
}
