using System.Threading.Tasks;
using Fr.PelsaNia.EthermineDashboard.Core.Models.Miners;
using Fr.PelsaNia.EthermineDashboard.Core.Provider.Interfaces;
using Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Shared;
using Newtonsoft.Json;

namespace Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Miners.Details
{
    /// <summary>
    /// A miner's details: holds the miner and its data provider for its pages, and refreshes them.
    /// </summary>
    public class MinerViewModel : BaseViewModel
    {
        public MinerViewModel(IMinerDataProvider minerDataProvider)
        {
            MinerDataProvider = minerDataProvider;
        }

        /// <summary>
        /// The miner arrives as JSON, as every navigation parameter is a simple value.
        /// </summary>
        public async Task Init(string serializedMiner)
        {
            Miner = JsonConvert.DeserializeObject<Miner>(serializedMiner);
            Title = Miner.Name;
            SubTitle = Miner.Address;
            Page1 = new MinerPage1ViewModel(this);
            await Refresh();
        }

        public async Task Refresh()
        {
            await Page1.Refresh();
        }

        public IMinerDataProvider MinerDataProvider { get; }

        public Miner Miner { get; private set; }

        public MinerPage1ViewModel Page1 { get; private set; }
    }
}
