/*
 * Covers startup routing: the pool, link path and miner address saved in settings decide which
 * screens StartUpViewModel opens once its view reports it has loaded. Without a link it arranges
 * the menu on the left and the miners list in the center. A home link opens a pool's status, and a
 * miners link saves the miner and opens its details. The Start helper must store the settings
 * before the splash screen is shown, and a later Refresh must not follow the same link again.
 */
using System.Linq;
using System.Threading.Tasks;
using Fr.PelsaNia.EthermineDashboard.Core.Hints;
using Fr.PelsaNia.EthermineDashboard.Core.Models.Miners;
using Fr.PelsaNia.EthermineDashboard.Core.Services.Interfaces;
using Fr.PelsaNia.EthermineDashboard.Core.ViewModels;
using Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Menu;
using Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Miners.Details;
using Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Miners.List;
using Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Pools;
using Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Shared;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using Newtonsoft.Json;
using Xunit;

namespace Fr.PelsaNia.EthermineDashboard.Tests
{
    public class StartUpTests
    {
        /// <summary>
        /// Null values are stored as given, so each test chooses which of the three settings are
        /// present.
        /// </summary>
        private static StartUpViewModel Start(TestApp app, string pool = null, string linkPath = null, string minerAddress = null)
        {
            var settings = Mvx.Resolve<ISettingService>();
            settings.Add("pool", pool);
            settings.Add("linkPath", linkPath);
            settings.Add("minerAddress", minerAddress);
            app.Show<SplashViewModel>();
            // Showing the splash screen leads on to StartUpViewModel, which is taken from TestApp
            // after it has been requested.
            var startUp = app.Last<StartUpViewModel>();
            // Startup routing begins only once the view is marked as loaded.
            startUp.MarkViewAsLoaded();
            return startUp;
        }

        [Theory]
        [InlineData(null, null)]
        [InlineData("ETH", "payouts")]
        [InlineData("ETC", "miners")]
        public void WithoutALinkToFollowTheMenuGoesLeftAndTheMinersListCenter(string pool, string linkPath)
        {
            var app = new TestApp();
            Start(app, pool, linkPath);

            Assert.Equal(new[] { typeof(SplashViewModel), typeof(StartUpViewModel), typeof(MenuViewModel), typeof(MinersListViewModel) }, app.Requested);
            var panels = app.Log.OfType<ActivePanelPresentationHint>().Select(h => h.Panel);
            // The left panel is made active for the menu, then the center panel for the miners
            // list.
            Assert.Equal(new[] { PanelEnum.Left, PanelEnum.Center }, panels);
            var menu = app.Log.FindIndex(x => x is MvxViewModelRequest r && r.ViewModelType == typeof(MenuViewModel));
            // The menu is shown silently: the hint two entries before the menu's request in Log
            // asks for the next panel show to be silent.
            Assert.IsType<PanelNextShowSilentPresentationHint>(app.Log[menu - 2]);
            // One hint shows the navigation, and InitComplete is set once the layout is in place.
            Assert.True(app.Log.OfType<NavigationShowHidePresentationHint>().Single().Show);
            Assert.True(app.Last<StartUpViewModel>().InitComplete);
        }

        [Theory]
        [InlineData("ETH", PoolEnum.Ethereum, "Ethereum")]
        [InlineData("ETC", PoolEnum.EthereumClassic, "Ethereum Classic")]
        public async Task AHomeLinkShowsThatPoolsStatus(string link, PoolEnum pool, string poolName)
        {
            var app = new TestApp();
            Start(app, link, "home");

            var request = app.Log.OfType<MvxViewModelRequest>().Last();
            Assert.Equal(typeof(PoolStatusViewModel), request.ViewModelType);
            // The pool reaches the status screen as the enum name in the request's string
            // parameters.
            Assert.Equal(pool.ToString(), request.ParameterValues["pool"]);
            // Waits for the status screen to load its pool name before checking that the center
            // panel root was reset.
            await TestApp.Until(() => app.Last<PoolStatusViewModel>().PoolName == poolName);
            Assert.Contains(app.Log, x => x is PanelResetRootPresentationHint h && h.Panel == PanelEnum.Center);
        }

        [Fact]
        public void AMinersLinkSavesTheMinerAndShowsItsDetails()
        {
            var app = new TestApp();
            Start(app, "ETC", "miners", "0xabc");

            var saved = Mvx.Resolve<IMinersService>().GetAll().Single();
            // The miner saved from the link uses the address as its name and takes the pool from
            // the pool setting.
            Assert.Equal(("0xabc", "0xabc", PoolEnum.EthereumClassic), (saved.Address, saved.Name, saved.Pool));
            var request = app.Log.OfType<MvxViewModelRequest>().Last();
            Assert.Equal(typeof(MinerViewModel), request.ViewModelType);
            // The details request carries the saved miner as JSON, with the Id given to it by the
            // store.
            Assert.Equal(saved.Id, JsonConvert.DeserializeObject<Miner>(request.ParameterValues["serializedMiner"]).Id);
            Assert.Equal("0xabc", app.Last<MinerViewModel>().Miner.Address);
        }

        [Fact]
        public async Task ALinkIsFollowedOnce()
        {
            var app = new TestApp();
            var startUp = Start(app, "ETH", "miners", "0xabc");
            Assert.Equal(typeof(MinerViewModel), app.Requested.Last());

            // Refreshing after the link has been followed routes to the default layout instead of
            // opening the details again.
            await startUp.Refresh();

            Assert.Equal(typeof(MinersListViewModel), app.Requested.Last());
            // The link's miner is not saved a second time.
            Assert.Single(Mvx.Resolve<IMinersService>().GetAll());
        }
    }
}
