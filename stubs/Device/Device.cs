// Stand-in for an Android device (none here): does Android's part for the app and no more. It
// starts the app's process with a data folder of its own, launches the launcher activity (with a
// link as the intent's data, when given one), runs the main looper, prints the screen once
// loading has settled after each step, and takes commands from standard input (taps, typing,
// dialog answers, the network turned off or on, back).
// Usage: dotnet run --project stubs/Device -- [--data <folder>] [link]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using AndroidHUD;
using Microcharts.Droid;
using MvvmCross.Binding.Droid.Views;
using MvvmCross.Droid.Support.V7.AppCompat;
using Plugin.Connectivity;

namespace Stubs.Device
{
    public class Device : IDisposable
    {
        public const string Commands = "commands: tap <text> [#n] | type <field id> <text> | answer <button> | network off/on | back | quit";

        private readonly SynchronizationContext _previousContext = SynchronizationContext.Current;
        private int _toastsSeen;
        private int _intentsSeen;

        /// <summary>
        /// Starts the app with its data (its documents folder) in the folder, and settles.
        /// </summary>
        public Device(string dataFolder, string link = null)
        {
            Directory.CreateDirectory(Path.Combine(dataFolder, "Documents"));
            Environment.SetEnvironmentVariable("HOME", dataFolder);
            SynchronizationContext.SetSynchronizationContext(new LooperSynchronizationContext());
            var package = Assembly.Load("Fr.PelsaNia.EthermineDashboard.Droid");
            Application.Start(package);
            var launcher = package.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            var intent = new Intent(Application.Context, launcher) { Action = link == null ? Intent.ActionMain : Intent.ActionView };
            if (link != null)
                intent.Data = Android.Net.Uri.Parse(link);
            Application.Context.StartActivity(intent);
            Settle();
        }

        public Activity Activity => Application.Activities.LastOrDefault();

        /// <summary>
        /// Gives this thread back its own main loop.
        /// </summary>
        public void Dispose() => SynchronizationContext.SetSynchronizationContext(_previousContext);

        /// <summary>
        /// Runs the main looper until nothing has come for half a second.
        /// </summary>
        public void Settle()
        {
            for (var idle = 0; idle < 5; idle = Looper.MainLooper.RunNext(100) ? 0 : idle + 1)
            {
            }
        }

        public IEnumerable<View> Visible(View view)
        {
            if (view == null || view.Visibility != ViewStates.Visible)
                return Enumerable.Empty<View>();
            var group = view as ViewGroup;
            return new[] { view }.Concat(Enumerable.Range(0, group?.ChildCount ?? 0).SelectMany(i => Visible(group.GetChildAt(i))));
        }

        /// <summary>
        /// Taps the n-th (from 0) visible text; the tap goes to it or to the nearest view around it
        /// that takes taps.
        /// </summary>
        public void Tap(string text, int index = 0)
        {
            View view = Visible(Activity.ContentView).OfType<TextView>().Where(v => v.Text?.Trim() == text).ElementAt(index);
            while (!view.HasClickHandler && !(view is CompoundButton))
                view = view.Parent;
            view.PerformClick();
            Settle();
        }

        public void Type(string fieldId, string text)
        {
            Activity.FindViewById<EditText>(Activity.Resources.GetIdentifier(fieldId, "id", null)).Text = text;
            Settle();
        }

        public void Answer(string button)
        {
            lock (Dialog.Showing)
                Dialog.Showing.OfType<AlertDialog>().Last().Click(button);
            Settle();
        }

        /// <summary>
        /// Turns the device's network off or on, as turning Wi-Fi and data off or on does.
        /// </summary>
        public void Network(bool connected)
        {
            CrossConnectivity.Current.IsConnected = connected;
            Settle();
        }

        /// <summary>
        /// The back key: it cancels the dialog in front, if any, else goes to the activity.
        /// </summary>
        public void Back()
        {
            AlertDialog dialog;
            lock (Dialog.Showing)
                dialog = Dialog.Showing.OfType<AlertDialog>().LastOrDefault();
            if (dialog != null)
                dialog.Cancel();
            else
                Activity.OnBackPressed();
            Settle();
        }

