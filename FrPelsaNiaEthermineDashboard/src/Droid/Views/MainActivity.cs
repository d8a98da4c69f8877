using Android.App;
using Android.OS;
using Android.Support.V7.Widget;
using Fr.PelsaNia.EthermineDashboard.Core.ViewModels;
using MvvmCross.Droid.Support.V7.AppCompat;

namespace Fr.PelsaNia.EthermineDashboard.Droid.Views {
    /// <summary>
    /// The view of the start-up: the toolbar, the menu panel on the left and the screens in the
    /// centre, which the presenter fills.
    /// </summary>
    [Activity(Label = "Ethermine Dashboard")]
    public class MainActivity : MvxAppCompatActivity<StartUpViewModel> {
        protected override void OnCreate(Bundle savedInstanceState) {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.MainActivity);
            SetSupportActionBar(FindViewById<Toolbar>(Resource.Id.mainActivity_toolbar));
            // The start-up shows the navigation once it has filled the panels.
            SupportActionBar.Hide();
            ViewModel.MarkViewAsLoaded();
        }
    }
}
