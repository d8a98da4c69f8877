/*
 * Stores miners keyed by an integer id: save one, fetch one, delete one with a success flag, list
 * all, or clear everything.
 */
using System.Collections.Generic;
using Fr.PelsaNia.EthermineDashboard.Core.Models.Miners;

namespace Fr.PelsaNia.EthermineDashboard.Core.Services.Interfaces
{
    public interface IMinersService
    {
        void Save(Miner miner);
        Miner GetMiner(int id);
        bool DeleteMiner(int id);
        List<Miner> GetAll();
        void Clear();
    }
}
