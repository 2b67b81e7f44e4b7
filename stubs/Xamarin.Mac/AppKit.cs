// Stand-in for the macOS host's AppKit namespace (Xamarin.Mac), which does not run here. Plain
// classes with only the members the program calls; properties hold their values and nothing is
// drawn. The host's part (start, storyboard, gestures, modal answers) is in Host.cs.
using System;
using System.Collections.Generic;
using Foundation;

namespace AppKit
{
    public enum NSAlertStyle
    {
        Warning,
        Informational,
        Critical,
    }

    public enum NSImageName
    {
        Caution,
        InfoFreestanding,
    }

    public enum NSCellStateValue
    {
        Mixed = -1,
        Off = 0,
        On = 1,
    }

    public enum NSButtonType
    {
        MomentaryPushIn,
        Switch,
    }

    public enum NSWindowButton
    {
        CloseButton,
    }

    public class NSImage : NSObject
    {
        public static NSImage ImageNamed(NSImageName name)
        {
            // The image is empty whatever name is given. AppKit instead gives the named system
            // image.
            return new NSImage();
        }
    }

    public class NSAppearance : NSObject
    {
        internal NSAppearance(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public class NSColor : NSObject
    {
        NSColor(string name)
        {
            Name = name;
        }

        internal string Name { get; }

        public static NSColor SystemGray { get; } = new NSColor("systemGray");
        public static NSColor Gray { get; } = new NSColor("gray");
        public static NSColor DarkGray { get; } = new NSColor("darkGray");

        public override string ToString() => Name;
    }

    public class NSView : NSObject
    {
        NSWindow window;

        public NSView()
        {
        }

        public NSView(IntPtr handle)
        {
        }

        internal List<NSView> Subviews { get; } = new List<NSView>();

        internal NSView Superview { get; private set; }

        public bool Hidden { get; set; }

        public NSWindow Window
        {
            get { return window ?? Superview?.Window; }
            internal set { window = value; }
        }

        internal void AddSubview(NSView view)
        {
            view.Superview = this;
            Subviews.Add(view);
        }

        /// <summary>
        /// The macOS appearance setting's stand-in: Dark where the environment variable
        /// AppleInterfaceStyle is Dark.
        /// </summary>
        public NSAppearance GetEffectiveAppearance()
        {
            bool dark = Environment.GetEnvironmentVariable("AppleInterfaceStyle") == "Dark";
            return new NSAppearance(dark ? "NSAppearanceNameDarkAqua" : "NSAppearanceNameAqua");
        }
    }

    public class NSControl : NSView
    {
        public string StringValue { get; set; } = "";

        public string ToolTip { get; set; }

        public bool Enabled { get; set; } = true;

        public event EventHandler Activated;

        internal void SendAction()
        {
            Activated?.Invoke(this, EventArgs.Empty);
        }
    }

    public class NSTextField : NSControl
    {
    }

    public class NSButton : NSControl
    {
        internal NSButtonType ButtonType { get; private set; }

        public string Title { get; set; } = "";

        public NSCellStateValue State { get; set; }

        public void SetButtonType(NSButtonType type)
        {
            ButtonType = type;
        }

        /// <summary>
        /// A checkbox turns On, or Off when it was On; then the action is sent.
        /// </summary>
        public void PerformClick(NSObject sender)
        {
            if (ButtonType == NSButtonType.Switch)
            {
                State = State == NSCellStateValue.On ? NSCellStateValue.Off : NSCellStateValue.On;
            }
            SendAction();
        }
    }

    public class NSPopUpButton : NSButton
    {
        internal List<string> Items { get; } = new List<string>();

        public nint IndexOfSelectedItem { get; private set; }

        internal void SelectItem(nint index)
        {
            IndexOfSelectedItem = index;
        }
    }

    public class NSDatePicker : NSControl
    {
        public NSDate DateValue { get; set; } = (NSDate)DateTime.Today;
    }

    public class NSBox : NSView
    {
        public NSColor FillColor { get; set; }
    }

    public class NSScrollView : NSView
    {
    }

    public class NSTextStorage : NSObject
    {
        public NSMutableString MutableString { get; } = new NSMutableString();
    }

    public class NSTextView : NSView
    {
        public NSTextStorage TextStorage { get; } = new NSTextStorage();
    }

    public class NSProgressIndicator : NSView
    {
        internal bool Animating { get; private set; }

        public void StartAnimation(NSObject sender)
        {
            Animating = true;
        }

        public void StopAnimation(NSObject sender)
        {
            Animating = false;
        }
    }

    public class NSTabViewItem : NSObject
    {
        public string Label { get; set; } = "";

        public NSView View { get; set; }

        public NSTabView TabView { get; internal set; }
    }

    public class NSTabView : NSView
    {
        readonly List<NSTabViewItem> items = new List<NSTabViewItem>();

        public NSTabViewItem[] Items => items.ToArray();

        public NSTabViewItem Selected { get; private set; }

        internal void Add(NSTabViewItem item)
        {
            item.TabView = this;
            items.Add(item);
            if (Selected == null)
            {
                Selected = item;
            }
        }

        public void Select(NSTabViewItem item)
        {
            Selected = item;
        }
    }

    public class NSTableColumn : NSObject
    {
        public string Identifier { get; set; } = "";

        public string Title { get; set; } = "";
    }

    public class NSTableViewDataSource : NSObject
    {
        public virtual nint GetRowCount(NSTableView tableView)
        {
            return 0;
        }
    }

    public class NSTableViewDelegate : NSObject
    {
        public virtual NSView GetViewForItem(NSTableView tableView, NSTableColumn tableColumn, nint row)
        {
            return null;
        }
    }

    public class NSTableView : NSControl
    {
        readonly List<NSTableColumn> columns = new List<NSTableColumn>();

        public NSTableViewDataSource DataSource { get; set; }

        public NSTableViewDelegate Delegate { get; set; }

        public nint ClickedRow { get; internal set; } = -1;

        internal void AddColumn(NSTableColumn column)
        {
            columns.Add(column);
        }

        public NSTableColumn[] TableColumns()
        {
            return columns.ToArray();
        }

        /// <summary>
        /// This does nothing. RowCount and ViewAt ask the data source and delegate again on every
        /// call, so nothing is cached here, whereas AppKit requeries its data source and redraws on
        /// reload.
        /// </summary>
        public void ReloadData()
        {
        }

        /// <summary>
        /// Nothing scrolls, since nothing is drawn.
        /// </summary>
        public void ScrollRowToVisible(nint row)
        {
        }

        internal virtual int RowCount => DataSource == null ? 0 : (int)DataSource.GetRowCount(this);

        internal virtual NSView ViewAt(int row, NSTableColumn column)
        {
            return Delegate?.GetViewForItem(this, column, row);
        }
    }

    public class NSOutlineViewDataSource : NSObject
    {
        public virtual nint GetChildrenCount(NSOutlineView outlineView, NSObject item)
        {
            return 0;
        }

        public virtual NSObject GetChild(NSOutlineView outlineView, nint childIndex, NSObject item)
        {
            return null;
        }

        public virtual bool ItemExpandable(NSOutlineView outlineView, NSObject item)
        {
            return false;
        }
    }

    public class NSOutlineViewDelegate : NSObject
    {
        public virtual NSView GetView(NSOutlineView outlineView, NSTableColumn tableColumn, NSObject item)
        {
            return null;
        }
    }

    /// <summary>
    /// An outline whose every item is shown expanded: row n is the n-th item in depth-first order.
    /// </summary>
    public class NSOutlineView : NSTableView
    {
        public new NSOutlineViewDataSource DataSource { get; set; }

        public new NSOutlineViewDelegate Delegate { get; set; }

        public NSObject ItemAtRow(nint row)
        {
            List<KeyValuePair<NSObject, int>> rows = Rows();
            int index = (int)row;
            return index >= 0 && index < rows.Count ? rows[index].Key : null;
        }

        /// <summary>
        /// This has no effect: AddRows descends into every expandable item on each call, so every
        /// item always counts as expanded. In AppKit, items start collapsed until they are
        /// expanded.
        /// </summary>
        public void ExpandItem(NSObject item, bool expandChildren)
        {
        }

        /// <summary>
        /// Each item with its level.
        /// </summary>
        internal List<KeyValuePair<NSObject, int>> Rows()
        {
            List<KeyValuePair<NSObject, int>> rows = new List<KeyValuePair<NSObject, int>>();
            AddRows(null, 0, rows);
            return rows;
        }

        void AddRows(NSObject parent, int level, List<KeyValuePair<NSObject, int>> rows)
        {
            if (DataSource == null)
            {
                return;
            }
            int count = (int)DataSource.GetChildrenCount(this, parent);
            for (int i = 0; i < count; i++)
            {
                NSObject child = DataSource.GetChild(this, i, parent);
                rows.Add(new KeyValuePair<NSObject, int>(child, level));
                if (DataSource.ItemExpandable(this, child))
                {
                    AddRows(child, level + 1, rows);
                }
            }
        }

        internal override int RowCount => Rows().Count;

        internal override NSView ViewAt(int row, NSTableColumn column)
        {
            return Delegate?.GetView(this, column, ItemAtRow(row));
        }
    }

    public class NSToolbarItem : NSObject
    {
        public string Label { get; set; } = "";

        public bool Enabled { get; set; } = true;

        internal event EventHandler Activated;

        internal void SendAction()
        {
            Activated?.Invoke(this, EventArgs.Empty);
        }
    }

    public class NSWindow : NSObject
    {
        readonly Dictionary<NSWindowButton, NSButton> buttons = new Dictionary<NSWindowButton, NSButton>();

        public string Title { get; set; } = "";

        public NSViewController ContentViewController { get; set; }

        internal List<NSToolbarItem> ToolbarItems { get; } = new List<NSToolbarItem>();

        public NSButton StandardWindowButton(NSWindowButton kind)
        {
            // The button is made on first request. AppKit gives the window's own button, or null
            // when the window has none.
            if (!buttons.ContainsKey(kind))
            {
                buttons[kind] = new NSButton();
            }
            return buttons[kind];
        }
    }

    public class NSWindowController : NSObject
    {
        public NSWindowController()
        {
        }

        public NSWindowController(IntPtr handle)
        {
        }

        public NSWindow Window { get; set; }
    }

    public class NSViewController : NSObject
    {
        public NSViewController()
        {
        }

        public NSViewController(IntPtr handle)
        {
        }

        public NSView View { get; set; }

        public virtual NSObject RepresentedObject { get; set; }

        public NSViewController PresentingViewController { get; internal set; }

        public virtual void ViewDidLoad()
        {
        }

        public virtual void ViewWillAppear()
        {
        }

        public virtual void ViewWillDisappear()
        {
        }

        /// <summary>
        /// The sheet is what the gestures and show act on until it is dismissed.
        /// </summary>
        public void PresentViewControllerAsSheet(NSViewController controller)
        {
            // This method does not call ViewDidLoad. AppKit runs ViewDidLoad when it first loads
            // the view it presents.
            controller.PresentingViewController = this;
            controller.ViewWillAppear();
            Host.Sheets.Add(controller);
        }

        public void DismissViewController(NSViewController controller)
        {
            controller.ViewWillDisappear();
            Host.Sheets.Remove(controller);
        }
    }

    public class NSAlert : NSObject
    {
        readonly List<string> buttons = new List<string>();

        public NSAlertStyle AlertStyle { get; set; }

        public string MessageText { get; set; } = "";

        public string InformativeText { get; set; } = "";

        public NSImage Icon { get; set; }

        public NSButton AddButton(string title)
        {
            buttons.Add(title);
            // The returned button is a fresh object the alert does not keep, so setting its
            // properties changes nothing. AppKit returns the alert's own button.
            return new NSButton { Title = title };
        }

        /// <summary>
        /// Prints the alert and reads the answer: button n gives 999 + n; an empty line, or the
        /// end of input, the first button (1000).
        /// </summary>
        public nint RunModal()
        {
            List<string> shown = buttons.Count > 0 ? buttons : new List<string> { "OK" };
            string line = "alert: " + MessageText + ": " + InformativeText;
            for (int i = 0; i < shown.Count; i++)
            {
                line += " [" + (i + 1) + " " + shown[i] + "]";
            }
            Console.WriteLine(line);
            int answer;
            if (int.TryParse((Host.ReadLine() ?? "").Trim(), out answer) && answer >= 1 && answer <= shown.Count)
            {
                return 999 + answer;
            }
            return 1000;
        }
    }

    public class NSOpenPanel : NSObject
    {
        public static NSOpenPanel OpenPanel => new NSOpenPanel();

        public bool CanChooseFiles { get; set; } = true;

        public bool CanChooseDirectories { get; set; }

        public bool AllowsMultipleSelection { get; set; }

        public string[] AllowedFileTypes { get; set; }

        public NSUrl[] Urls { get; private set; } = new NSUrl[0];

        /// <summary>
        /// Prints "open panel:" and reads paths separated by ';' (1), or an empty line (Cancel, 0).
        /// </summary>
        public nint RunModal()
        {
            Console.WriteLine("open panel:");
            string line = Host.ReadLine() ?? "";
            List<NSUrl> urls = new List<NSUrl>();
            // The panel's settings are ignored: any number of paths is taken, and none is checked
            // for existence, allowed type, or being a file or directory. AppKit's panel enforces
            // all of these.
            foreach (string part in line.Split(';'))
            {
                string path = part.Trim();
                if (path.Length > 0)
                {
                    urls.Add(new NSUrl(path));
                }
            }
            Urls = urls.ToArray();
            return urls.Count > 0 ? 1 : 0;
        }
    }
}
