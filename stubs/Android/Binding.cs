// Stand-in for MvvmCross 5's data binding on Android (not served here), written from the app's
// calls: a fluent binding set whose bindings show a source property on a target view through a
// named value converter, follow its changes, and write edited text and checked states back.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using Android.Content;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platform;
using MvvmCross.Platform.Converters;

namespace MvvmCross.Binding
{
    /// <summary>
    /// The value converters the bindings name, registered by the setup.
    /// </summary>
    public class MvxValueConverterRegistry : Dictionary<string, IMvxValueConverter>
    {
    }
}

namespace MvvmCross.Binding.BindingContext
{
    public interface IMvxBindingContext : IDisposable
    {
        object DataContext { get; set; }
        void Add(IDisposable binding);
    }

    public interface IMvxBindingContextOwner
    {
        IMvxBindingContext BindingContext { get; }
    }

    public class MvxTaskBasedBindingContext : IMvxBindingContext
    {
        private readonly List<IDisposable> _bindings = new List<IDisposable>();

        /// <summary>
        /// In this stub, setting DataContext only stores the value, so bindings already applied
        /// keep their old source. MvvmCross's binding context instead passes a new data context on
        /// to each binding it holds.
        /// </summary>
        public object DataContext { get; set; }

        public void Add(IDisposable binding) => _bindings.Add(binding);

        public void Dispose()
        {
            _bindings.ForEach(b => b.Dispose());
            _bindings.Clear();
        }
    }

    public static class MvxBindingContextOwnerExtensions
    {
        public static MvxFluentBindingDescriptionSet<TOwner, TSource> CreateBindingSet<TOwner, TSource>(this TOwner owner) where TOwner : IMvxBindingContextOwner
            => new MvxFluentBindingDescriptionSet<TOwner, TSource>(owner);
    }

    public class MvxFluentBindingDescriptionSet<TOwner, TSource> where TOwner : IMvxBindingContextOwner
    {
        private readonly TOwner _owner;
        private readonly List<MvxFluentBindingDescription> _descriptions = new List<MvxFluentBindingDescription>();

        public MvxFluentBindingDescriptionSet(TOwner owner)
        {
            _owner = owner;
        }

        public MvxFluentBindingDescription<TTarget, TSource> Bind<TTarget>(TTarget target)
        {
            var description = new MvxFluentBindingDescription<TTarget, TSource>(target);
            _descriptions.Add(description);
            return description;
        }

        /// <summary>
        /// Binds every description to the owner's data context.
        /// </summary>
        public void Apply()
        {
            foreach (var description in _descriptions)
                _owner.BindingContext.Add(description.Apply(_owner.BindingContext.DataContext));
        }
    }

    public class MvxFluentBindingDescription
    {
        /// <summary>
        /// Targets that are not properties: as MvvmCross's Android bindings name them.
        /// </summary>
        private static readonly Dictionary<string, Action<object, object>> CustomTargets = new Dictionary<string, Action<object, object>>
        {
            ["TextColor"] = (view, value) => ((TextView)view).SetTextColor((Android.Graphics.Color)value),
            ["BackgroundColor"] = (view, value) => ((View)view).SetBackgroundColor((Android.Graphics.Color)value),
            ["DrawableName"] = (view, value) => ((ImageView)view).SetImageResource(((View)view).Resources.GetIdentifier((string)value, "drawable", null))
        };

        private readonly object _target;
        protected string TargetName;
        protected string SourcePath;
        protected string ConverterName;
        protected object ConverterParameter;

        protected MvxFluentBindingDescription(object target)
        {
            _target = target;
        }

        protected static string Path(LambdaExpression expression)
        {
            var body = expression.Body is UnaryExpression unary ? unary.Operand : expression.Body;
            var names = new List<string>();
            for (var member = body as MemberExpression; member != null; member = member.Expression as MemberExpression)
                names.Insert(0, member.Member.Name);
            return string.Join(".", names);
        }

        /// <summary>
        /// Shows the source's value now and on each change of its first property; edited text
        /// and checked states go back to the source.
        /// </summary>
        internal IDisposable Apply(object source)
        {
            var names = SourcePath.Split('.');
            object Read() => names.Aggregate(source, (value, name) => value?.GetType().GetProperty(name).GetValue(value));
            void Update(object sender, PropertyChangedEventArgs e)
            {
                // An empty or null PropertyName is ignored here, though MvvmCross takes it to mean
                // that every property changed and refreshes the binding.
                if (e.PropertyName == names[0])
                    Show(Read());
            }

            Show(Read());
            var notifier = source as INotifyPropertyChanged;
            if (notifier != null)
                notifier.PropertyChanged += Update;
            void Write(object value) => source.GetType().GetProperty(SourcePath).SetValue(source, value);
            if (_target is EditText edit && TargetName == "Text")
                edit.TextChanged += (s, e) => Write(edit.Text);
            if (_target is CompoundButton button && TargetName == "Checked")
                button.CheckedChange += (s, e) => Write(button.Checked);
            return new Unsubscriber(() =>
            {
                if (notifier != null)
                    notifier.PropertyChanged -= Update;
            });
        }

        private void Show(object value)
        {
            var property = _target.GetType().GetProperty(TargetName);
            if (ConverterName != null)
                value = Mvx.Resolve<MvxValueConverterRegistry>()[ConverterName].Convert(value, property?.PropertyType ?? typeof(object), ConverterParameter, CultureInfo.CurrentUICulture);
            if (CustomTargets.TryGetValue(TargetName, out var setter))
                setter(_target, value);
            else if (property.PropertyType == typeof(string))
                property.SetValue(_target, value?.ToString());
            else
                property.SetValue(_target, value == null || property.PropertyType.IsInstanceOfType(value) ? value : System.Convert.ChangeType(value, property.PropertyType, CultureInfo.InvariantCulture));
        }

        private class Unsubscriber : IDisposable
        {
            private readonly Action _dispose;

            public Unsubscriber(Action dispose)
            {
                _dispose = dispose;
            }

            public void Dispose() => _dispose();
        }
    }

    public class MvxFluentBindingDescription<TTarget, TSource> : MvxFluentBindingDescription
    {
        public MvxFluentBindingDescription(TTarget target) : base(target)
        {
        }

        public MvxFluentBindingDescription<TTarget, TSource> For(Expression<Func<TTarget, object>> targetProperty) => For(Path(targetProperty));

        public MvxFluentBindingDescription<TTarget, TSource> For(string targetName)
        {
            TargetName = targetName;
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> To(Expression<Func<TSource, object>> sourceProperty)
        {
            SourcePath = Path(sourceProperty);
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> WithConversion(string converterName, object converterParameter = null)
        {
            ConverterName = converterName;
            ConverterParameter = converterParameter;
            return this;
        }
    }
}

namespace MvvmCross.Binding.Droid.Views
{
    /// <summary>
    /// A list row: its template inflated, with the item as the data context of its bindings.
    /// </summary>
    public class MvxListItemView : FrameLayout, IMvxBindingContextOwner
    {
        public MvxListItemView(Context context, LayoutInflater layoutInflater, object dataContext, int templateId) : base(context)
        {
            BindingContext = new MvxTaskBasedBindingContext { DataContext = dataContext };
            layoutInflater.Inflate(templateId, this);
        }

        public IMvxBindingContext BindingContext { get; }
    }
}
