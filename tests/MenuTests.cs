/*
 * Checks the side menu: the order, headings and icons of its lines, and which screen each line
 * opens when its GoCommand runs. TestApp records every view model request in Requested and every
 * presentation hint in Log, and the assertions read those records after the commands have run.
 */
using System.Linq;
using System.Threading.Tasks;
using Fr.PelsaNia.EthermineDashboard.Core.Hints;
using Fr.PelsaNia.EthermineDashboard.Core.ViewModels;
using Fr.PelsaNia.EthermineDashboard.Core.ViewModels.About;
using Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Menu;
using Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Miners.List;
using Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Pools;
using Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Shared;
using Xunit;

namespace Fr.PelsaNia.EthermineDashboard.Tests
{
    public class MenuTests
    {
        [Fact]
        public void TheEntriesComeInOrder()
        {
            var menu = new TestApp().Show<MenuViewModel>();

            // Headings are trimmed before the comparison, so padding in the headings does not
            // affect the test. Section titles sit before each pool's two entries.
            Assert.Equal(new[]
            {
                (MenuLinkType.SectionTitle, "Ethereum Pool"), (MenuLinkType.EthereumPoolStatus, "Status"), (MenuLinkType.EthereumPoolStatistics, "Statistics - SOON !"),
                (MenuLinkType.SectionTitle, "Ethereum Classic Pool"), (MenuLinkType.EthereumClassicPoolStatus, "Status"), (MenuLinkType.EthereumClassicPoolStatistics, "Statistics - SOON !"),
                (MenuLinkType.Miners, "My Miners"), (MenuLinkType.About, "About App")
            }, menu.MenuLineCollection.Select(i => (i.MenuLinkType, i.Heading.Trim())));
            // Index 3 is the Ethereum Classic section title, whose icon is the lower-case etc coin
            // image.
            Assert.Equal("res:coins/icons/etc.png", menu.MenuLineCollection[3].IconUrl);
        }

        [Fact]
        public async Task EachEntryShowsItsScreenWithItsParameters()
        {
            var app = new TestApp();
            var menu = app.Show<MenuViewModel>();
            // Executes the command with the first line of the given type, as a tap on that line
            // would.
            void Go(MenuLinkType type) => menu.GoCommand.Execute(menu.MenuLineCollection.First(i => i.MenuLinkType == type));

            Go(MenuLinkType.EthereumClassicPoolStatus);
            // The pool name is filled in asynchronously after navigation, so the test waits for it
            // before opening the next screen.
            await TestApp.Until(() => app.Last<PoolStatusViewModel>().PoolName == "Ethereum Classic");
            Go(MenuLinkType.EthereumPoolStatus);
            await TestApp.Until(() => app.Last<PoolStatusViewModel>().PoolName == "Ethereum");
            Go(MenuLinkType.Miners);
            Go(MenuLinkType.About);
            Go(MenuLinkType.SectionTitle);
            Go(MenuLinkType.EthereumPoolStatistics);

            // Five requests come from six taps: the section title and the not-yet-available
            // statistics line open nothing, and MenuViewModel heads the list because the test
            // showed it first.
            Assert.Equal(new[] { typeof(MenuViewModel), typeof(PoolStatusViewModel), typeof(PoolStatusViewModel), typeof(MinersListViewModel), typeof(AboutViewModel) }, app.Requested);
            // Each of the four taps that opened a screen resets the root of the center panel once.
            Assert.Equal(4, app.Log.OfType<PanelResetRootPresentationHint>().Count(h => h.Panel == PanelEnum.Center));
            Assert.Equal("About App", app.Last<AboutViewModel>().Title);
        }
    }
}
