// Stand-in for Android's application, activities, intents, dialogs and main looper (Mono.Android,
// a device's system, is not served here), written from the app's calls: activities run in this
// process, the device stand-in pumps the main looper, and what would leave the app (a link, a
// toast, a dialog) is kept for it to show.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Views;

namespace Android
{
    public static class Resource
    {
        public static class Attribute
        {
            public const int AlertDialogIcon = 16843605;
        }
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Class)]
    public class RegisterAttribute : System.Attribute
    {
        public RegisterAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public static class ResourceIdManager
    {
        /// <summary>
        /// The ids in Resource.Designer.cs are final here, so there is nothing to update.
        /// </summary>
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Java.Lang
{
    public class Runnable
    {
        private readonly Action _run;

        public Runnable(Action run)
        {
            _run = run;
        }

        public void Run() => _run();
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }

    /// <summary>
    /// The main thread's queue; whoever plays the device runs it.
    /// </summary>
    public class Looper
    {
        private readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();

        public static Looper MainLooper { get; } = new Looper();

        public void Post(Action action) => _queue.Add(action);

        /// <summary>
        /// Runs the next queued action, waiting for one up to the timeout; false when none came.
        /// </summary>
        public bool RunNext(int timeoutMs)
        {
            if (!_queue.TryTake(out var action, timeoutMs))
                return false;
            action();
            return true;
        }
    }

    /// <summary>
    /// Sends continuations to the main looper, as the main thread of an app does.
    /// </summary>
    public class LooperSynchronizationContext : SynchronizationContext
    {
        public override void Post(SendOrPostCallback d, object state) => Looper.MainLooper.Post(() => d(state));
    }

    public class Handler
    {
        private readonly Looper _looper;

        public Handler(Looper looper)
        {
            _looper = looper;
        }

        public bool Post(Java.Lang.Runnable runnable)
        {
            _looper.Post(runnable.Run);
            return true;
        }
    }
}

namespace Android.Net
{
    public class Uri
    {
        private readonly System.Uri _uri;

        private Uri(string uri)
        {
            _uri = new System.Uri(uri);
        }

        public static Uri Parse(string uriString) => new Uri(uriString);

        public string Host => _uri.Host;

        public IList<string> PathSegments => _uri.AbsolutePath.Split('/', StringSplitOptions.RemoveEmptyEntries);

        public override string ToString() => _uri.OriginalString;
    }
}

namespace Android.Content
{
    public class Context
    {
        public const string InputMethodService = "input_method";

        public Context ApplicationContext => Android.App.Application.Context;

        public Resources Resources => new Resources(Android.App.Application.Package);

        public string PackageName => Android.App.Application.PackageName;

        public object GetSystemService(string name) => new Android.Views.InputMethods.InputMethodManager();

        public void StartActivity(Type type) => StartActivity(new Intent(this, type));

        /// <summary>
        /// Starts the activity the intent names on the main looper; an intent that names none (a
        /// link to open, a mail to write) leaves the app, and is kept in OpenedIntents.
        /// </summary>
        public void StartActivity(Intent intent)
        {
            if (intent.Component == null)
                Android.App.Application.OpenedIntents.Add(intent);
            else
                Looper.MainLooper.Post(() => Android.App.Activity.Launch(intent));
        }
    }

    public class Intent
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSendto = "android.intent.action.SENDTO";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";

        public Intent(Context packageContext, Type type)
        {
            Component = type;
        }

        public Intent(string action, Android.Net.Uri uri = null)
        {
            Action = action;
            Data = uri;
        }

        public Type Component { get; }
        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }

        public override string ToString() => Action + " " + Data;
    }

    public class DialogClickEventArgs : EventArgs
    {
    }
}

namespace Android.Content.PM
{
    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }
}

namespace Android.Content.Res
{
    /// <summary>
    /// The app's resources: their ids are the constants of its Resource class (Resource.Designer.cs),
    /// their files are embedded in its assembly under their folder, as layout/main.xml.
    /// </summary>
    public class Resources
    {
        private readonly Assembly _package;

        public Resources(Assembly package)
        {
            _package = package;
        }

        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();

        private IEnumerable<FieldInfo> Fields(string type = null) => _package.GetTypes()
            .Where(t => t.DeclaringType?.Name == "Resource" && (type == null || t.Name == type))
            .SelectMany(t => t.GetFields());

        public int GetIdentifier(string name, string defType, string defPackage)
            => (int?)Fields(char.ToUpperInvariant(defType[0]) + defType.Substring(1)).FirstOrDefault(f => f.Name == name)?.GetValue(null) ?? 0;

