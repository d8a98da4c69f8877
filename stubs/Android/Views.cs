// Stand-in for Android's views and widgets (Mono.Android, a device's UI toolkit, is not served
// here), written from the app's calls: a tree of views in memory that the layout inflater builds
// from the app's layout files, with no drawing; the device stand-in prints it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;

namespace Android.Graphics
{
    public struct Color
    {
        public Color(int r, int g, int b, int a)
        {
            R = (byte)r;
            G = (byte)g;
            B = (byte)b;
            A = (byte)a;
        }

        public byte R { get; }
        public byte G { get; }
        public byte B { get; }
        public byte A { get; }

        public override string ToString() => $"#{A:x2}{R:x2}{G:x2}{B:x2}";
    }
}

namespace Android.Util
{
    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1
    }

    public class DisplayMetrics
    {
        public float Density { get; set; } = 1;
    }

    public static class TypedValue
    {
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics)
            => unit == ComplexUnitType.Dip ? value * metrics.Density : value;
    }
}

namespace Android.Text
{
    public class TextChangedEventArgs : EventArgs
    {
    }
}

namespace Android.Views.InputMethods
{
    public enum HideSoftInputFlags
    {
        None = 0
    }

    public class InputMethodManager
    {
        /// <summary>
        /// There is no soft keyboard here; nothing was hidden.
        /// </summary>
        public bool HideSoftInputFromWindow(object windowToken, HideSoftInputFlags flags) => false;
    }
}

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }

    public class MotionEvent
    {
    }

    public class View
    {
        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }
        public ViewGroup Parent { get; internal set; }
        public Resources Resources => Context.Resources;
        public int Id { get; set; }
        public ViewStates Visibility { get; set; }
        public string ContentDescription { get; set; }
        /// <summary>
        /// The token is the view itself here, while Android gives an IBinder that is null while the
        /// view is detached.
        /// </summary>
        public object WindowToken => this;
        public Color BackgroundColor { get; private set; }

        public event EventHandler Click;

        public bool HasClickHandler => Click != null;

        public void SetBackgroundColor(Color color) => BackgroundColor = color;

        /// <summary>
        /// The listener is dropped here; Android keeps it and calls it on touches.
        /// </summary>
        public void SetOnTouchListener(IOnTouchListener listener)
        {
        }

        public virtual bool PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
            return Click != null;
        }

        public T FindViewById<T>(int id) where T : View => (T)Find(id);

        protected virtual View Find(int id) => Id == id ? this : null;

        public interface IOnTouchListener
        {
            bool OnTouch(View v, MotionEvent e);
        }
    }

    public class ViewGroup : View
    {
        private readonly List<View> _children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public int ChildCount => _children.Count;

        public View GetChildAt(int index) => _children[index];

        public void AddView(View child)
        {
            // A child that already has a parent is added again here; Android throws
            // IllegalStateException.
            child.Parent = this;
            _children.Add(child);
        }

        /// <summary>
        /// Children keep their Parent here; Android clears it when it removes them.
        /// </summary>
        public void RemoveAllViews() => _children.Clear();

        protected override View Find(int id) => base.Find(id) ?? _children.Select(c => c.FindViewById<View>(id)).FirstOrDefault(v => v != null);
    }

    /// <summary>
    /// Builds views from the app's layout files: an element names the view's class (a widget,
    /// or a full class name), the android: attributes set its id, text, hint, visibility, image
    /// and checked state.
    /// </summary>
    public class LayoutInflater
    {
        private readonly Context _context;

        private LayoutInflater(Context context)
        {
            _context = context;
        }

        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot = true)
        {
            var view = Build(_context.Resources.GetLayout(resource).Root);
            if (root != null && attachToRoot)
                root.AddView(view);
            // The inflated view comes back even when it is attached; Android returns the root in
            // that case.
            return view;
        }

        private View Build(XElement element)
        {
            var name = element.Name.LocalName;
            var type = typeof(View).Assembly.GetTypes().Concat(Android.App.Application.Package.GetTypes())
                .First(t => typeof(View).IsAssignableFrom(t) && (name.Contains('.') ? string.Equals(t.FullName, name, StringComparison.OrdinalIgnoreCase) : t.Namespace.StartsWith("Android.") && t.Name == name));
            var view = (View)Activator.CreateInstance(type, _context);
            string Attribute(string attribute) => (string)element.Attributes().FirstOrDefault(a => a.Name.LocalName == attribute);
            string Reference(string attribute) => Attribute(attribute)?.Substring(Attribute(attribute).IndexOf('/') + 1);

            if (Attribute("id") != null)
                view.Id = _context.Resources.GetIdentifier(Reference("id"), "id", null);
            if (Attribute("visibility") != null)
                view.Visibility = Enum.Parse<ViewStates>(Attribute("visibility"), true);
            if (view is Android.Widget.TextView textView)
            {
                textView.Text = Attribute("text");
                textView.Hint = Attribute("hint");
            }
            if (view is Android.Widget.CompoundButton button)
                button.Checked = Attribute("checked") == "true";
            if (view is Android.Widget.ImageView image && Attribute("src") != null)
                image.SetImageResource(_context.Resources.GetIdentifier(Reference("src"), "drawable", null));
            if (view is ViewGroup group)
                foreach (var child in element.Elements())
                    group.AddView(Build(child));
            return view;
        }
    }
}

