using AppKit;

namespace PSTSplitter
{
    /// <summary>
    /// The program's entry point, as in every Xamarin.Mac app.
    /// </summary>
    static class MainClass
    {
        static void Main(string[] args)
        {
            NSApplication.Init();
            NSApplication.Main(args);
        }
    }
}