        public string GetResourceEntryName(int resid) => Fields().FirstOrDefault(f => f.GetValue(null) is int id && id == resid)?.Name;

        public XDocument GetLayout(int id) => XDocument.Load(_package.GetManifestResourceStream("layout/" + GetResourceEntryName(id) + ".xml"));
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : System.Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class IntentFilterAttribute : System.Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public string DataScheme { get; set; }
        public string[] DataHosts { get; set; }
    }

    /// <summary>
    /// The app's process: its package, its activities (the last one in front) and what it sent
    /// out of the app.
    /// </summary>
    public class Application : Context
    {
        public static Context Context { get; private set; }
        public static Assembly Package { get; private set; }
        public static new string PackageName { get; private set; }
        public static List<Activity> Activities { get; } = new List<Activity>();
        public static List<Intent> OpenedIntents { get; } = new List<Intent>();
        public static List<string> Toasts { get; } = new List<string>();

        /// <summary>
        /// Starts the app's process: the package is the assembly holding its code, resources and
        /// manifest (AndroidManifest.xml).
        /// </summary>
        public static void Start(Assembly package)
        {
            Package = package;
            PackageName = XDocument.Load(package.GetManifestResourceStream("AndroidManifest.xml")).Root.Attribute("package").Value;
            Activities.Clear();
            OpenedIntents.Clear();
            Toasts.Clear();
            Dialog.Showing.Clear();
            Context = new Application();
        }
    }

    public class Activity : Context
    {
        public Intent Intent { get; private set; }
        public string Title { get; set; }
        public Application Application => (Application)Application.Context;
        public LayoutInflater LayoutInflater => LayoutInflater.From(this);
        public View ContentView { get; private set; }
        public View CurrentFocus => ContentView;

        internal static void Launch(Intent intent)
        {
            var previous = Application.Activities.LastOrDefault();
            var activity = (Activity)Activator.CreateInstance(intent.Component);
            activity.Intent = intent;
            Application.Activities.Add(activity);
            activity.OnCreate(null);
            if (previous?.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true)
                previous.Finish();
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnDestroy()
        {
        }

        public void SetContentView(int layoutResId) => ContentView = LayoutInflater.Inflate(layoutResId, null);

        public T FindViewById<T>(int id) where T : View => ContentView.FindViewById<T>(id);

        public virtual void OnBackPressed() => Finish();

        public void Finish()
        {
            if (Application.Activities.Remove(this))
                OnDestroy();
        }

        public void RunOnUiThread(Action action) => Looper.MainLooper.Post(action);
    }

    public class Dialog
    {
        /// <summary>
        /// The dialogs on screen, the last one in front.
        /// </summary>
        public static List<Dialog> Showing { get; } = new List<Dialog>();

        public bool IsShowing
        {
            get { lock (Showing) return Showing.Contains(this); }
        }

        public void Show()
        {
            lock (Showing) Showing.Add(this);
        }

        public void Dismiss()
        {
            lock (Showing) Showing.Remove(this);
        }

        public event EventHandler CancelEvent;

        /// <summary>
        /// Cancels the dialog, as the back key or a tap outside it does: it closes, then its cancel
        /// handlers run.
        /// </summary>
        public void Cancel()
        {
            Dismiss();
            CancelEvent?.Invoke(this, EventArgs.Empty);
        }
    }

    public class ProgressDialog : Dialog
    {
        public string Message { get; set; }
    }

    public class AlertDialog : Dialog
    {
        public string Title { get; private set; }
        public string Message { get; private set; }
        public List<(string Text, EventHandler<DialogClickEventArgs> Handler)> Buttons { get; } = new List<(string, EventHandler<DialogClickEventArgs>)>();

        /// <summary>
        /// Taps the button with this text: its handler runs and the dialog closes.
        /// </summary>
        public void Click(string text)
        {
            var button = Buttons.First(b => string.Equals(b.Text, text, StringComparison.OrdinalIgnoreCase));
            Dismiss();
            button.Handler?.Invoke(this, new DialogClickEventArgs());
        }

        public class Builder
        {
            private readonly AlertDialog _dialog = new AlertDialog();

            public Builder(Context context)
            {
            }

            public Builder SetIconAttribute(int attrId) => this;

            public Builder SetTitle(string title)
            {
                _dialog.Title = title;
                return this;
            }

            public Builder SetMessage(string message)
            {
                _dialog.Message = message;
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                _dialog.Buttons.Add((text, handler));
                return this;
            }

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => SetPositiveButton(text, handler);

            public AlertDialog Show()
            {
                _dialog.Show();
                return _dialog;
            }
        }
    }
}