namespace Android.Widget
{
    using Android.Views;

    public enum ToastLength
    {
        Short = 0,
        Long = 1
    }

    /// <summary>
    /// A shown toast is kept in Application.Toasts for the device stand-in to show.
    /// </summary>
    public class Toast
    {
        private readonly string _text;

        private Toast(string text)
        {
            _text = text;
        }

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);

        public void Show()
        {
            lock (Android.App.Application.Toasts)
                Android.App.Application.Toasts.Add(_text);
        }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context)
        {
        }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context)
        {
        }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }

        public int ImageResource { get; private set; }

        public void SetImageResource(int resId) => ImageResource = resId;
    }

    public class TextView : View
    {
        private string _text;

        public TextView(Context context) : base(context)
        {
        }

        public event EventHandler<Android.Text.TextChangedEventArgs> TextChanged;

        public string Hint { get; set; }
        public Color TextColor { get; private set; }

        public string Text
        {
            get => _text;
            set
            {
                // Setting an equal text raises no TextChanged here, while Android notifies its
                // watchers on every set.
                if (_text == value)
                    return;
                _text = value;
                TextChanged?.Invoke(this, new Android.Text.TextChangedEventArgs());
            }
        }

        public void SetTextColor(Color color) => TextColor = color;
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }
    }

    public class CheckedTextView : TextView
    {
        public CheckedTextView(Context context) : base(context)
        {
        }
    }

    public class CompoundButton : Button
    {
        private bool _checked;

        public CompoundButton(Context context) : base(context)
        {
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public bool Checked
        {
            get => _checked;
            set
            {
                if (_checked == value)
                    return;
                _checked = value;
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs());
            }
        }

        /// <summary>
        /// A tap toggles the checked state.
        /// </summary>
        public override bool PerformClick()
        {
            Checked = !Checked;
            base.PerformClick();
            // This is always true here; Android returns whether a listener handled the click.
            return true;
        }

        public class CheckedChangeEventArgs : EventArgs
        {
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context)
        {
        }
    }

    public class Switch : CompoundButton
    {
        public Switch(Context context) : base(context)
        {
        }
    }

    public class SeekBar : View
    {
        public SeekBar(Context context) : base(context)
        {
        }

        private int _progress;

        public event EventHandler<ProgressChangedEventArgs> ProgressChanged;

        public int Progress
        {
            get => _progress;
            set
            {
                // The value is not clamped here, and the event is raised on every set; Android
                // clamps it and reports only changes.
                _progress = value;
                ProgressChanged?.Invoke(this, new ProgressChangedEventArgs());
            }
        }

        public class ProgressChangedEventArgs : EventArgs
        {
        }
    }
}

namespace Android.Support.V4.View
{
    /// <summary>
    /// The support library's view helpers; MinerPage1Fragment imports the namespace, and calls none.
    /// </summary>
    public static class ViewCompat
    {
    }
}

namespace Android.Support.V7.Widget
{
    using Android.Views;

    public class Toolbar : ViewGroup
    {
        public Toolbar(Context context) : base(context)
        {
        }

        public string Title { get; set; }
        public string Subtitle { get; set; }
    }
}
