/*
 * One row of the miners list. It wraps a single Miner, which the list view model sets after
 * construction, and raises a change notification when that miner is replaced.
 */
using Fr.PelsaNia.EthermineDashboard.Core.Models.Miners;
using Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Shared;

namespace Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Miners.List.SubViewModels
{
    public class MinerCellSubViewModel : BaseViewModel
    {
        #region Fields

        private Miner _miner;

        #endregion

        #region Constructors

        public MinerCellSubViewModel()
        {
        }

        #endregion

        #region Properties

        public Miner Miner
        {
            get { return _miner; }
            set { SetProperty(ref _miner, value, () => Miner); }
        }

        #endregion
    }
}
