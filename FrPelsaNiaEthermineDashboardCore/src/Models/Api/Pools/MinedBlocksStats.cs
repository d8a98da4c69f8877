/*
 * Holds the pool's mined-blocks response as read by Json.NET: a Status, an Error and an array of
 * entries, each with a time, a block count and a difficulty.
 */
namespace Fr.PelsaNia.EthermineDashboard.Core.Models.Api.Pools
{
    /// <summary>
    /// https://api-etc.ethermine.org/poolStats
    /// {
    ///  "status": "OK",
    ///  "data": [
    ///    {
    ///      "time": 1499256120,
    ///      "nbrBlocks": 1,
    ///      "difficulty": 305123692058430
    ///    }
    ///  ]
    ///}
    /// </summary>
    public class MinedBlocksStats
    {
        public string Status { get; set; }
        public string Error { get; set; }
        public MinedBlocksStatsData[] Data { get; set; }

        public class MinedBlocksStatsData
        {
            public long Time { get; set; }
            public int NbrBlocks { get; set; }
            public long Difficulty { get; set; }
        }
    }

}
