/*
 * Shows a pool's name and its figures as tiles. OnCreate watches DisplayedStats, and OnCreateView
 * binds the name, keeps the tile container and fills it once. Every change of the figures rebuilds
 * all tiles.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Fr.PelsaNia.EthermineDashboard.Core.Models.Pools;
using Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Pools;
using Fr.PelsaNia.EthermineDashboard.Droid.Helpers;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.Views;
using MvvmCross.Core.ViewModels;

namespace Fr.PelsaNia.EthermineDashboard.Droid.Views.Pools {
    public class PoolStatusFragment : BaseView<PoolStatusViewModel> {
        private MvxPropertyChangedListener _listener;
        private LinearLayout _list;

        public override void OnCreate(Bundle savedInstanceState) {
            base.OnCreate(savedInstanceState);
            // Kept in a field so the listener stays referenced while the fragment lives.
            _listener = new MvxPropertyChangedListener(ViewModel).Listen(() => ViewModel.DisplayedStats, ShowTiles);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
            base.OnCreateView(inflater, container, savedInstanceState);
            var view = this.BindingInflate(Resource.Layout.PoolStatusFragment, null);
            _list = view.FindViewById<LinearLayout>(Resource.Id.poolStatus_list);

            var set = this.CreateBindingSet<PoolStatusFragment, PoolStatusViewModel>();
            // Only the pool name is bound on the fragment itself; the tiles bind to their own
            // items.
            set.Bind(view.FindViewById<TextView>(Resource.Id.poolStatus_poolName)).For(x => x.Text).To(vm => vm.PoolName);
            set.Apply();
            ShowTiles();
            ViewHasLoaded(null);
            return view;
        }

        /// <summary>
        /// A tile per figure, in its colour.
        /// </summary>
        private void ShowTiles() {
            // No tap action is passed, so the tiles do not respond to taps.
            ListRows.Fill(_list, Activity.LayoutInflater, ViewModel.DisplayedStats, Resource.Layout.StatItem, row => {
                var set = row.CreateBindingSet<MvxListItemView, DisplayedStats>();
                // The tile's background comes from the item's Color, through the NativeColor
                // converter.
                set.Bind(row).For("BackgroundColor").To(vm => vm.Color).WithConversion("NativeColor");
                set.Bind(row.FindViewById<TextView>(Resource.Id.statItem_title)).For(x => x.Text).To(vm => vm.Title);
                set.Bind(row.FindViewById<TextView>(Resource.Id.statItem_value)).For(x => x.Text).To(vm => vm.Value);
                set.Apply();
            });
        }
    }
}