        /// <summary>
        /// The toolbar, the visible views (a text view with its id, a list row on one line), the
        /// busy indicator and dialogs, and the toasts and links sent since the last screen.
        /// </summary>
        public string Screen()
        {
            var screen = new StringBuilder();
            if (Activity == null)
                return "(the app is closed)\n";
            if (Activity is MvxAppCompatActivity activity && activity.SupportActionBar?.IsShowing == true)
                screen.AppendLine($"== {activity.SupportActionBar.Title}{(string.IsNullOrEmpty(activity.SupportActionBar.Subtitle) ? "" : " - " + activity.SupportActionBar.Subtitle)} ==");
            Render(Activity.ContentView, screen, "");
            foreach (var dialog in Dialog.Showing.ToList())
                screen.AppendLine(dialog is AlertDialog alert
                    ? $"dialog: {alert.Title}: {alert.Message} {string.Concat(alert.Buttons.Select(b => $"[{b.Text}]"))}"
                    : $"busy: {((ProgressDialog)dialog).Message}");
            lock (Application.Toasts)
                foreach (var toast in Application.Toasts.Skip(_toastsSeen))
                    screen.AppendLine("toast: " + toast);
            foreach (var intent in Application.OpenedIntents.Skip(_intentsSeen))
                screen.AppendLine("opened: " + intent);
            _toastsSeen = Application.Toasts.Count;
            _intentsSeen = Application.OpenedIntents.Count;
            return screen.ToString();
        }

        private string Name(View view) => view.Id == 0 ? null : Activity.Resources.GetResourceEntryName(view.Id);

        private string Text(View view)
        {
            switch (view)
            {
                case EditText edit:
                    return $"{Name(edit)}: [{(string.IsNullOrEmpty(edit.Text) ? edit.Hint : edit.Text)}]";
                case CompoundButton check:
                    return $"[{(check.Checked ? "x" : " ")}] {check.Text}";
                case Button button:
                    return $"<{button.Text}>";
                case TextView textView when !string.IsNullOrWhiteSpace(textView.Text):
                    return textView.Text.Trim();
                case ChartView chart:
                    return $"{Name(chart)}: {chart.Chart.Entries.Count()} points from {chart.Chart.MinValue} to {chart.Chart.MaxValue}";
                default:
                    return null;
            }
        }

        private void Render(View view, StringBuilder screen, string indent)
        {
            if (view is MvxListItemView row)
            {
                screen.AppendLine(indent + "- " + string.Join(" | ", Visible(row).Select(Text).Where(t => t != null)));
                return;
            }
            var text = Text(view);
            if (text != null && view.Visibility == ViewStates.Visible)
                screen.AppendLine(indent + (view.GetType() == typeof(TextView) && view.Id != 0 ? Name(view) + ": " : "") + text);
            if (view is ViewGroup group && !(view is Toolbar) && view.Visibility == ViewStates.Visible)
            {
                var panel = Name(group)?.EndsWith("Panel") == true;
                if (panel)
                    screen.AppendLine($"[{Name(group)}]");
                for (var i = 0; i < group.ChildCount; i++)
                    Render(group.GetChildAt(i), screen, panel ? indent + "  " : indent);
            }
        }

        public static void Main(string[] args)
        {
            var hasData = args.Length > 1 && args[0] == "--data";
            var device = new Device(hasData ? args[1] : Path.Combine(Path.GetTempPath(), "ethermine-device"), args.Skip(hasData ? 2 : 0).FirstOrDefault());
            Console.WriteLine(Commands);
            Console.Write(device.Screen());
            for (var line = Console.ReadLine(); line != null && line.Trim() != "quit" && device.Activity != null; line = Console.ReadLine())
            {
                var words = line.Trim().Split(' ', 2);
                var argument = words.Length > 1 ? words[1] : "";
                try
                {
                    switch (words[0])
                    {
                        case "tap":
                            var index = argument.LastIndexOf(" #", StringComparison.Ordinal);
                            if (index > 0 && int.TryParse(argument.Substring(index + 2), out var n))
                                device.Tap(argument.Substring(0, index), n - 1);
                            else
                                device.Tap(argument);
                            break;
                        case "type":
                            var field = argument.Split(' ', 2);
                            device.Type(field[0], field.Length > 1 ? field[1] : "");
                            break;
                        case "answer":
                            device.Answer(argument);
                            break;
                        case "network" when argument == "off" || argument == "on":
                            device.Network(argument == "on");
                            break;
                        case "back":
                            device.Back();
                            break;
                        default:
                            Console.WriteLine(Commands);
                            continue;
                    }
                }
                catch (Exception e) when (e is InvalidOperationException || e is ArgumentOutOfRangeException || e is NullReferenceException)
                {
                    Console.WriteLine("nothing to do that on: " + line);
                    continue;
                }
                Console.WriteLine("--");
                Console.Write(device.Screen());
            }
        }
    }
}
