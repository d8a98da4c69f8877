/*
 * Builds the side menu and navigates when an entry is picked. Init awaits Refresh, which assembles
 * a fresh collection (the Ethereum pool section, the Ethereum Classic pool section, then My Miners
 * and About) and assigns it to MenuLineCollection in one step. Each entry copies the TextColor and
 * BgColor values current at build time, so changing those properties later does not recolor
 * entries already built. GoCommand passes the picked entry to Go, which logs an analytics event
 * and shows the matching view model in the center panel.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Threading.Tasks;

using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Platform.UI;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;

using Fr.PelsaNia.EthermineDashboard.Core.Helpers;
using Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Menu.SubViewModels;
using Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Miners.List;
using Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Pools;
using Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Shared;
using Fr.PelsaNia.EthermineDashboard.Core.ViewModels.About;

namespace Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Menu
{
    public class MenuViewModel : BaseViewModel
    {
        public MenuViewModel()
        {
        }

        public async Task Init()
        {
            await Refresh();
        }

        /// <summary>
        /// Starts as an empty collection, so MenuLineCollection is never null before Init runs.
        /// </summary>
        private ObservableCollection<MenuItemSubViewModel> _menuLineCollection = new ObservableCollection<MenuItemSubViewModel>();
        private async Task Refresh()
        {
            try
            {
                // Clearing first empties the bound menu right away, before the rebuilt collection
                // replaces it.
                MenuLineCollection.Clear();
                var tempMenuLineCollection = new ObservableCollection<MenuItemSubViewModel>();
                ShowAlwaysShownMenu(tempMenuLineCollection);
                MenuLineCollection = tempMenuLineCollection;
            }
            catch (Exception ex)
            {
                // Errors are traced and reported to Crashes, not rethrown, so Init completes even
                // when building the menu fails.
                Mvx.Trace("Error loading Menu : " + ex.Message);
                Crashes.TrackError(ex);
            }
        }

        /// <summary>
        /// Section order follows the call order here: Ethereum entries, Ethereum Classic entries,
        /// then the two fixed links.
        /// </summary>
        private void ShowAlwaysShownMenu(ObservableCollection<MenuItemSubViewModel> tempMenuLineCollection)
        {
            ShowEthereumPoolMenu(tempMenuLineCollection);
            ShowEthereumClassicPoolMenu(tempMenuLineCollection);

            tempMenuLineCollection.Add(new MenuItemSubViewModel(MenuLinkType.Miners) { Heading = "My Miners", IconUrl = "res:menu/icons/miners.png", MenuTextColor = TextColor, MenuBgColor = BgColor });
            tempMenuLineCollection.Add(new MenuItemSubViewModel(MenuLinkType.About) { Heading = "About App", IconUrl = "res:menu/icons/about.png", MenuTextColor = TextColor, MenuBgColor = BgColor });
        }

        private void ShowEthereumPoolMenu(ObservableCollection<MenuItemSubViewModel> tempMenuLineCollection)
        {
            tempMenuLineCollection.Add(new MenuItemSubViewModel(MenuLinkType.SectionTitle) { Heading = "Ethereum Pool", IconUrl = "res:coins/icons/eth.png", MenuTextColor = TextColor, MenuBgColor = BgColor });
            // The leading spaces in the heading indent this entry under its section title, since
            // it has no icon.
            tempMenuLineCollection.Add(new MenuItemSubViewModel(MenuLinkType.EthereumPoolStatus) { Heading = "         Status", IconUrl = "", MenuTextColor = TextColor, MenuBgColor = BgColor });
            // No case in Go handles the statistics entries or section titles, so picking one only
            // logs the analytics event.
            tempMenuLineCollection.Add(new MenuItemSubViewModel(MenuLinkType.EthereumPoolStatistics) { Heading = "         Statistics - SOON !", IconUrl = "", MenuTextColor = TextColor, MenuBgColor = BgColor });
        }

        private void ShowEthereumClassicPoolMenu(ObservableCollection<MenuItemSubViewModel> tempMenuLineCollection)
        {
            tempMenuLineCollection.Add(new MenuItemSubViewModel(MenuLinkType.SectionTitle) { Heading = "Ethereum Classic Pool", IconUrl = "res:coins/icons/etc.png", MenuTextColor = TextColor, MenuBgColor = BgColor });
            tempMenuLineCollection.Add(new MenuItemSubViewModel(MenuLinkType.EthereumClassicPoolStatus) { Heading = "         Status", IconUrl = "", MenuTextColor = TextColor, MenuBgColor = BgColor });
            tempMenuLineCollection.Add(new MenuItemSubViewModel(MenuLinkType.EthereumClassicPoolStatistics) { Heading = "         Statistics - SOON !", IconUrl = "", MenuTextColor = TextColor, MenuBgColor = BgColor });
        }

        public ObservableCollection<MenuItemSubViewModel> MenuLineCollection
        {
            get { return _menuLineCollection; }
            set { SetProperty(ref _menuLineCollection, value); }
        }

        /// <summary>
        /// Both colors start from ThemeMvx values and are read as each entry is built.
        /// </summary>
        private MvxColor _bgColor = ThemeMvx.White;

        public MvxColor BgColor
        {
            get { return _bgColor; }
            set { SetProperty(ref _bgColor, value); }
        }

        private MvxColor _textColor = ThemeMvx.Black;

        public MvxColor TextColor
        {
            get { return _textColor; }
            set { SetProperty(ref _textColor, value); }
        }

        /// <summary>
        /// This expression-bodied property builds a new command on every read rather than caching
        /// one.
        /// </summary>
        public MvxCommand<MenuItemSubViewModel> GoCommand => new MvxCommand<MenuItemSubViewModel>(Go);

        private void Go(MenuItemSubViewModel item)
        {
            // The "G" format gives the enum member's name, so picking My Miners logs MenuLinkType
            // = "Miners".
            Analytics.TrackEvent("MenuViewModel.Go()", new Dictionary<string, string> { { "MenuLinkType", item.MenuLinkType.ToString("G") } });

            switch (item.MenuLinkType)
            {
                case MenuLinkType.EthereumPoolStatus:
                    // The anonymous object carries the pool choice as a navigation parameter named
                    // pool, which the target view model's Init receives by that name.
                    ShowViewModel<PoolStatusViewModel>(PanelEnum.Center, true, new { pool = PoolEnum.Ethereum });
                    break;
                // Both pool status entries open PoolStatusViewModel and differ only in the pool
                // value passed.
                case MenuLinkType.EthereumClassicPoolStatus:
                    ShowViewModel<PoolStatusViewModel>(PanelEnum.Center, true, new { pool = PoolEnum.EthereumClassic });
                    break;
                // Miners and About are shown without navigation parameters.
                case MenuLinkType.Miners:
                    ShowViewModel<MinersListViewModel>(PanelEnum.Center, true);
                    break;
                case MenuLinkType.About:
                    ShowViewModel<AboutViewModel>(PanelEnum.Center, true);
                    break;
            }
        }
    }
}
