/*
 * A miner stored in SQLite with an auto-increment Id; Address fills the API URL path and Pool
 * picks the host.
 */
using Fr.PelsaNia.EthermineDashboard.Core.ViewModels;
using SQLite.Net.Attributes;

namespace Fr.PelsaNia.EthermineDashboard.Core.Models.Miners
{
    public class Miner
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string Address { get; set; }
        public string Name { get; set; }
        public PoolEnum Pool { get; set; }
    }
}
