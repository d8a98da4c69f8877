/*
 * Contract that gives, for a chosen pool, an awaitable observable collection of DisplayedStats
 * rows that views can bind to.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Fr.PelsaNia.EthermineDashboard.Core.Models.Pools;
using Fr.PelsaNia.EthermineDashboard.Core.ViewModels;

namespace Fr.PelsaNia.EthermineDashboard.Core.Provider.Interfaces
{
    public interface IPoolStatusDataProvider
    {
        Task<ObservableCollection<DisplayedStats>> GetPoolStats(PoolEnum pool);
    }
}
