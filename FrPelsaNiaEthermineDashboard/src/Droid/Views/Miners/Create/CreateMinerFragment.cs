/*
 * Builds the form for a new miner: its name, address and whether it mines Ethereum Classic are
 * bound to the view model, and the save button runs SaveCommand.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Miners.Create;
using MvvmCross.Binding.BindingContext;

namespace Fr.PelsaNia.EthermineDashboard.Droid.Views.Miners.Create {
    public class CreateMinerFragment : BaseView<CreateMinerViewModel> {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
            base.OnCreateView(inflater, container, savedInstanceState);
            var view = this.BindingInflate(Resource.Layout.CreateMinerFragment, null);
            // SaveCommand runs without a parameter; it works from the bound properties.
            view.FindViewById<Button>(Resource.Id.createMiner_save).Click += (sender, args) => ViewModel.SaveCommand.Execute(null);

            var set = this.CreateBindingSet<CreateMinerFragment, CreateMinerViewModel>();
            set.Bind(view.FindViewById<EditText>(Resource.Id.createMiner_name)).For(x => x.Text).To(vm => vm.Name);
            set.Bind(view.FindViewById<EditText>(Resource.Id.createMiner_address)).For(x => x.Text).To(vm => vm.Address);
            set.Bind(view.FindViewById<CheckBox>(Resource.Id.createMiner_ethereumClassic)).For(x => x.Checked).To(vm => vm.IsEthereumClassic);
            // The bindings take effect only once Apply runs, here before the view is returned.
            set.Apply();
            ViewHasLoaded(null);
            return view;
        }
    }
}
