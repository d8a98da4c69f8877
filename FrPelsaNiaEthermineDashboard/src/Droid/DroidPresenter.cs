using System.Linq;
using Android.App;
using Android.Support.V4.App;
using Fr.PelsaNia.EthermineDashboard.Core.Helpers.Interfaces;
using Fr.PelsaNia.EthermineDashboard.Core.Hints;
using Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Shared;
using Fr.PelsaNia.EthermineDashboard.Droid.Helpers.Interfaces;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.Droid.Views;
using MvvmCross.Platform;

namespace Fr.PelsaNia.EthermineDashboard.Droid {
    /// <summary>
    /// Shows each view model's fragment in the main activity's panel that the hints choose; the
    /// left panel holds the menu and the centre panel the screens, with their history.
    /// </summary>
    public class DroidPresenter : IMvxAndroidViewPresenter {
        private readonly IFragmentTypeLookup _fragmentTypeLookup;
        private readonly ICurrentActivity _currentActivity;
        private PanelEnum _panel = PanelEnum.Center;
        private bool _animated = true;
        private bool _nextShowNoAnimation;
        private bool _nextShowSilent;
        private bool _nextShowIsRoot;

        public DroidPresenter(IFragmentTypeLookup fragmentTypeLookup, ICurrentActivity currentActivity) {
            _fragmentTypeLookup = fragmentTypeLookup;
            _currentActivity = currentActivity;
        }

        private MvxAppCompatActivity Activity => (MvxAppCompatActivity) _currentActivity.GetCurrentActivity();

        /// <summary>
        /// A view model without a fragment is shown by the activity made for it (the main activity
        /// for StartUpViewModel); one with neither, as the splash, is only loaded.
        /// </summary>
        public void Show(MvxViewModelRequest request) {
            var loader = Mvx.Resolve<IMvxViewModelLoader>();
            if (!_fragmentTypeLookup.TryGetFragmentType(request.ViewModelType, out var fragmentType)) {
                var activityType = GetType().Assembly.GetTypes().FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t)
                    && t.BaseType.IsGenericType && t.BaseType.GetGenericArguments()[0] == request.ViewModelType);
                if (activityType != null) {
                    ((Activity) _currentActivity.GetCurrentActivity()).StartActivity(activityType);
                } else {
                    loader.LoadViewModel(request, null);
                }
                return;
            }

            var fragment = (MvxFragment) System.Activator.CreateInstance(fragmentType);
            fragment.ViewModel = loader.LoadViewModel(request, null);
            var containerId = _panel == PanelEnum.Left ? Resource.Id.mainActivity_leftPanel : Resource.Id.mainActivity_centerPanel;
            var fragmentManager = Activity.SupportFragmentManager;
            var transaction = fragmentManager.BeginTransaction()
                .SetTransition(_animated && !_nextShowNoAnimation ? FragmentTransaction.TransitFragmentFade : FragmentTransaction.TransitNone)
                .Replace(containerId, fragment);
            // A silent show only loads its panel, and a panel's first view or one shown after a
            // reset is its root: none takes a place in the history that back returns through.
            if (!_nextShowSilent && !_nextShowIsRoot && fragmentManager.FindFragmentById(containerId) != null) {
                transaction.AddToBackStack(null);
            }
            transaction.Commit();
            _nextShowNoAnimation = false;
            _nextShowSilent = false;
            _nextShowIsRoot = false;
        }

        public void ChangePresentation(MvxPresentationHint hint) {
            switch (hint) {
                case PanelNextShowNoAnimationPresentationHint _:
                    _nextShowNoAnimation = true;
                    break;
                case PanelNextShowSilentPresentationHint _:
                    _nextShowSilent = true;
                    break;
                case AnimationSetPresentationHint animationSet:
                    _animated = animationSet.Animated;
                    break;
                // Both panels stay on screen, so the one made active only receives the next views.
                case ActivePanelPresentationHint activePanel:
                    _panel = activePanel.Panel;
                    break;
                case PanelResetRootPresentationHint _:
                    Activity.SupportFragmentManager.PopBackStackImmediate(null, FragmentManager.PopBackStackInclusive);
                    _nextShowIsRoot = true;
                    break;
                case NavigationShowHidePresentationHint navigation:
                    if (navigation.Show) {
                        Activity.SupportActionBar.Show();
                    } else {
                        Activity.SupportActionBar.Hide();
                    }
                    break;
                case MvxClosePresentationHint _:
                    Activity.SupportFragmentManager.PopBackStackImmediate();
                    break;
            }
        }
    }
}
