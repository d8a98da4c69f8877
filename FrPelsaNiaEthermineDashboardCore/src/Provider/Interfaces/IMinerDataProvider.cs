/*
 * Contract for fetching a miner's data asynchronously: current stats and settings come back as the
 * miner API response types, while history, payouts and rounds come back as observable collections
 * that views can bind to.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Fr.PelsaNia.EthermineDashboard.Core.Models.Api.Miners;
using Fr.PelsaNia.EthermineDashboard.Core.Models.Miners;

namespace Fr.PelsaNia.EthermineDashboard.Core.Provider.Interfaces
{
    public interface IMinerDataProvider
    {
        Task<Statistics> GetMinerCurrentStats(Miner miner);
        Task<ObservableCollection<Models.Miners.History>> GetMinerHistory(Miner miner);
        Task<ObservableCollection<Payout>> GetMinerPayouts(Miner miner);
        Task<ObservableCollection<Round>> GetMinerRounds(Miner miner);
        Task<Settings> GetMinerSettings(Miner miner);
    }
}
