/*
 * Shape of the miner payouts response: a status string and an array of payouts, each holding a
 * paid-on value and an amount as long, which holds the sample 1e17 easily.
 */
namespace Fr.PelsaNia.EthermineDashboard.Core.Models.Api.Miners
{
    /// <summary>
    /// https://api.ethermine.org/miner/:miner/payouts
    /// { "status": "OK", "data": [ { "paidOn": 1499256000, "amount": 100000000000000000 } ] }
    /// </summary>
    public class Payouts
    {
        public string Status { get; set; }
        public PayoutsData[] Data { get; set; }

        public class PayoutsData
        {
            public long PaidOn { get; set; }
            public long Amount { get; set; }
        }
    }
}
