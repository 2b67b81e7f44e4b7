/*
 * Checks tri-state checkbox selection in the source tree without opening a window. Two store nodes
 * are built by hand, wired to an NSOutlineView through TreeDataSource and TreeDelegate, and
 * clicked through the checkbox views the delegate returns. Node.State, the root button's state and
 * the lists that GetSelectedItems fills on the controller are then compared.
 */
using System;
using System.IO;
using AppKit;
using Xunit;

namespace PSTSplitter.Tests
{
    public class TreeSelectionTests
    {
        /// <summary>
        /// Inbox holds two messages and its subfolder Work holds one; Empty holds none, so it is
        /// expected to stay out of the selection.
        /// </summary>
        const string Store = @"{ ""DisplayName"": ""Personal Folders"", ""RootFolder"": { ""DisplayName"": ""Top of Personal Folders"",
  ""SubFolders"": [
    { ""DisplayName"": ""Inbox"", ""ContainerClass"": ""IPF.Note"", ""Messages"": [ { ""Subject"": ""a"" }, { ""Subject"": ""b"" } ],
      ""SubFolders"": [ { ""DisplayName"": ""Work"", ""ContainerClass"": ""IPF.Note"", ""Messages"": [ { ""Subject"": ""c"" } ] } ] },
    { ""DisplayName"": ""Empty"", ""ContainerClass"": ""IPF.Note"" } ] } }";

        /// <summary>
        /// A store node with its folders, built as AddFiles builds it.
        /// </summary>
        static Node AddStore(ViewController controller, Node root, string path)
        {
            File.WriteAllText(path, Store);
            Node file = new Node(path, path, path, "dir", Path.GetFileName(path), "", 2, 1, null, null, null, 0);
            // The file node and its top folder node are linked both ways, Parent upward and leaf
            // downward, before FillTreeFromOSTFile adds the folders below the top one.
            file.Parent = root;
            var pst = Aspose.Email.Storage.Pst.PersonalStorage.FromFile(path, false);
            var top = pst.RootFolder;
            Node folder = new Node(top.DisplayName + " (0)", top.DisplayName, path, "dir", file.root2, top.DisplayName, 3, 0, top, pst, top, 0);
            folder.Parent = file;
            file.leaf.Add(folder);
            controller.FillTreeFromOSTFile(path, top, pst, folder, top.DisplayName, 2, "dir", file.root2, top.DisplayName);
            root.NodeList.Add(file);
            return file;
        }

        [Fact]
        public void CheckingAStoreSelectsItsNonEmptyFoldersOnly()
        {
            string dir = Directory.CreateTempSubdirectory().FullName;
            ViewController controller = new ViewController(IntPtr.Zero);
            Node root = new Node("Desktop", "DesktopRoot", "", "", "", "", 0, 1, null, null, null, 0);
            AddStore(controller, root, dir + "/a.pst");
            AddStore(controller, root, dir + "/b.pst");
            NSOutlineView outline = new NSOutlineView();
            TreeDataSource source = new TreeDataSource(root);
            outline.DataSource = source;
            TreeDelegate treeDelegate = new TreeDelegate(source);

            // The delegate's view for row 1 is the checkbox titled with a.pst's path, and clicking
            // it checks that store.
            NSButton box = (NSButton)treeDelegate.GetView(outline, null, outline.ItemAtRow(1));
            Assert.Equal(dir + "/a.pst", box.Title);
            box.PerformClick(null);

            // With a.pst checked and b.pst not, the root's State is 3, which its button shows as
            // Mixed.
            Assert.Equal(3, root.State);
            Assert.Equal(NSCellStateValue.Mixed, ((NSButton)treeDelegate.GetView(outline, null, root)).State);
            // Only Inbox and Work are listed, so the empty folder and the top folder itself are
            // skipped. ExportedItemName holds full paths, while inputListFinRoot3 holds paths
            // relative to the store file.
            controller.GetSelectedItems(root);
            Assert.Equal(new[] { dir + "/a.pst/Top of Personal Folders/Inbox", dir + "/a.pst/Top of Personal Folders/Inbox/Work" }, controller.ExportedItemName);
            Assert.Equal(new[] { "Top of Personal Folders/Inbox", "Top of Personal Folders/Inbox/Work" }, controller.inputListFinRoot3);

            ((NSButton)treeDelegate.GetView(outline, null, outline.ItemAtRow(1))).PerformClick(null);
            // A second click unchecks a.pst, leaving no store checked.
            Assert.Equal(1, root.State);
        }
    }
}
