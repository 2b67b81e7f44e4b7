// Stand-in for the macOS host's start (Xamarin.Mac's NSApplication and NSStoryboard). It loads
// Main.storyboard from the program's folder, builds its scenes by reflection as AppKit does,
// and reads the user's gestures from standard input, one a line; the README lists them.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Foundation;

namespace AppKit
{
    /// <summary>
    /// Main builds the initial window controller and hands it to Host.Run, which prints the window
    /// as text, applies each input line as a gesture, and runs main-queue work only while it waits
    /// for a line or during a wait. Gestures can only reach the objects that Instantiate recorded
    /// in Host.Scenes, found by outlet name or title.
    /// </summary>
    public class NSApplication : NSObject
    {
        /// <summary>
        /// Init does nothing here, whereas Xamarin.Mac's NSApplication.Init sets up the native
        /// runtime and must run before any other AppKit call.
        /// </summary>
        public static void Init()
        {
        }

        /// <summary>
        /// Shows the storyboard's initial window, then runs the gestures until quit or the end
        /// of input.
        /// </summary>
        public static void Main(string[] args)
        {
            NSWindowController windowController = (NSWindowController)NSStoryboard.FromName("Main", null).InstantiateInitialController();
            Host.Run(windowController);
        }
    }

    public class NSStoryboard : NSObject
    {
        readonly XDocument document;

        NSStoryboard(XDocument document)
        {
            this.document = document;
        }

        /// <summary>
        /// The bundle argument is ignored here, unlike AppKit, which looks the storyboard up in
        /// that bundle, or in the main bundle when it is null.
        /// </summary>
        public static NSStoryboard FromName(string name, NSBundle storyboardBundleOrNil)
        {
            return new NSStoryboard(XDocument.Load(Path.Combine(AppContext.BaseDirectory, name + ".storyboard")));
        }

        public NSObject InstantiateInitialController()
        {
            return Instantiate((string)document.Root.Attribute("initialViewController"));
        }

        public NSObject InstantiateControllerWithIdentifier(string identifier)
        {
            XElement element = document.Descendants().First(e => (string)e.Attribute("storyboardIdentifier") == identifier);
            return Instantiate((string)element.Attribute("id"));
        }

        /// <summary>
        /// Creates the scene's objects, sets the outlets and wires the actions, then calls
        /// ViewDidLoad and AwakeFromNib: a storyboard view controller's view loads with its scene,
        /// before the scene's objects are woken.
        /// </summary>
        NSObject Instantiate(string id)
        {
            XElement element = document.Descendants().First(e => (string)e.Attribute("id") == id);
            Dictionary<string, NSObject> objects = new Dictionary<string, NSObject>();
            NSObject controller = Create(element, null);
            objects[id] = controller;
            Build(element, controller, objects);
            foreach (XElement connection in element.Descendants().Where(e => e.Parent.Name == "connections"))
            {
                NSObject owner = objects[(string)connection.Parent.Parent.Attribute("id")];
                if (connection.Name == "outlet")
                {
                    NSObject destination = objects[(string)connection.Attribute("destination")];
                    destination.HostName = (string)connection.Attribute("property");
                    Host.SetProperty(owner, destination.HostName, destination);
                }
                else if (connection.Name == "action")
                {
                    NSObject target = null;
                    objects.TryGetValue((string)connection.Attribute("target") ?? "", out target);
                    Host.Wire(owner, (string)connection.Attribute("selector"), target);
                }
                else if (connection.Name == "segue" && owner is NSWindowController windowController)
                {
                    NSViewController content = (NSViewController)Instantiate((string)connection.Attribute("destination"));
                    windowController.Window.ContentViewController = content;
                    content.View.Window = windowController.Window;
                }
            }
            Host.Scenes[controller] = objects.Values.ToList();
            if (controller is NSViewController viewController)
            {
                viewController.ViewDidLoad();
            }
            controller.AwakeFromNib();
            return controller;
        }

        void Build(XElement element, NSObject parent, Dictionary<string, NSObject> objects)
        {
            foreach (XElement child in element.Elements())
            {
                if (child.Name == "connections")
                {
                    continue;
                }
                if (child.Name == "menuItem" && parent is NSPopUpButton popUp)
                {
                    popUp.Items.Add((string)child.Attribute("title"));
                    continue;
                }
                NSObject created = Create(child, parent);
                if (created == null)
                {
                    Build(child, parent, objects);
                    continue;
                }
                objects[(string)child.Attribute("id")] = created;
                Attach(parent, created);
                Build(child, created, objects);
            }
        }

