using System;
using AppKit;
using Foundation;

namespace PSTSplitter
{
    /// <summary>
    /// Class TreeDelegate: a checkbox row for the nodes with checkBoxFlag 1, a plain text row for
    /// the mailbox folders.
    /// Implements the <see cref="AppKit.NSOutlineViewDelegate" />
    /// </summary>
    /// <seealso cref="AppKit.NSOutlineViewDelegate" />
    public class TreeDelegate : NSOutlineViewDelegate
    {
        /// <summary>
        /// The data source
        /// </summary>
        TreeDataSource dataSource;

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeDelegate" /> class.
        /// </summary>
        /// <param name="dataSource">The data source.</param>
        public TreeDelegate(TreeDataSource dataSource)
        {
            this.dataSource = dataSource;
        }

        public override NSView GetView(NSOutlineView outlineView, NSTableColumn tableColumn, NSObject item)
        {
            Node node = (Node)item;
            try
            {
                if (node.checkBoxFlag == 1)
                {
                    NSButton checkBox = new NSButton();
                    checkBox.SetButtonType(NSButtonType.Switch);
                    checkBox.Title = node.Name;
                    checkBox.State = node.State == 2 ? NSCellStateValue.On : node.State == 3 ? NSCellStateValue.Mixed : NSCellStateValue.Off;
                    checkBox.Activated += (sender, e) =>
                    {
                        // A click checks the node unless it was checked; the nodes below follow
                        // it, and the nodes above take the state of their children.
                        SetState(node, node.State == 2 ? 1 : 2);
                        UpdateParents(node.Parent);
                        outlineView.ReloadData();
                    };
                    return checkBox;
                }
                NSTextField textField = new NSTextField();
                textField.StringValue = node.Name;
                return textField;
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in TD.GV01");
                return null;
            }
        }

        /// <summary>
        /// Sets the state of the node and of every node below it.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="state">The state.</param>
        void SetState(Node node, int state)
        {
            try
            {
                node.State = state;
                foreach (Node child in node.leaf)
                {
                    SetState(child, state);
                }
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in TD.SS01");
            }
        }

        /// <summary>
        /// A parent is checked when all its children are, unchecked when none is, else partly
        /// checked; and so on up to the root.
        /// </summary>
        /// <param name="node">The parent node.</param>
        void UpdateParents(Node node)
        {
            try
            {
                while (node != null)
                {
                    bool allChecked = node.leaf.TrueForAll(child => child.State == 2);
                    bool allUnchecked = node.leaf.TrueForAll(child => child.State == 1);
                    node.State = allChecked ? 2 : allUnchecked ? 1 : 3;
                    node = node.Parent;
                }
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in TD.UP01");
            }
        }
    }
}
