namespace Fr.PelsaNia.EthermineDashboard.Core.Models.Api.Miners
{
    /// <summary>
    /// https://api.ethermine.org/miner/:miner/currentStats
    /// {
    ///   "status": "OK",
    ///   "data": {
    ///     "reportedHashrate": 186000000, "currentHashrate": 181666666.7, "averageHashrate": 179537037.0,
    ///     "validShares": 163, "invalidShares": 0, "staleShares": 7, "activeWorkers": 2,
    ///     "unpaid": 12345678901234567
    ///   }
    /// }
    /// </summary>
    public class Statistics
    {
        public string Status { get; set; }
        public StatisticsData Data { get; set; }

        public class StatisticsData
        {
            public double ReportedHashrate { get; set; }
            public double CurrentHashrate { get; set; }
            public double AverageHashrate { get; set; }
            public int ValidShares { get; set; }
            public int InvalidShares { get; set; }
            public int StaleShares { get; set; }
            public int ActiveWorkers { get; set; }
            /// <summary>
            /// Unpaid balance in the coin's smallest unit (wei).
            /// </summary>
            public long Unpaid { get; set; }
        }
    }
}
