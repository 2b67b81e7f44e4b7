using System;
using AppKit;
using Foundation;

namespace PSTSplitter
{
    /// <summary>
    /// Class TreeDataSource: the tree's rows, from the root node ("Desktop", row 0) down through
    /// each node's leaf.
    /// Implements the <see cref="AppKit.NSOutlineViewDataSource" />
    /// </summary>
    /// <seealso cref="AppKit.NSOutlineViewDataSource" />
    public class TreeDataSource : NSOutlineViewDataSource
    {
        /// <summary>
        /// The root node
        /// </summary>
        Node rootNode;

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeDataSource" /> class.
        /// </summary>
        /// <param name="root">The root node.</param>
        public TreeDataSource(Node root)
        {
            rootNode = root;
        }

        public override nint GetChildrenCount(NSOutlineView outlineView, NSObject item)
        {
            try
            {
                if (item == null)
                {
                    return rootNode == null ? 0 : 1;
                }
                return ((Node)item).leaf.Count;
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in TDS.GCC01");
                return 0;
            }
        }

        public override NSObject GetChild(NSOutlineView outlineView, nint childIndex, NSObject item)
        {
            try
            {
                if (item == null)
                {
                    return rootNode;
                }
                return ((Node)item).leaf[(int)childIndex];
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in TDS.GC01");
                return null;
            }
        }

        public override bool ItemExpandable(NSOutlineView outlineView, NSObject item)
        {
            try
            {
                return ((Node)item).HasChildren;
            }
            catch (Exception e)
            {
                string otpt = string.Format("{0} exception caught", e);
                Log.WriteErrorLog(" " + otpt + " in TDS.IE01");
                return false;
            }
        }
    }
}
