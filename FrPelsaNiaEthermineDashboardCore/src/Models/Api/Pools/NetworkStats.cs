/*
 * Holds the pool's network statistics response: a Status, an Error and one Data object, not an
 * array, with a time, block time, difficulty, hashrate and USD and BTC prices.
 */
namespace Fr.PelsaNia.EthermineDashboard.Core.Models.Api.Pools
{
    /// <summary>
    /// https://api-etc.ethermine.org/networkStats
    /// {
    ///   "status": "OK",
    ///   "data": {
    ///     "time": 1499254098,
    ///     "blockTime": 16.499999999910496,
    ///     "difficulty": 304948358316793,
    ///     "hashrate": 18512983271695.15,
    ///     "usd": 6.24,
    ///     "btc": 0.0038874
    ///   }
    ///}
    /// </summary>
    public class NetworkStats
    {
        public string Status { get; set; }
        public string Error { get; set; }
        public NetworkStatsData Data { get; set; }

        public class NetworkStatsData
        {
            public long Time { get; set; }
            /// <summary>
            /// BlockTime and both prices are float, so they keep about seven significant digits.
            /// </summary>
            public float BlockTime { get; set; }
            public long Difficulty { get; set; }
            public long Hashrate { get; set; }
            public float Usd { get; set; }
            public float Btc { get; set; }
        }
    }

}
