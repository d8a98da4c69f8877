/*
 * Inflates the miner's layout, then places a MinerPage1Fragment in its page container through the
 * child fragment manager. The child gets the view model's Page1 rather than loading a view model
 * of its own.
 */
using Android.OS;
using Android.Views;
using Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Miners.Details;

namespace Fr.PelsaNia.EthermineDashboard.Droid.Views.Miners.Details {
    /// <summary>
    /// A miner's details: the miner in the toolbar, its page 1 below.
    /// </summary>
    public class MinerFragment : BaseView<MinerViewModel> {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
            base.OnCreateView(inflater, container, savedInstanceState);
            var view = this.BindingInflate(Resource.Layout.MinerFragment, null);
            ViewHasLoaded(null);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState) {
            base.OnViewCreated(view, savedInstanceState);
            // This happens in OnViewCreated because the page container exists only once
            // OnCreateView has returned the view; Replace swaps out any child already there.
            ChildFragmentManager.BeginTransaction()
                .Replace(Resource.Id.minerFragment_page, new MinerPage1Fragment { ViewModel = ViewModel.Page1 })
                .Commit();
        }
    }
}
