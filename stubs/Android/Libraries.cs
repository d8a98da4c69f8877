// Stand-ins for the Android-only libraries the app uses, none served here, written from the app's
// calls: AndHUD (a progress dialog), Plugin.CurrentActivity, ZXing.Net.Mobile's permission
// handler, Microcharts with its ChartView (a renderer: it keeps the chart, draws nothing) and
// SQLite.Net's Android platform.
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Views;
using SkiaSharp;

namespace AndroidHUD
{
    public enum MaskType
    {
        None = 1,
        Clear = 2,
        Black = 3
    }

    public class AndHUD
    {
        public static AndHUD Shared { get; } = new AndHUD();

        public Dialog CurrentDialog { get; private set; }

        public void Show(Context context, string status = null, int progress = -1, MaskType maskType = MaskType.Black)
        {
            CurrentDialog?.Dismiss();
            CurrentDialog = new ProgressDialog { Message = status };
            CurrentDialog.Show();
        }

        public void Dismiss(Context context = null)
        {
            CurrentDialog?.Dismiss();
            CurrentDialog = null;
        }
    }
}

namespace Plugin.CurrentActivity
{
    public class CurrentActivityImplementation
    {
        /// <summary>
        /// The activity in front.
        /// </summary>
        public Activity Activity => Application.Activities.LastOrDefault();
    }

    public static class CrossCurrentActivity
    {
        public static CurrentActivityImplementation Current { get; } = new CurrentActivityImplementation();
    }
}

namespace ZXing.Net.Mobile.Android
{
    public static class PermissionsHandler
    {
        /// <summary>
        /// No scanner waits on a permission here.
        /// </summary>
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, global::Android.Content.PM.Permission[] grantResults)
        {
        }
    }
}

namespace Microcharts
{
    public enum PointMode
    {
        None,
        Circle,
        Square
    }

    public enum LineMode
    {
        None,
        Spline,
        Straight
    }

    public class Entry
    {
        public Entry(float value)
        {
            Value = value;
        }

        public float Value { get; }
        public string Label { get; set; }
        public string ValueLabel { get; set; }
        public SKColor Color { get; set; }
    }

    public abstract class Chart
    {
        public IEnumerable<Entry> Entries { get; set; }
        public float MinValue { get; set; }
        public float MaxValue { get; set; }
        public float LabelTextSize { get; set; }
        public float Margin { get; set; }
        public SKColor BackgroundColor { get; set; }
        public PointMode PointMode { get; set; }
        public float PointSize { get; set; }
        public byte PointAreaAlpha { get; set; }
    }

    public class LineChart : Chart
    {
        public byte LineAreaAlpha { get; set; }
        public LineMode LineMode { get; set; }
        public float LineSize { get; set; }
    }

    public class BarChart : Chart
    {
        public byte BarAreaAlpha { get; set; }
    }
}

namespace Microcharts.Droid
{
    public class ChartView : View
    {
        public ChartView(Context context) : base(context)
        {
        }

        public Microcharts.Chart Chart { get; set; }
    }
}

namespace SQLite.Net.Platform.XamarinAndroid
{
    public class SQLitePlatformAndroidN : SQLite.Net.Interop.ISQLitePlatform
    {
    }
}
