/*
 * Shared base for the app's view models. It provides change-notifying properties for busy state,
 * titles and init status, and navigation helpers that send presentation hints for the target panel
 * before navigating. It also holds a one-shot signal that the view has loaded. The view calls
 * MarkViewAsLoaded once it is shown; until then WaitForViewToLoadTask and its wrappers stay
 * pending, so InitCompleteWhenViewLoadedTask sets InitComplete only after that call.
 */
namespace Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Shared
{
    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using System.Threading.Tasks;

    using Fr.PelsaNia.EthermineDashboard.Core.Hints;
    using Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Miners.List;

    using Microsoft.AppCenter.Analytics;

    using MvvmCross.Core.ViewModels;

    using Plugin.Connectivity;

    using MvvmCross.Core.Platform;
    using MvvmCross.Platform;

    public abstract class BaseViewModel : MvxViewModel, IDisposable
    {
        private bool _isBusy;

        private string _isBusyMessage;

        private string _title;

        private string _subTitle;

        private bool _initComplete;

        public bool IsBusy
        {
            get
            {
                return _isBusy;
            }

            set
            {
                SetProperty(ref _isBusy, value, () => IsBusy);
            }
        }

        public string IsBusyMessage
        {
            get
            {
                return _isBusyMessage;
            }

            set
            {
                SetProperty(ref _isBusyMessage, value, () => IsBusyMessage);
            }
        }

        private int _isBusyGraceTimeMs = 1000;

        public int IsBusyGraceTimeMs
        {
            get
            {
                return _isBusyGraceTimeMs;
            }

            set
            {
                SetProperty(ref _isBusyGraceTimeMs, value, () => IsBusyGraceTimeMs);
            }
        }

        public string Title
        {
            get
            {
                return _title;
            }

            set
            {
                SetProperty(ref _title, value, () => Title);
            }
        }

        public string SubTitle
        {
            get
            {
                return _subTitle;
            }

            set
            {
                SetProperty(ref _subTitle, value, () => SubTitle);
            }
        }

        /// <summary>
        /// Completed by MarkViewAsLoaded and never replaced, so the loaded signal can't be reset
        /// for this instance. Because TrySetResult is used, repeated calls do nothing instead of
        /// throwing.
        /// </summary>
        private readonly TaskCompletionSource<bool> _viewHasLoadedTcs = new TaskCompletionSource<bool>();

        protected BaseViewModel()
        {
            Title = "";
        }

        /// <summary>
        /// Uses static object.Equals, so two nulls count as equal. Setting the current value again
        /// raises no PropertyChanged; only a real change stores the value and notifies.
        /// </summary>
        protected void SetProperty<T>(ref T backingStore, T value, Expression<Func<T>> property)
        {
            if (Equals(backingStore, value))
                return;

            backingStore = value;
            RaisePropertyChanged(property);
        }

        public virtual void Dispose()
        {
            // components and event handlers
            Mvx.Trace($"{GetType()} : **** Disposed ****");
        }

        /// <summary>
        /// Shows TViewModel in the center panel without resetting its root, turning the anonymous
        /// object's properties into navigation parameters.
        /// </summary>
        protected bool ShowViewModel<TViewModel>(object parameterValuesObject) where TViewModel : IMvxViewModel
        {
            return ShowViewModel<TViewModel>(
                PanelEnum.Center,
                false,
                parameterValuesObject.ToSimplePropertyDictionary());
        }

        /// <summary>
        /// Lets code outside the view model send a presentation hint, since ChangePresentation is
        /// only reachable from derived types.
        /// </summary>
        public void ChangedPresentationExposer(MvxPresentationHint hint)
        {
            ChangePresentation(hint);
        }

        /// <summary>
        /// Order matters: an optional root reset of the panel comes first, then the panel is marked
        /// active, an analytics event records the target type name, and only then is navigation
        /// requested. Returns the framework ShowViewModel result.
        /// </summary>
        protected bool ShowViewModel<TViewModel>(
            PanelEnum panel,
            bool resetRootViewController = false,
            object parameterValuesObject = null,
            IMvxBundle presentationBundle = null,
            MvxRequestedBy requestedBy = null) where TViewModel : IMvxViewModel
        {
            if (resetRootViewController)
            {
                ChangePresentation(new PanelResetRootPresentationHint(panel));
            }

            ChangePresentation(new ActivePanelPresentationHint(panel, true));

            Analytics.TrackEvent(
                "BaseViewModel.ShowViewModel()",
                new Dictionary<string, string> { { "ViewModel", typeof(TViewModel).Name } });

            return ShowViewModel(
                typeof(TViewModel),
                new MvxBundle(parameterValuesObject.ToSimplePropertyDictionary()),
                presentationBundle,
                requestedBy);
        }

        /// <summary>
        /// The two animation hints bracket both the close and the new miners-list root, so neither
        /// step animates. Animations are turned back on afterwards for later navigation.
        /// </summary>
        protected void CloseNoAnimation()
        {
            ChangePresentation(new AnimationSetPresentationHint(false));
            Close(this);
            ShowViewModel<MinersListViewModel>(PanelEnum.Center, true);
            ChangePresentation(new AnimationSetPresentationHint(true));
        }

        protected Task WaitForViewToLoadTask()
        {
            return _viewHasLoadedTcs.Task;
        }

        protected async Task WhenViewIsLoadedTask(Action action)
        {
            await WaitForViewToLoadTask();
            // A null action just waits for the view to load.
            if (action != null)
            {
                action();
            }
        }

        public void MarkViewAsLoaded()
        {
            _viewHasLoadedTcs.TrySetResult(true);
        }

        public bool InitComplete { get { return _initComplete; } set { SetProperty(ref _initComplete, value, () => InitComplete); } }

        protected async Task InitCompleteWhenViewLoadedTask()
        {
            await WhenViewIsLoadedTask(() => InitComplete = true);
        }

        public bool IsInternetConnected()
        {
            // On a platform where the connectivity plugin is unsupported, this reports true and
            // treats the device as connected.
            return CrossConnectivity.IsSupported ? CrossConnectivity.Current.IsConnected : true;
        }
    }
}
