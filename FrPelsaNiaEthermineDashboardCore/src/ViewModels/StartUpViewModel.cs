/*
 * Chooses the first real screen after the splash. Init waits until the view reports loaded, which
 * also sets InitComplete, then runs Refresh. Refresh opens the menu in the left panel and asks
 * ProcessLink for deep-link values kept in settings. A usable link opens a pool status screen or a
 * miner's details as the new center root; otherwise the miners list opens in the center.
 * ProcessLink clears the settings it acts on, so one link leads to one redirect.
 */
namespace Fr.PelsaNia.EthermineDashboard.Core.ViewModels
{
    using System.Threading.Tasks;

    using Fr.PelsaNia.EthermineDashboard.Core.Hints;
    using Fr.PelsaNia.EthermineDashboard.Core.Models.Miners;
    using Fr.PelsaNia.EthermineDashboard.Core.Services.Interfaces;
    using Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Menu;
    using Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Miners.Details;
    using Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Miners.List;
    using Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Pools;
    using Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Shared;

    using Newtonsoft.Json;

    public class StartUpViewModel : BaseViewModel
    {
        private readonly ISettingService _settingService;

        private readonly IMinersService _minersService;

        public enum StartUpDestination
        {
            None,
            EthPoolStatus,
            EthMiner,
            EtcPoolStatus,
            EtcMiner
        }

        /// <summary>
        /// Written by Refresh from its argument and possibly overwritten by ProcessLink. The switch
        /// reads it only after ProcessLink has run.
        /// </summary>
        public StartUpDestination Destination;

        public StartUpViewModel(ISettingService settingService, IMinersService minersService)
        {
            _settingService = settingService;
            _minersService = minersService;
        }

        /// <summary>
        /// Refresh can't start until MarkViewAsLoaded has been called on this instance, since the
        /// first await waits for that signal.
        /// </summary>
        public async Task Init()
        {
            await InitCompleteWhenViewLoadedTask();
            await Refresh();
        }

        /// <summary>
        /// A non-None argument only matters when settings name ETH or ETC but no page there
        /// matches. Without link data the miners list opens regardless of the argument.
        /// </summary>
        public async Task Refresh(StartUpDestination destination = StartUpDestination.None)
        {
            IsBusy = true;
            Destination = destination;

            ChangePresentation(new PanelNextShowSilentPresentationHint());
            ShowViewModel<MenuViewModel>(PanelEnum.Left);

            // A followed link replaces the center root (reset true); the fallback list is shown
            // without a reset.
            if (ProcessLink())
            {
                IsBusy = false;
                ChangePresentation(new NavigationShowHidePresentationHint(true));

                switch (Destination)
                {
                    case StartUpDestination.EthPoolStatus:
                        ShowViewModel<PoolStatusViewModel>(PanelEnum.Center, true, new { pool = PoolEnum.Ethereum });
                        break;
                    case StartUpDestination.EthMiner:
                        // MinerViewModel receives the miner as one JSON string built from
                        // ProcessedMiner, which ProcessLink filled on the miner path.
                        ShowViewModel<MinerViewModel>(PanelEnum.Center, true, new { serializedMiner = JsonConvert.SerializeObject(ProcessedMiner) });
                        break;
                    case StartUpDestination.EtcPoolStatus:
                        ShowViewModel<PoolStatusViewModel>(PanelEnum.Center, true, new { pool = PoolEnum.EthereumClassic });
                        break;
                    case StartUpDestination.EtcMiner:
                        ShowViewModel<MinerViewModel>(PanelEnum.Center, true, new { serializedMiner = JsonConvert.SerializeObject(ProcessedMiner) });
                        break;
                }
            }
            else
            {
                IsBusy = false;
                ShowViewModel<MinersListViewModel>(PanelEnum.Center);
                ChangePresentation(new NavigationShowHidePresentationHint(true));
            }
        }

        /// <summary>
        /// Reads the deep-link values from settings and clears them so a link is followed only
        /// once. Returns true only when the link names pool "ETH" or "ETC" and a destination there.
        /// </summary>
        private bool ProcessLink()
        {
            bool foundInfo = false;

            var pool = _settingService.Get("pool");
            var linkPath = _settingService.Get("linkPath");
            var minerAddress = _settingService.Get("minerAddress");

            // Both values must be non-empty. They are cleared as soon as both are present, even
            // when the pool is neither ETH nor ETC. minerAddress is cleared only after a miner
            // link is followed.
            if (!string.IsNullOrEmpty(pool) && !string.IsNullOrEmpty(linkPath))
            {
                ////rest setting
                _settingService.Add("pool", null);
                _settingService.Add("linkPath", null);

                // string.Equals here is ordinal and case-sensitive, so "eth" does not match.
                if (string.Equals(pool, "ETH"))
                {
                    foundInfo = true;
                    // Example: pool ETH, linkPath miners and an empty minerAddress set foundInfo
                    // but leave Destination as Refresh set it. With None the method returns false
                    // and the miners list opens.
                    if (string.Equals(linkPath, "home"))
                    {
                        Destination = StartUpDestination.EthPoolStatus;
                    }
                    else if (string.Equals(linkPath, "miners") && !string.IsNullOrEmpty(minerAddress))
                    {
                        // The address doubles as the miner's name, and the miner is saved through
                        // the miners service before any navigation.
                        ProcessedMiner = new Miner { Name = minerAddress, Address = minerAddress, Pool = PoolEnum.Ethereum };
                        _minersService.Save(ProcessedMiner);
                        Destination = StartUpDestination.EthMiner;

                        // rest setting miner to allow only redirect one time
                        _settingService.Add("minerAddress", null);
                    }
                }
                else if (string.Equals(pool, "ETC"))
                {
                    foundInfo = true;
                    if (string.Equals(linkPath, "home"))
                    {
                        Destination = StartUpDestination.EtcPoolStatus;
                    }
                    else if (string.Equals(linkPath, "miners") && !string.IsNullOrEmpty(minerAddress))
                    {
                        ProcessedMiner = new Miner { Name = minerAddress, Address = minerAddress, Pool = PoolEnum.EthereumClassic };
                        _minersService.Save(ProcessedMiner);
                        Destination = StartUpDestination.EtcMiner;

                        // rest setting miner to allow only redirect one time
                        _settingService.Add("minerAddress", null);
                    }
                }
            }

            // foundInfo alone is not enough: a recognized pool with an unmatched page still
            // returns false when Destination is None.
            return foundInfo && Destination != StartUpDestination.None;
        }

        /// <summary>
        /// Set only on the two miner paths of ProcessLink.
        /// </summary>
        private Miner ProcessedMiner { get; set; }
    }
}
