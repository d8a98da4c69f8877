/*
 * Holds the per-server hashrate response: a Status, an Error and an array of entries, each naming
 * a server with its time and hashrate.
 */
namespace Fr.PelsaNia.EthermineDashboard.Core.Models.Api.Pools
{
    

    /// <summary>
    /// https://api-etc.ethermine.org/serverStats
    /// {
    ///   "status": "OK",
    ///   "data": [
    ///     {
    ///       "time": 1499254200,
    ///       "server": "us1-etc",
    ///       "hashrate": 1288081850961
    ///     }
    ///   ]
    /// }
    /// </summary>
    public class ServerHashrateStats
    {
        public string Status { get; set; }
        public string Error { get; set; }
        public ServerHashrateStatsData[] Data { get; set; }

        public class ServerHashrateStatsData
        {
            public long Time { get; set; }
            public string Server { get; set; }
            /// <summary>
            /// Hashrate is a double, so fractional values are kept.
            /// </summary>
            public double Hashrate { get; set; }
        }
    }
}
