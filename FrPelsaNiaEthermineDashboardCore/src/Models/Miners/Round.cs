/*
 * A round's block and amount, copied from the API entry.
 */
namespace Fr.PelsaNia.EthermineDashboard.Core.Models.Miners
{
    public class Round
    {
        public double Block { get; set; }
        public long Amount { get; set; }
    }
}