        static NSObject Create(XElement element, NSObject parent)
        {
            string title = (string)element.Attribute("title") ?? "";
            string customClass = (string)element.Attribute("customClass");
            switch (element.Name.LocalName)
            {
                case "windowController":
                case "viewController":
                case "view":
                    Type type = customClass == null ? null : Host.FindType(customClass);
                    if (type == null)
                    {
                        type = element.Name == "windowController" ? typeof(NSWindowController) : element.Name == "viewController" ? typeof(NSViewController) : typeof(NSView);
                    }
                    return (NSObject)Activator.CreateInstance(type, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { IntPtr.Zero }, null);
                case "window":
                    return new NSWindow { Title = title };
                case "toolbarItem":
                    return new NSToolbarItem { Label = (string)element.Attribute("label") ?? "" };
                case "textField":
                    return new NSTextField { StringValue = title };
                case "button":
                    NSButton button = new NSButton { Title = title };
                    if ((string)element.Attribute("type") == "check")
                    {
                        button.SetButtonType(NSButtonType.Switch);
                        button.State = (string)element.Attribute("state") == "on" ? NSCellStateValue.On : NSCellStateValue.Off;
                    }
                    return button;
                case "popUpButton":
                    return new NSPopUpButton();
                case "datePicker":
                    return new NSDatePicker();
                case "box":
                    return new NSBox();
                case "scrollView":
                    return new NSScrollView();
                case "textView":
                    return new NSTextView();
                case "outlineView":
                    return new NSOutlineView();
                case "tableView":
                    return new NSTableView();
                case "tableColumn":
                    return new NSTableColumn { Identifier = (string)element.Attribute("identifier") ?? "", Title = title };
                case "tabView":
                    return new NSTabView();
                case "tabViewItem":
                    return new NSTabViewItem { Label = (string)element.Attribute("label") ?? "" };
                case "progressIndicator":
                    return new NSProgressIndicator();
            }
            // Elements of kinds not listed here, such as layout constraints, create no object, and
            // Build attaches their children to the nearest created ancestor; AppKit builds those
            // objects as well.
            return null;
        }

        static void Attach(NSObject parent, NSObject child)
        {
            if (parent is NSWindowController windowController && child is NSWindow window)
            {
                windowController.Window = window;
            }
            else if (parent is NSWindow toolbarWindow && child is NSToolbarItem item)
            {
                toolbarWindow.ToolbarItems.Add(item);
            }
            else if (parent is NSViewController viewController && child is NSView view && viewController.View == null)
            {
                viewController.View = view;
            }
            else if (parent is NSTabView tabView && child is NSTabViewItem tabItem)
            {
                tabView.Add(tabItem);
            }
            else if (parent is NSTabViewItem parentItem && child is NSView itemView)
            {
                parentItem.View = itemView;
            }
            else if (parent is NSTableView table && child is NSTableColumn column)
            {
                table.AddColumn(column);
            }
            else if (parent is NSView superview && child is NSView subview)
            {
                superview.AddSubview(subview);
            }
        }
    }

    /// <summary>
    /// The host's state and its gesture loop.
    /// </summary>
    internal static class Host
    {
        internal static readonly Dictionary<NSObject, List<NSObject>> Scenes = new Dictionary<NSObject, List<NSObject>>();

        internal static readonly List<NSViewController> Sheets = new List<NSViewController>();

        static NSWindowController main;

        static BlockingCollection<string> lines;

        /// <summary>
        /// The next line of standard input, or null at its end. The gesture loop runs what was
        /// queued for the main thread while it waits; a modal answer does not.
        /// </summary>
        internal static string ReadLine(bool runQueued = false)
        {
            if (lines == null)
            {
                lines = new BlockingCollection<string>();
                Thread reader = new Thread(() =>
                {
                    string line;
                    while ((line = Console.In.ReadLine()) != null)
                    {
                        lines.Add(line);
                    }
                    lines.CompleteAdding();
                });
                reader.IsBackground = true;
                reader.Start();
            }
            string next;
            while (!lines.TryTake(out next, 20))
            {
                if (lines.IsCompleted)
                {
                    return null;
                }
                if (runQueued)
                {
                    RunQueued(1);
                }
            }
            return next;
        }

