/*
 * One miner history entry kept for display: hashrates plus share and worker counts, copied from
 * API entries that pass the -1 filter.
 */
namespace Fr.PelsaNia.EthermineDashboard.Core.Models.Miners
{
    public class History
    {
        public double ReportedHashrate { get; set; }
        public double CurrentHashrate { get; set; }
        public double AverageHashrate { get; set; }
        public int ValidShares { get; set; }
        public int InvalidShares { get; set; }
        public int StaleShares { get; set; }
        public int ActiveWorkers { get; set; }
    }
}
