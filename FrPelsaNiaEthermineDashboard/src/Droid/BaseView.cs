/*
 * A base MvvmCross fragment for screens backed by a BaseViewModel. OnCreate resolves the activity
 * indicator, subscribes to connectivity changes and warns at once if offline. It then listens to
 * the view model's IsBusy, Title and SubTitle so the spinner and the host activity's toolbar
 * follow it. OnDestroy undoes the connectivity subscription and disposes the view model. Helpers
 * hide the soft keyboard when the user touches outside text fields, convert dp to pixels and pass
 * permission results to the ZXing.Net.Mobile handler.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Fr.PelsaNia.EthermineDashboard.Core.Helpers.Interfaces;
using Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Shared;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Support.V4;
using InputMethodManager = Android.Views.InputMethods.InputMethodManager;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.Platform;
using Plugin.Connectivity.Abstractions;
using View = Android.Views.View;
using Plugin.Connectivity;

namespace Fr.PelsaNia.EthermineDashboard.Droid {
    public abstract class BaseView<TViewModel> : MvxFragment, View.IOnTouchListener where TViewModel : BaseViewModel {
        private IActivityIndicator _activityIndicator;
        private MvxPropertyChangedListener _propertyChangedListener;
        public MvxPropertyChangedListener InitCompletePropertyChangedListener;

        /// <summary>
        /// Casts the base view model; when it is null, a TViewModel is resolved from the Mvx
        /// container instead. That instance is not stored in base.ViewModel, so each get while the
        /// base is null calls Mvx.Resolve again.
        /// </summary>
        public new TViewModel ViewModel {
            get {
                var viewModel = (TViewModel) base.ViewModel;
                if (viewModel == null) {
                    viewModel = Mvx.Resolve<TViewModel>();
                }

                return viewModel;
            }
            set => base.ViewModel = value;
        }

        /// <summary>
        /// Title and subtitle are written to the toolbar before the base inflates the view, so the
        /// toolbar is set even before any property change arrives.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
            SetTitle();
            SetSubTitle();
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        public override void OnCreate(Bundle savedInstanceState) {
            base.OnCreate(savedInstanceState);
            // Any exception from here on is written to debug output, reported to App Center and
            // shown as a short toast, and the remaining steps are skipped.
            try {
                _activityIndicator = Mvx.Resolve<IActivityIndicator>();

                // The handler is removed at OnDestroy, so only live fragments warn on a disconnect.
                CrossConnectivity.Current.ConnectivityChanged += OnConnectivityChanged;
                if (!ViewModel.IsInternetConnected()) {
                    ShowInternetWarningToast();
                }

                _propertyChangedListener = new MvxPropertyChangedListener(ViewModel);
                // Each IsBusy change re-runs the spinner logic, and each Title or SubTitle change
                // rewrites the toolbar.
                _propertyChangedListener.Listen(() => ViewModel.IsBusy, async () => {
                    await ActivityIsBusyHandler();
                });
                _propertyChangedListener.Listen(() => ViewModel.Title, () => SetTitle());
                _propertyChangedListener.Listen(() => ViewModel.SubTitle, () => SetSubTitle());
                // No handlers are attached to this listener here; any are added later through the
                // public field.
                InitCompletePropertyChangedListener = new MvxPropertyChangedListener(ViewModel);

                // in case we miss the first notification - request a new one
                Task.Run(ActivityIsBusyHandler);
            } catch (Exception ex) {
                System.Diagnostics.Debug.WriteLine(ex);
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                Toast.MakeText(Context, "Error with the application, please relaunch !", ToastLength.Short).Show();
            }
        }

        /// <summary>
        /// Only a loss of connection shows the warning; regaining it does nothing.
        /// </summary>
        private void OnConnectivityChanged(object sender, ConnectivityChangedEventArgs args) {
            if (!args.IsConnected) ShowInternetWarningToast();
        }

        private void ShowInternetWarningToast() {
            Toast.MakeText(Application.Context, "Warning : You're not connected to Internet", ToastLength.Long).Show();
        }

        /// <summary>
        /// A null or empty title shows the literal text "empty", while a missing subtitle falls
        /// back to an empty string.
        /// </summary>
        private void SetTitle() {
            SetToolBarTitle(!string.IsNullOrEmpty(ViewModel.Title) ? ViewModel.Title : "empty");
        }

        private void SetSubTitle() {
            SetToolBarSubTitle(!string.IsNullOrEmpty(ViewModel.SubTitle) ? ViewModel.SubTitle : "");
        }

        /// <summary>
        /// When the view model is busy and no HUD is visible yet, the spinner is shown with the
        /// view model's message and grace time; otherwise Hide is queued on the thread pool.
        /// </summary>
        private async Task ActivityIsBusyHandler() {
            if (ViewModel.IsBusy && !_activityIndicator.Visible()) {
                Mvx.Trace("Show Indicator if not already shown");
                _activityIndicator.ShowActivity(ViewModel.IsBusyMessage, ViewModel.IsBusyGraceTimeMs);
            } else {
                Mvx.Trace("Hide Indicator");
                Task.Run(() => {
                    _activityIndicator.Hide();
                });
            }
        }

        /// <summary>
        /// Marks the view model as loaded before running the optional callback; a null action is
        /// skipped.
        /// </summary>
        protected void ViewHasLoaded(Action action) {
            ViewModel.MarkViewAsLoaded();
            action?.Invoke();
        }

        /// <summary>
        /// Unsubscribing here matters because CrossConnectivity is shared, so a stale handler would
        /// keep the destroyed fragment reachable.
        /// </summary>
        public override void OnDestroy() {
            base.OnDestroy();
            CrossConnectivity.Current.ConnectivityChanged -= OnConnectivityChanged;
            ViewModel?.Dispose();
        }

        /// <summary>
        /// These toolbar helpers cast Activity to MvxAppCompatActivity and so throw
        /// InvalidCastException if the fragment is hosted by any other activity type.
        /// </summary>
        protected void SetToolBarTitle(string title) {
            ((MvxAppCompatActivity) Activity).SupportActionBar.Title = title;
        }

        protected void SetToolBarSubTitle(string subtitle) {
            ((MvxAppCompatActivity) Activity).SupportActionBar.Subtitle = subtitle;
        }

        protected void SetNavBarVisibility(bool show) {
            if (show) {
                ((MvxAppCompatActivity) Activity).SupportActionBar.Show();
            } else {
                ((MvxAppCompatActivity) Activity).SupportActionBar.Hide();
            }
        }

        /// <summary>
        /// Walks the view tree recursively. Every view that is not an EditText, containers
        /// included, gets this fragment as its touch listener, so a touch anywhere outside a text
        /// field reaches OnTouch.
        /// </summary>
        public void setupUI(View view) {
            // Set up touch listener for non-text box views to hide keyboard.
            if (!(view is EditText)) {
                view.SetOnTouchListener(this);
            }

            //If a layout container, iterate over children and seed recursion.
            if (view is ViewGroup) {
                for (int i = 0; i < ((ViewGroup) view).ChildCount; i++) {
                    View innerView = ((ViewGroup) view).GetChildAt(i);
                    setupUI(innerView);
                }
            }
        }

        /// <summary>
        /// Converts density-independent pixels using the display density. For example, at density
        /// 1.5, 5 dp gives 7.5, and the int cast truncates it to 7 px.
        /// </summary>
        public int DpToPixels(int dp) {
            return (int) Android.Util.TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip, dp, Resources.DisplayMetrics);
        }

        /// <summary>
        /// Hides the keyboard for the focused window. If nothing has focus, CurrentFocus is null
        /// and the exception is caught and reported. Returning false leaves the touch unconsumed,
        /// so the view still handles it normally.
        /// </summary>
        public bool OnTouch(View v, MotionEvent e) {
            try {
                InputMethodManager imm = (InputMethodManager) Activity.GetSystemService(Android.Content.Context.InputMethodService);
                imm.HideSoftInputFromWindow(Activity.CurrentFocus.WindowToken, Android.Views.InputMethods.HideSoftInputFlags.None);
            } catch (Exception exception) {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(exception);
            }

            return false;
        }
        
        /// <summary>
        /// Every permission result goes to the ZXing.Net.Mobile permissions handler; the base
        /// implementation is not called.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults) {
            ZXing.Net.Mobile.Android.PermissionsHandler.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
    }
}
