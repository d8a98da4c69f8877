using System.ComponentModel;

namespace Fr.PelsaNia.EthermineDashboard.Core.Models.Api.Miners
{
    /// <summary>
    /// https://api.ethermine.org/miner/:miner/history
    /// {
    ///   "status": "OK",
    ///   "data": [
    ///     { "time": 1499256000, "reportedHashrate": 186000000, "currentHashrate": 181666666.7, "averageHashrate": 179537037.0,
    ///       "validShares": 163, "invalidShares": 0, "staleShares": 7, "activeWorkers": 2 }
    ///   ]
    /// }
    /// </summary>
    public class History
    {
        public string Status { get; set; }
        public HistoryData[] Data { get; set; }

        /// <summary>
        /// The fields the provider checks default to -1 when the sample lacks them, so it drops
        /// that sample.
        /// </summary>
        public class HistoryData
        {
            [DefaultValue(-1)]
            public double ReportedHashrate { get; set; }
            [DefaultValue(-1)]
            public double CurrentHashrate { get; set; }
            public double AverageHashrate { get; set; }
            [DefaultValue(-1)]
            public int ValidShares { get; set; }
            [DefaultValue(-1)]
            public int InvalidShares { get; set; }
            [DefaultValue(-1)]
            public int StaleShares { get; set; }
            [DefaultValue(-1)]
            public int ActiveWorkers { get; set; }
        }
    }
}
