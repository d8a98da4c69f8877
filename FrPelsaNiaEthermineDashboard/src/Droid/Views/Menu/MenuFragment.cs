/*
 * Shows the menu as one row per menu line, each row bound to its line's sub view model. The line
 * collection is watched from OnCreate, and OnCreateView keeps the list container and fills it
 * once; every later change of the collection rebuilds all rows. A tap on a row passes its item to
 * GoCommand.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Menu;
using Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Menu.SubViewModels;
using Fr.PelsaNia.EthermineDashboard.Droid.Helpers;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.Views;
using MvvmCross.Core.ViewModels;

namespace Fr.PelsaNia.EthermineDashboard.Droid.Views.Menu {
    public class MenuFragment : BaseView<MenuViewModel> {
        private MvxPropertyChangedListener _listener;
        private LinearLayout _list;

        public override void OnCreate(Bundle savedInstanceState) {
            base.OnCreate(savedInstanceState);
            // Kept in a field so the listener stays referenced while the fragment lives.
            _listener = new MvxPropertyChangedListener(ViewModel).Listen(() => ViewModel.MenuLineCollection, ShowRows);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
            base.OnCreateView(inflater, container, savedInstanceState);
            var view = this.BindingInflate(Resource.Layout.MenuFragment, null);
            _list = view.FindViewById<LinearLayout>(Resource.Id.menuFragment_list);
            // Rows for the collection present now; later ones arrive through the listener.
            ShowRows();
            ViewHasLoaded(null);
            return view;
        }

        /// <summary>
        /// Each row's icon, text, colours and count go through the menu converters; a tap runs Go.
        /// </summary>
        private void ShowRows() {
            ListRows.Fill(_list, Activity.LayoutInflater, ViewModel.MenuLineCollection, Resource.Layout.MenuItem, row => {
                // The set binds against the row's own MenuItemSubViewModel, so every row reflects
                // only its line.
                var set = row.CreateBindingSet<MvxListItemView, MenuItemSubViewModel>();
                var heading = row.FindViewById<TextView>(Resource.Id.menuItem_heading);
                var count = row.FindViewById<TextView>(Resource.Id.menuItem_count);
                // The whole row's background follows MenuBgColor, not only the text area.
                set.Bind(row).For("BackgroundColor").To(vm => vm.MenuBgColor).WithConversion("MenuBGNativeColor");
                set.Bind(row.FindViewById<ImageView>(Resource.Id.menuItem_icon)).For("DrawableName").To(vm => vm.IconUrl).WithConversion("MenuDrawableName");
                set.Bind(heading).For(x => x.Text).To(vm => vm.Heading);
                // The heading view takes two bindings: its text and its colour.
                set.Bind(heading).For("TextColor").To(vm => vm.MenuTextColor).WithConversion("MenuTextNativeColor");
                set.Bind(count).For(x => x.Text).To(vm => vm.ItemCount);
                // The count's visibility comes from ItemCountHidden, converted by
                // BoolNegateToVisibility.
                set.Bind(count).For(x => x.Visibility).To(vm => vm.ItemCountHidden).WithConversion("BoolNegateToVisibility");
                set.Apply();
            }, item => ViewModel.GoCommand.Execute(item));
        }
    }
}
