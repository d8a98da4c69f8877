/*
 * Shows the saved miners as rows with edit and delete buttons, an add button and a label for the
 * empty case. The miner collection is watched from OnCreate, and OnCreateView keeps the list
 * container, binds the label and fills the rows once. Every change of the collection rebuilds all
 * rows. A tap on a row passes its item to GoCommand, while the buttons pass only the miner's Id.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Miners.List;
using Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Miners.List.SubViewModels;
using Fr.PelsaNia.EthermineDashboard.Droid.Helpers;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.Views;
using MvvmCross.Core.ViewModels;

namespace Fr.PelsaNia.EthermineDashboard.Droid.Views.Miners.List {
    public class MinersListFragment : BaseView<MinersListViewModel> {
        private MvxPropertyChangedListener _listener;
        private LinearLayout _list;

        public override void OnCreate(Bundle savedInstanceState) {
            base.OnCreate(savedInstanceState);
            // Kept in a field so the listener stays referenced while the fragment lives.
            _listener = new MvxPropertyChangedListener(ViewModel).Listen(() => ViewModel.Miners, ShowRows);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
            base.OnCreateView(inflater, container, savedInstanceState);
            var view = this.BindingInflate(Resource.Layout.MinersListFragment, null);
            _list = view.FindViewById<LinearLayout>(Resource.Id.minersList_list);
            // AddMinerCommand runs without a parameter.
            view.FindViewById<Button>(Resource.Id.minersList_add).Click += (sender, args) => ViewModel.AddMinerCommand.Execute(null);

            var set = this.CreateBindingSet<MinersListFragment, MinersListViewModel>();
            // The label shows only while NoMinersLabelVisible is true, through BoolToVisibility.
            set.Bind(view.FindViewById<TextView>(Resource.Id.minersList_noMinersLabel)).For(x => x.Visibility).To(vm => vm.NoMinersLabelVisible).WithConversion("BoolToVisibility");
            set.Apply();
            ShowRows();
            ViewHasLoaded(null);
            return view;
        }

        /// <summary>
        /// A tap on a row shows its details; its buttons edit and delete its miner.
        /// </summary>
        private void ShowRows() {
            ListRows.Fill(_list, Activity.LayoutInflater, ViewModel.Miners, Resource.Layout.MinerItem, row => {
                // The row's data context is the item it was built with; its miner is read once
                // here, so both button handlers use that miner's Id.
                var miner = ((MinerCellSubViewModel) row.BindingContext.DataContext).Miner;
                var set = row.CreateBindingSet<MvxListItemView, MinerCellSubViewModel>();
                set.Bind(row.FindViewById<TextView>(Resource.Id.minerItem_name)).For(x => x.Text).To(vm => vm.Miner.Name);
                set.Bind(row.FindViewById<TextView>(Resource.Id.minerItem_address)).For(x => x.Text).To(vm => vm.Miner.Address);
                set.Apply();
                // The buttons take their own taps, so editing or deleting does not also open the
                // miner's details.
                row.FindViewById<Button>(Resource.Id.minerItem_edit).Click += (sender, args) => ViewModel.EditMinerCommand.Execute(miner.Id);
                row.FindViewById<Button>(Resource.Id.minerItem_delete).Click += (sender, args) => ViewModel.DeleteMinerCommand.Execute(miner.Id);
            }, item => ViewModel.GoCommand.Execute(item));
        }
    }
}
