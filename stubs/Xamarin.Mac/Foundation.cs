// Stand-in for the macOS host's Foundation namespace (Xamarin.Mac), which does not run here.
// Only the members the program calls: plain classes whose properties hold their values.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace System
{
    /// <summary>
    /// The native integer of Xamarin.Mac's unified API, as a plain 64-bit value.
    /// </summary>
    public struct nint
    {
        readonly long value;

        public nint(long value)
        {
            this.value = value;
        }

        public static implicit operator nint(int value) => new nint(value);
        public static implicit operator nint(long value) => new nint(value);
        public static explicit operator int(nint value) => (int)value.value;
        public static explicit operator long(nint value) => value.value;
        public static bool operator ==(nint a, nint b) => a.value == b.value;
        public static bool operator !=(nint a, nint b) => a.value != b.value;
        public static bool operator <(nint a, nint b) => a.value < b.value;
        public static bool operator >(nint a, nint b) => a.value > b.value;
        public static bool operator <=(nint a, nint b) => a.value <= b.value;
        public static bool operator >=(nint a, nint b) => a.value >= b.value;

        public override bool Equals(object obj) => obj is nint other && other.value == value;
        public override int GetHashCode() => value.GetHashCode();
        public override string ToString() => value.ToString();
    }
}

namespace Foundation
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class OutletAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ActionAttribute : Attribute
    {
        public ActionAttribute(string selector)
        {
            Selector = selector;
        }

        public string Selector { get; }
    }

    /// <summary>
    /// The main thread's queue: BeginInvokeOnMainThread adds to it, the host's loop runs it.
    /// </summary>
    internal static class MainQueue
    {
        internal static readonly BlockingCollection<Action> Actions = new BlockingCollection<Action>();

        internal static long LastPosted = Environment.TickCount64;

        internal static void Post(Action action)
        {
            Interlocked.Exchange(ref LastPosted, Environment.TickCount64);
            Actions.Add(action);
        }
    }

    public class NSObject : IDisposable
    {
        public NSObject()
        {
        }

        public NSObject(IntPtr handle)
        {
        }

        /// <summary>
        /// The name the host's gestures use: the outlet's name, where one points here.
        /// </summary>
        internal string HostName { get; set; }

        public virtual void AwakeFromNib()
        {
        }

        public void BeginInvokeOnMainThread(Action action)
        {
            MainQueue.Post(action);
        }

        public void Dispose()
        {
        }
    }

    public class NSBundle : NSObject
    {
    }

    public class NSString : NSObject
    {
        protected string text;

        public NSString(string text)
        {
            // Null becomes empty text here, whereas Xamarin.Mac's NSString throws
            // ArgumentNullException.
            this.text = text ?? "";
        }

        public override string ToString() => text;
    }

    public class NSMutableString : NSString
    {
        public NSMutableString() : base("")
        {
        }

        public void SetString(NSString value)
        {
            text = value == null ? "" : value.ToString();
        }
    }

    public class NSUrl : NSObject
    {
        public NSUrl(string path)
        {
            Path = path;
        }

        public string Path { get; }
    }

    public class NSDate : NSObject
    {
        readonly DateTime value;

        NSDate(DateTime value)
        {
            this.value = value;
        }

        public static explicit operator DateTime(NSDate date) => date.value;
        public static explicit operator NSDate(DateTime date) => new NSDate(date);
    }

    public class NSNotification : NSObject
    {
        internal NSNotification()
        {
        }
    }

    /// <summary>
    /// Posting calls the observers of that name at once, on the posting thread.
    /// </summary>
    public class NSNotificationCenter : NSObject
    {
        readonly List<KeyValuePair<string, Action<NSNotification>>> observers = new List<KeyValuePair<string, Action<NSNotification>>>();

        public static NSNotificationCenter DefaultCenter { get; } = new NSNotificationCenter();

        public NSObject AddObserver(NSString name, Action<NSNotification> notify)
        {
            observers.Add(new KeyValuePair<string, Action<NSNotification>>(name.ToString(), notify));
            // The returned token is not tied to the observer, and this class has no way to remove
            // one, so observers stay registered. Foundation's token can be passed to
            // RemoveObserver.
            return new NSObject();
        }

        public void PostNotificationName(string name, NSObject obj)
        {
            // The notification carries neither the posted name nor obj. Foundation's notification
            // exposes both, as Name and Object.
            NSNotification notification = new NSNotification();
            foreach (KeyValuePair<string, Action<NSNotification>> observer in observers.ToArray())
            {
                if (observer.Key == name)
                {
                    observer.Value(notification);
                }
            }
        }
    }
}
