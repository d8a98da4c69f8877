/*
 * Base for miner detail view models. Each one holds the parent MinerViewModel it was built with,
 * so every subclass shares that parent's miner.
 */
using Fr.PelsaNia.EthermineDashboard.Core.Models.Miners;
using Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Shared;

namespace Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Miners.Details
{
    public class MinerBaseViewModel : BaseViewModel
    {
        #region Constructors

        public MinerBaseViewModel(MinerViewModel minerViewModel)
        {
            Parent = minerViewModel;
        }

        #endregion

        #region Properties

        public MinerViewModel Parent { get; }

        /// <summary>
        /// Read from the parent on every access, so a Miner replaced on the parent is seen here
        /// too.
        /// </summary>
        public Miner Miner => Parent.Miner;

        #endregion
    }
}
