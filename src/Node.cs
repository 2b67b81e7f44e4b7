using System;
using System.Collections.Generic;
using Foundation;

namespace PSTSplitter
{
    /// <summary>
    /// Class Node: one row of the tree of mail stores.
    /// itemFlag is 0 for the "Desktop" root, 1 for a directory, 2 for a store file and 3 for a
    /// mailbox folder. State is 1 unchecked, 2 checked and 3 partly checked.
    /// Implements the <see cref="Foundation.NSObject" />
    /// </summary>
    /// <seealso cref="Foundation.NSObject" />
    public class Node : NSObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Node" /> class.
        /// </summary>
        /// <param name="Name">The name shown in the tree.</param>
        /// <param name="FullName">The full name.</param>
        /// <param name="FullPath">The path of the store file.</param>
        /// <param name="root1">The output directory name.</param>
        /// <param name="root2">The output file name.</param>
        /// <param name="root3">The folder path inside the store.</param>
        /// <param name="itemFlag">The item flag.</param>
        /// <param name="checkBoxFlag">1 where the row is a checkbox.</param>
        /// <param name="PSfolderInfo">The mailbox folder.</param>
        /// <param name="pst">The open store.</param>
        /// <param name="RootfolderInfo">The parent folder of the mailbox folder.</param>
        /// <param name="EmailCount">The item count of the mailbox folder.</param>
        public Node(string Name, string FullName, string FullPath, string root1, string root2, string root3, int itemFlag, int checkBoxFlag, Aspose.Email.Storage.Pst.FolderInfo PSfolderInfo, Aspose.Email.Storage.Pst.PersonalStorage pst, Aspose.Email.Storage.Pst.FolderInfo RootfolderInfo, int EmailCount)
        {
            this.Name = Name;
            this.FullName = FullName;
            this.FullPath = FullPath;
            this.root1 = root1;
            this.root2 = root2;
            this.root3 = root3;
            this.itemFlag = itemFlag;
            this.checkBoxFlag = checkBoxFlag;
            this.PSfolderInfo = PSfolderInfo;
            this.pst = pst;
            this.RootfolderInfo = RootfolderInfo;
            this.EmailCount = EmailCount;
            State = 1;
        }

        public string Name { get; set; }

        public string FullName { get; set; }

        public string FullPath { get; set; }

        public string root1 { get; set; }

        public string root2 { get; set; }

        public string root3 { get; set; }

        public int itemFlag { get; set; }

        public int checkBoxFlag { get; set; }

        public Aspose.Email.Storage.Pst.FolderInfo PSfolderInfo { get; set; }

        public Aspose.Email.Storage.Pst.PersonalStorage pst { get; set; }

        public Aspose.Email.Storage.Pst.FolderInfo RootfolderInfo { get; set; }

        public int EmailCount { get; set; }

        public int State { get; set; }

        public Node Parent { get; set; }

        /// <summary>
        /// The children of this node.
        /// </summary>
        public List<Node> leaf { get; } = new List<Node>();

        /// <summary>
        /// The same list as leaf, under the name the callers that add and remove use.
        /// </summary>
        public List<Node> NodeList
        {
            get
            {
                return leaf;
            }
        }

        public bool HasChildren
        {
            get
            {
                return leaf.Count > 0;
            }
        }
    }
}