        internal static Type FindType(string name)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                foreach (Type type in assembly.GetTypes())
                {
                    RegisterAttribute register = type.GetCustomAttribute<RegisterAttribute>();
                    if ((register != null && register.Name == name) || type.Name == name)
                    {
                        return type;
                    }
                }
            }
            return null;
        }

        internal static void SetProperty(NSObject owner, string name, NSObject value)
        {
            PropertyInfo property = owner.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            // An outlet naming a property the owner lacks is skipped silently here, whereas AppKit
            // sets outlets by key-value coding and raises an exception for an unknown key.
            property?.SetValue(owner, value);
        }

        /// <summary>
        /// The control sends its action to the target, else to the first responder that has it:
        /// the sheet, the content view controller, then the window controller.
        /// </summary>
        internal static void Wire(NSObject control, string selector, NSObject target)
        {
            EventHandler send = (sender, e) =>
            {
                List<NSObject> chain = new List<NSObject>();
                if (target != null)
                {
                    chain.Add(target);
                }
                chain.AddRange(Sheets.AsEnumerable().Reverse());
                if (main != null)
                {
                    chain.Add(main.Window.ContentViewController);
                    chain.Add(main);
                }
                foreach (NSObject responder in chain)
                {
                    MethodInfo method = responder.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                        .FirstOrDefault(m => m.GetCustomAttribute<ActionAttribute>()?.Selector == selector);
                    if (method != null)
                    {
                        method.Invoke(responder, new object[] { control });
                        return;
                    }
                }
                Console.WriteLine("no responder for " + selector);
            };
            if (control is NSControl nsControl)
            {
                nsControl.Activated += send;
            }
            else if (control is NSToolbarItem item)
            {
                item.Activated += send;
            }
        }

        /// <summary>
        /// Runs what was queued for the main thread, for at most the given milliseconds.
        /// </summary>
        static void RunQueued(int milliseconds)
        {
            Action action;
            if (MainQueue.Actions.TryTake(out action, milliseconds))
            {
                Invoke(action);
            }
        }

        static void Invoke(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.InnerException ?? e);
            }
        }

        internal static void Run(NSWindowController windowController)
        {
            main = windowController;
            NSViewController content = main.Window.ContentViewController;
            content.ViewWillAppear();
            Show();
            string line;
            while ((line = ReadLine(true)) != null && line.Trim() != "quit")
            {
                Console.WriteLine("> " + line);
                try
                {
                    Invoke(() => Gesture(line.Trim()));
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }
            }
            content.ViewWillDisappear();
        }

        static void Gesture(string line)
        {
            string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            string verb = words.Length > 0 ? words[0] : "";
            string rest = words.Length > 1 ? words[1] : "";
            int row = 0;
            string name = rest;
            int space = rest.LastIndexOf(' ');
            if (space > 0 && int.TryParse(rest.Substring(space + 1), out row))
            {
                name = rest.Substring(0, space);
            }
            switch (verb)
            {
                case "":
                    break;
                case "show":
                    Show();
                    break;
                case "wait":
                    Wait(rest.Length > 0 ? double.Parse(rest, System.Globalization.CultureInfo.InvariantCulture) : -1);
                    break;
                case "click":
                    Click(rest, name, row);
                    break;
                case "check":
                    NSTableView view = (NSTableView)Find(name);
                    NSButton box = view.ViewAt(row, view.TableColumns()[0]) as NSButton;
                    box?.PerformClick(null);
                    break;
                case "type":
                    Type(rest);
                    break;
                default:
                    Console.WriteLine("unknown gesture: " + line);
                    break;
            }
        }

        /// <summary>
        /// Without seconds: until nothing new has been queued for half a second.
        /// </summary>
        static void Wait(double seconds)
        {
            long start = Environment.TickCount64;
            while (true)
            {
                long now = Environment.TickCount64;
                if (seconds >= 0 ? now - start >= seconds * 1000 : now - Math.Max(start, Interlocked.Read(ref MainQueue.LastPosted)) >= 500 && MainQueue.Actions.Count == 0)
                {
                    return;
                }
                RunQueued(20);
            }
        }

        static void Click(string rest, string name, int row)
        {
            NSObject target = Find(rest) ?? Find(name);
            if (target is NSTableView table && target != Find(rest))
            {
                table.ClickedRow = row;
                table.SendAction();
            }
            else if (target is NSControl control && !control.Enabled)
            {
                Console.WriteLine(rest + " is not enabled");
            }
            else if (target is NSButton button)
            {
                button.PerformClick(null);
            }
            else if (target is NSToolbarItem item)
            {
                item.SendAction();
            }
            else if (target is NSTabViewItem tabItem)
            {
                tabItem.TabView.Select(tabItem);
            }
            else
            {
                Console.WriteLine("nothing to click: " + rest);
            }
        }

        static void Type(string rest)
        {
            NSObject target = null;
            string text = "";
            int space = rest.IndexOf(' ');
            while (space > 0 && target == null)
            {
                target = Find(rest.Substring(0, space));
                text = rest.Substring(space + 1);
                space = rest.IndexOf(' ', space + 1);
            }
            if (target == null)
            {
                target = Find(rest);
                text = "";
            }
            if (target is NSPopUpButton popUp)
            {
                popUp.SelectItem(popUp.Items.IndexOf(text));
            }
            else if (target is NSButton check)
            {
                check.State = text == "on" ? NSCellStateValue.On : NSCellStateValue.Off;
            }
            else if (target is NSDatePicker picker)
            {
                picker.DateValue = (NSDate)DateTime.ParseExact(text, "yyyy-MM-dd", null);
            }
            else if (target is NSControl field)
            {
                field.StringValue = text;
            }
            else
            {
                Console.WriteLine("nothing to type into: " + rest);
            }
        }

        /// <summary>
        /// The objects the gestures act on: the sheet's, else the window's and its content's.
        /// </summary>
        static List<NSObject> Current()
        {
            if (Sheets.Count > 0)
            {
                return Scenes[Sheets[Sheets.Count - 1]];
            }
            return Scenes[main].Concat(Scenes[main.Window.ContentViewController]).ToList();
        }

        static NSObject Find(string name)
        {
            List<NSObject> objects = Current();
            return objects.FirstOrDefault(o => o.HostName == name)
                ?? objects.FirstOrDefault(o => (o as NSButton)?.Title == name || (o as NSToolbarItem)?.Label == name || (o as NSTabViewItem)?.Label == name);
        }

        static void Show()
        {
            if (Sheets.Count > 0)
            {
                NSViewController sheet = Sheets[Sheets.Count - 1];
                Console.WriteLine("sheet: " + sheet.GetType().Name);
                ShowView(sheet.View);
                return;
            }
            Console.WriteLine("window: " + main.Window.Title);
            Console.WriteLine("toolbar: " + string.Join(" | ", main.Window.ToolbarItems.Select(i => i.Label + (i.Enabled ? "" : " (disabled)"))));
            ShowView(main.Window.ContentViewController.View);
        }

        static string Cell(NSView view)
        {
            if (view is NSButton button)
            {
                string mark = button.ButtonType != NSButtonType.Switch ? "" : button.State == NSCellStateValue.On ? "[x] " : button.State == NSCellStateValue.Mixed ? "[-] " : "[ ] ";
                return mark + button.Title + (button.Enabled ? "" : " (disabled)");
            }
            if (view is NSControl control)
            {
                return control.StringValue + (control.Enabled ? "" : " (disabled)");
            }
            return "";
        }

        static void ShowView(NSView view)
        {
            if (view == null || view.Hidden)
            {
                return;
            }
            string name = view.HostName ?? (view as NSButton)?.Title;
            try
            {
                if (view is NSTableView table)
                {
                    NSTableColumn[] columns = table.TableColumns();
                    Console.WriteLine(name + ": " + string.Join(" | ", columns.Select(c => c.Title)));
                    List<KeyValuePair<NSObject, int>> levels = (table as NSOutlineView)?.Rows();
                    int count = table.RowCount;
                    for (int row = 0; row < count; row++)
                    {
                        string indent = levels == null ? "" : new string(' ', 2 * levels[row].Value);
                        Console.WriteLine("  " + row + ": " + indent + string.Join(" | ", columns.Select(c => Cell(table.ViewAt(row, c)))));
                    }
                }
                else if (name != null && view is NSPopUpButton popUp)
                {
                    int index = (int)popUp.IndexOfSelectedItem;
                    Console.WriteLine(name + ": " + (index >= 0 && index < popUp.Items.Count ? popUp.Items[index] : ""));
                }
                else if (name != null && view is NSDatePicker picker)
                {
                    Console.WriteLine(name + ": " + ((DateTime)picker.DateValue).ToString("yyyy-MM-dd"));
                }
                else if (name != null && view is NSControl)
                {
                    Console.WriteLine(name + ": " + Cell(view));
                }
                else if (name != null && view is NSTextView text)
                {
                    Console.WriteLine(name + ": " + text.TextStorage.MutableString.ToString().Replace("\n", "\n    "));
                }
                else if (name != null && view is NSProgressIndicator progress)
                {
                    Console.WriteLine(name + ": " + (progress.Animating ? "running" : "stopped"));
                }
                else if (name != null && view is NSBox fillBox && fillBox.FillColor != null)
                {
                    Console.WriteLine(name + ": fill " + fillBox.FillColor);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(name + ": (" + e.Message + ")");
            }
            if (view is NSTabView tabView)
            {
                Console.WriteLine((name ?? "tabs") + ": " + string.Join(" | ", tabView.Items.Select(i => i == tabView.Selected ? "[" + i.Label + "]" : i.Label)));
                ShowView(tabView.Selected?.View);
            }
            foreach (NSView subview in view.Subviews.ToArray())
            {
                ShowView(subview);
            }
        }
    }
}
