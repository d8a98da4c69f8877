// Stand-in for MvvmCross 5's view models, navigation and application (MvvmCross is not served
// here), written from this project's calls: every show, hint and close goes to the one
// IMvxViewDispatcher that the platform registers.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using MvvmCross.Platform;
using MvvmCross.Platform.IoC;

namespace MvvmCross.Core.ViewModels
{
    public interface IMvxViewModel : INotifyPropertyChanged
    {
        void Start();
    }

    public interface IMvxBundle
    {
        IDictionary<string, string> Data { get; }
    }

    public class MvxBundle : IMvxBundle
    {
        public MvxBundle(IDictionary<string, string> data = null)
        {
            Data = data ?? new Dictionary<string, string>();
        }

        public IDictionary<string, string> Data { get; }
    }

    public class MvxRequestedBy
    {
    }

    public class MvxViewModelRequest
    {
        public MvxViewModelRequest(Type viewModelType, IMvxBundle parameterBundle = null)
        {
            ViewModelType = viewModelType;
            ParameterValues = parameterBundle?.Data ?? new Dictionary<string, string>();
        }

        public Type ViewModelType { get; }
        public IDictionary<string, string> ParameterValues { get; }
    }

    public abstract class MvxPresentationHint
    {
    }

    public class MvxClosePresentationHint : MvxPresentationHint
    {
        public MvxClosePresentationHint(IMvxViewModel viewModelToClose)
        {
            ViewModelToClose = viewModelToClose;
        }

        public IMvxViewModel ViewModelToClose { get; }
    }

    /// <summary>
    /// Registered by the platform; shows the requested view models and applies the hints.
    /// </summary>
    public interface IMvxViewDispatcher
    {
        bool ShowViewModel(MvxViewModelRequest request);
        bool ChangePresentation(MvxPresentationHint hint);
    }

    public abstract class MvxViewModel : IMvxViewModel
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void Start()
        {
        }

        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (Equals(storage, value))
                return false;
            storage = value;
            RaisePropertyChanged(propertyName);
            return true;
        }

        public void RaisePropertyChanged<T>(Expression<Func<T>> property) => RaisePropertyChanged(((MemberExpression)property.Body).Member.Name);

        /// <summary>
        /// The event is raised at once on the calling thread, whereas MvvmCross by default marshals
        /// PropertyChanged to the UI thread.
        /// </summary>
        public void RaisePropertyChanged(string whichProperty) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(whichProperty));

        protected bool ShowViewModel<TViewModel>() where TViewModel : IMvxViewModel => ShowViewModel(typeof(TViewModel));

        /// <summary>
        /// The presentation bundle and requestedBy are ignored here and only the type and
        /// parameters reach the dispatcher, whereas MvvmCross passes the presentation values on in
        /// the request.
        /// </summary>
        protected bool ShowViewModel(Type viewModelType, IMvxBundle parameterBundle = null, IMvxBundle presentationBundle = null, MvxRequestedBy requestedBy = null)
            => Mvx.Resolve<IMvxViewDispatcher>().ShowViewModel(new MvxViewModelRequest(viewModelType, parameterBundle));

        protected bool ChangePresentation(MvxPresentationHint hint) => Mvx.Resolve<IMvxViewDispatcher>().ChangePresentation(hint);

        protected bool Close(IMvxViewModel viewModel) => ChangePresentation(new MvxClosePresentationHint(viewModel));
    }

    /// <summary>
    /// Runs the handlers listening to a property of the source each time it changes.
    /// </summary>
    public class MvxPropertyChangedListener : IDisposable
    {
        private readonly INotifyPropertyChanged _source;
        private readonly List<(string Name, Action Handler)> _handlers = new List<(string, Action)>();

        public MvxPropertyChangedListener(INotifyPropertyChanged source)
        {
            _source = source;
            _source.PropertyChanged += OnPropertyChanged;
        }

        public MvxPropertyChangedListener Listen<T>(Expression<Func<T>> property, Action handler)
        {
            _handlers.Add((((MemberExpression)property.Body).Member.Name, handler));
            return this;
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            foreach (var (name, handler) in _handlers.Where(h => h.Name == e.PropertyName).ToList())
                handler();
        }

        public void Dispose() => _source.PropertyChanged -= OnPropertyChanged;
    }

    public interface IMvxCommand : ICommand
    {
    }

    public class MvxCommand : IMvxCommand
    {
        private readonly Action _execute;

        public MvxCommand(Action execute)
        {
            _execute = execute;
        }

        /// <summary>
        /// Handlers are dropped here and CanExecute is fixed at true, whereas MvvmCross's
        /// MvxCommand can take a canExecute delegate and raises CanExecuteChanged through
        /// RaiseCanExecuteChanged.
        /// </summary>
        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => _execute();
    }

    public class MvxCommand<T> : IMvxCommand
    {
        private readonly Action<T> _execute;

        public MvxCommand(Action<T> execute)
        {
            _execute = execute;
        }

        /// <summary>
        /// As in the non-generic command, handlers are dropped and CanExecute is fixed at true,
        /// unlike MvvmCross's MvxCommand&lt;T&gt;, which accepts a canExecute check.
        /// </summary>
        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => _execute((T)parameter);
    }

    /// <summary>
    /// Creates a view model for a request and initialises it.
    /// </summary>
    public interface IMvxViewModelLocator
    {
        IMvxViewModel Load(Type viewModelType, IMvxBundle parameterValues, IMvxBundle savedState);
    }

    public interface IMvxViewModelLoader
    {
        IMvxViewModel LoadViewModel(MvxViewModelRequest request, IMvxBundle savedState);
    }

    public interface IMvxApplication : IMvxViewModelLoader
    {
        void Initialize();
    }

    public interface IMvxAppStart
    {
        void Start();
    }

    public class MvxAppStart<TViewModel> : IMvxAppStart where TViewModel : IMvxViewModel
    {
        public void Start() => Mvx.Resolve<IMvxViewDispatcher>().ShowViewModel(new MvxViewModelRequest(typeof(TViewModel)));
    }

    public abstract class MvxApplication : IMvxApplication
    {
        private IMvxViewModelLocator _locator;

        public abstract void Initialize();

        protected IEnumerable<Type> CreatableTypes() => GetType().GetTypeInfo().Assembly.CreatableTypes();

        protected void RegisterAppStart<TViewModel>() where TViewModel : IMvxViewModel
            => Mvx.RegisterSingleton<IMvxAppStart>(new MvxAppStart<TViewModel>());

        protected abstract IMvxViewModelLocator CreateDefaultViewModelLocator();

        public IMvxViewModel LoadViewModel(MvxViewModelRequest request, IMvxBundle savedState)
        {
            _locator = _locator ?? CreateDefaultViewModelLocator();
            return _locator.Load(request.ViewModelType, new MvxBundle(request.ParameterValues), savedState);
        }
    }
}

namespace MvvmCross.Core.Platform
{
    public static class MvxSimplePropertyDictionaryExtensions
    {
        /// <summary>
        /// A dictionary of strings passes through unchanged; any other object gives its public
        /// properties as strings, and null gives an empty dictionary.
        /// </summary>
        public static IDictionary<string, string> ToSimplePropertyDictionary(this object input)
        {
            if (input is IDictionary<string, string> dictionary)
                return dictionary;
            if (input == null)
                return new Dictionary<string, string>();
            return input.GetType().GetProperties().ToDictionary(p => p.Name, p => p.GetValue(input)?.ToString());
        }
    }
}
