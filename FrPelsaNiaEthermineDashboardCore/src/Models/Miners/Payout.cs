/*
 * One payout's amount, copied from the API entry by the provider.
 */
namespace Fr.PelsaNia.EthermineDashboard.Core.Models.Miners
{
    public class Payout
    {
        public long Amount { get; set; }
    }
}
