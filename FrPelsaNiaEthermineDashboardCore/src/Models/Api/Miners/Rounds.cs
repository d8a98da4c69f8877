/*
 * Shape of the miner rounds response: a status string and an array of rounds, each holding a block
 * number and an amount, both as long.
 */
namespace Fr.PelsaNia.EthermineDashboard.Core.Models.Api.Miners
{
    /// <summary>
    /// https://api.ethermine.org/miner/:miner/rounds
    /// { "status": "OK", "data": [ { "block": 3970000, "amount": 1500000000000000 } ] }
    /// </summary>
    public class Rounds
    {
        public string Status { get; set; }
        public RoundsData[] Data { get; set; }

        public class RoundsData
        {
            public long Block { get; set; }
            public long Amount { get; set; }
        }
    }
}
