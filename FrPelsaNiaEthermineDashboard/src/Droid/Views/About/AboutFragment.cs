/*
 * Shows the about screen as one row per line of the view model, and opens whatever a tapped row
 * leads to. OnCreate subscribes to two view model properties: a new line collection rebuilds the
 * rows, and a new clicked link type runs its action. OnCreateView inflates the layout, keeps the
 * list container for later rebuilds and fills it once. A tap on a row passes that row's item to
 * GoCommand.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Fr.PelsaNia.EthermineDashboard.Core.Helpers.Interfaces;
using Fr.PelsaNia.EthermineDashboard.Core.ViewModels.About;
using Fr.PelsaNia.EthermineDashboard.Core.ViewModels.About.SubViewModels;
using Fr.PelsaNia.EthermineDashboard.Droid.Helpers;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.Views;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using Uri = Android.Net.Uri;

namespace Fr.PelsaNia.EthermineDashboard.Droid.Views.About {
    public class AboutFragment : BaseView<AboutViewModel> {
        private MvxPropertyChangedListener _listener;
        private LinearLayout _list;

        public override void OnCreate(Bundle savedInstanceState) {
            base.OnCreate(savedInstanceState);
            // Kept in a field so the listener stays referenced as long as the fragment does; each
            // change notification of either property reruns its method.
            _listener = new MvxPropertyChangedListener(ViewModel)
                .Listen(() => ViewModel.AboutLineCollection, ShowRows)
                .Listen(() => ViewModel.ClickedLinkType, OpenClickedLink);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
            base.OnCreateView(inflater, container, savedInstanceState);
            var view = this.BindingInflate(Resource.Layout.AboutFragment, null);
            _list = view.FindViewById<LinearLayout>(Resource.Id.about_list);
            // Fills the rows from whatever collection the view model holds now; later changes
            // refill them through the listener.
            ShowRows();
            ViewHasLoaded(null);
            return view;
        }

        private void ShowRows() {
            ListRows.Fill(_list, Activity.LayoutInflater, ViewModel.AboutLineCollection, Resource.Layout.AboutItem, row => {
                // Each row binds against its own AboutItemSubViewModel, not the fragment's view
                // model.
                var set = row.CreateBindingSet<MvxListItemView, AboutItemSubViewModel>();
                // Through DrawableNameConverter, an IconUrl such as "res:about/mail.png" becomes
                // the drawable name "about_mail".
                set.Bind(row.FindViewById<ImageView>(Resource.Id.aboutItem_icon)).For("DrawableName").To(vm => vm.IconUrl).WithConversion("DrawableName");
                set.Bind(row.FindViewById<TextView>(Resource.Id.aboutItem_heading)).For(x => x.Text).To(vm => vm.Heading);
                set.Apply();
            }, item => ViewModel.GoCommand.Execute(item));
        }

        /// <summary>
        /// The tapped row's link: a mail to write, a page to open, or the address to donate to.
        /// </summary>
        private void OpenClickedLink() {
            // A link type with no case here does nothing.
            switch (ViewModel.ClickedLinkType) {
                case AboutLinkType.ContactByMail:
                    Activity.StartActivity(new Intent(Intent.ActionSendto, Uri.Parse("mailto:contact@dashboard.example")));
                    break;
                case AboutLinkType.FollowTwitter:
                    Activity.StartActivity(new Intent(Intent.ActionView, Uri.Parse("https://twitter.com/dashboard_example")));
                    break;
                case AboutLinkType.DonateEth:
                    // Shows the wallet address as a dialog's message; the dialog's result is not
                    // used here.
                    Mvx.Resolve<IActivityIndicator>().ShowMessage("Donate ETH", ViewModel.EthereumWalletAddress, "OK", "Close");
                    break;
                case AboutLinkType.RateOnPlayStore:
                    // The market link is built from this app's own package name, so it leads to
                    // this app's store page.
                    Activity.StartActivity(new Intent(Intent.ActionView, Uri.Parse("market://details?id=" + Activity.PackageName)));
                    break;
            }
        }
    }
}
