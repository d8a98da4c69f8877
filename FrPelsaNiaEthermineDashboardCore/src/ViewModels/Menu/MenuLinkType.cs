/*
 * Names the kinds of menu entry with explicit integers, and an unassigned MenuLinkType field holds
 * Default, which is zero.
 */
namespace Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Menu
{
    public enum MenuLinkType
    {
        Default = 0,
        SectionTitle = 1,
        Miners = 2,
        About = 3,
        EthereumPoolStatus = 4,
        EthereumPoolStatistics = 5,
        EthereumClassicPoolStatus = 6,
        EthereumClassicPoolStatistics = 7
    }
}
