/*
 * Mirrors the pool statistics response: a status, plus a data object that groups the pool totals,
 * the mined blocks and the price, each a nested class with only properties. The hash rate is a
 * double because the sample 34500000000000 is far past int's 2147483647 limit. The miner and
 * worker counts stay int.
 */
namespace Fr.PelsaNia.EthermineDashboard.Core.Models.Api.Pools
{
    /// <summary>
    /// https://api.ethermine.org/poolStats
    /// {
    ///   "status": "OK",
    ///   "data": {
    ///     "poolStats": { "hashRate": 34500000000000, "miners": 52000, "workers": 160000, "blocksPerHour": 30.5 },
    ///     "minedBlocks": [ { "number": 3970001, "miner": "0x...", "time": 1499256120 } ],
    ///     "price": { "usd": 300.5, "btc": 0.115 }
    ///   }
    /// }
    /// </summary>
    public class Statistics
    {
        public string Status { get; set; }
        public StatisticsData Data { get; set; }

        public class StatisticsData
        {
            public PoolStatsData PoolStats { get; set; }
            /// <summary>
            /// Newest block first.
            /// </summary>
            public MinedBlock[] MinedBlocks { get; set; }
            public PriceData Price { get; set; }
        }

        public class PoolStatsData
        {
            public double HashRate { get; set; }
            public int Miners { get; set; }
            public int Workers { get; set; }
            public double BlocksPerHour { get; set; }
        }

        public class MinedBlock
        {
            public long Number { get; set; }
            public string Miner { get; set; }
            public long Time { get; set; }
        }

        public class PriceData
        {
            public double Usd { get; set; }
            public double Btc { get; set; }
        }
    }
}
