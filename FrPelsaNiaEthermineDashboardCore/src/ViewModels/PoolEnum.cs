namespace Fr.PelsaNia.EthermineDashboard.Core.ViewModels
{
    public enum PoolEnum
    {
        /// <summary>
        /// NotSet is 0, the value an unset enum field holds.
        /// </summary>
        NotSet = 0,
        Ethereum = 1,
        EthereumClassic = 2
    }
}
