using System.IO;
using System.Linq;
using Android.App;
using Android.Views;
using Android.Widget;
using Fr.PelsaNia.EthermineDashboard.Core.Helpers.Interfaces;
using Fr.PelsaNia.EthermineDashboard.Droid;
using Microcharts;
using Microcharts.Droid;
using MvvmCross.Platform;
using Stubs.Device;
using Xunit;

namespace Fr.PelsaNia.EthermineDashboard.Tests
{
    /// <summary>
    /// The app launched on the device stand-in, against the pool API stand-in serving the test data.
    /// </summary>
    public class AppTests
    {
        /// <summary>
        /// Each launch gets a new, empty temporary directory. A null link means an ordinary start
        /// with no link to open.
        /// </summary>
        private static Device Launch(string link = null)
        {
            TestApp.StartApi(PoolApiTests.Data);
            return new Device(Directory.CreateTempSubdirectory().FullName, link);
        }

        /// <summary>
        /// Finds the view by resource id in the device's current activity; T must be the class of
        /// the view at that id.
        /// </summary>
        private static T View<T>(Device device, int id) where T : View => device.Activity.FindViewById<T>(id);

        [Fact]
        public void StartUpShowsTheMenuAndTheMinersListAndEachEntryItsScreen()
        {
            using var device = Launch();

            var screen = device.Screen();
            Assert.StartsWith("== My Miners ==", screen);
            Assert.Contains("[mainActivity_leftPanel]\n  - Ethereum Pool\n  - Status\n", screen);
            Assert.Contains("[mainActivity_centerPanel]\n  minersList_noMinersLabel: You have no miners yet: add one.\n  <Add miner>\n", screen);
            // The menu icon is the Ethereum coin drawable, matching "Ethereum Pool" in the left
            // panel.
            Assert.Equal(Resource.Drawable.coins_icons_eth, View<ImageView>(device, Resource.Id.menuItem_icon).ImageResource);

            // Tapping with 1 as the second argument leads to the Ethereum Classic pool status
            // here, while the plain Tap("Status") in the offline test leads to Ethereum.
            device.Tap("Status", 1);
            Assert.Contains("poolStatus_poolName: Ethereum Classic\n  - Hashrate | 4 TH/s\n", device.Screen());
            // Android's Color.ToString gives the "#aarrggbb" form, so the row at child index 5 is
            // compared as text.
            Assert.Equal("#ffdf691a", View<LinearLayout>(device, Resource.Id.poolStatus_list).GetChildAt(5).BackgroundColor.ToString());
            device.Tap("About App");
            Assert.Contains("  - Version 1.10.0\n  - Contact me\n", device.Screen());
            // This entry changes nothing: the About App screen stays shown.
            device.Tap("Statistics - SOON !");
            Assert.StartsWith("== About App ==", device.Screen());
            device.Tap("My Miners");
            Assert.StartsWith("== My Miners ==", device.Screen());
        }

        [Fact]
        public void AMinerIsAddedOpenedEditedAndDeletedOnScreen()
        {
            using var device = Launch();

            device.Tap("Add miner");
            device.Type("createMiner_name", "Rig");
            // Saving with a name but no address gives a toast and keeps the form open, so the
            // address can be typed and saved again.
            device.Tap("Save");
            Assert.Contains("toast: Please enter the miner's address.", device.Screen());
            device.Type("createMiner_address", PoolApiTests.Miner1);
            device.Tap("Save");
            Assert.Contains($"  - Rig | {PoolApiTests.Miner1} | <Edit> | <Delete>\n", device.Screen());

            device.Tap("Rig");
            Assert.Contains("minerTopStatsView_tvUnpaidBalanceValue: 0.035 ETH", device.Screen());
            device.Back();
            device.Tap("Edit");
            device.Type("createMiner_name", "Classic rig");
            // Switching the same address to the Classic pool makes its page show "No data" in
            // place of hashrates.
            device.Tap("Ethereum Classic pool");
            device.Tap("Save");
            device.Tap("Classic rig");
            Assert.Contains("minerTopStatsView_tvHashratesValue: No data", device.Screen());
            device.Back();
            device.Tap("Delete");
            Assert.Contains("minersList_noMinersLabel", device.Screen());
            // Back from the now empty miners list leaves no activity.
            device.Back();
            Assert.Null(device.Activity);
        }

        [Fact]
        public void AboutRowsOpenTheirLinks()
        {
            using var device = Launch();
            device.Tap("About App");
            device.Screen();

            device.Tap("Contact me");
            device.Tap("Rate the app on Play Store");
            // Application.OpenedIntents records each opened intent in order, so the mail row comes
            // before the store row.
            Assert.Equal(new[] { "mailto:contact@dashboard.example", "market://details?id=fr.pelsania.ethermine.dashboard" }, Application.OpenedIntents.Select(i => i.Data.ToString()));
            device.Tap("Donate ETH");
            Assert.Contains("dialog: Donate ETH: 0x0000000000000000000000000000000000000000 [OK][Close]", device.Screen());
            device.Answer("OK");
            Assert.DoesNotContain("dialog:", device.Screen());

            // A message shown straight through the indicator and dismissed with Back completes its
            // task with false, the same as not pressing OK.
            var answer = Mvx.Resolve<IActivityIndicator>().ShowMessage("Donate ETH", "0x0", "OK", "Close");
            device.Settle();
            device.Back();
            Assert.True(answer.IsCompleted && !answer.Result);
            Assert.StartsWith("== About App ==\n", device.Screen());
        }

        [Fact]
        public void OfflineTheWarningShowsAndThePoolStatusStaysEmptyUntilTheNetworkIsBack()
        {
            using var device = Launch();

            device.Network(false);
            // Splitting counts the warning toasts already shown. For example, two warnings give
            // three parts, so the count stays comparable without being exact.
            var warnings = device.Screen().Split("toast: Warning").Length;
            device.Tap("Status");
            Assert.Contains("toast: Warning : You're not connected to Internet", device.Screen());
            // Offline, the status screen builds no rows at all.
            Assert.Equal(0, View<LinearLayout>(device, Resource.Id.poolStatus_list).ChildCount);
            device.Network(true);
            device.Tap("Status");
            Assert.Contains("poolStatus_poolName: Ethereum\n  - Hashrate | 200 MH/s\n", device.Screen());
            // Once the network is back, the Ethereum pool status fills its six rows.
            Assert.Equal(6, View<LinearLayout>(device, Resource.Id.poolStatus_list).ChildCount);

            device.Tap("My Miners");
            device.Tap("Status");
            device.Screen();
            // Going offline again after leaving and reopening Status adds no new warning: the
            // split count equals the one taken after the first loss of network.
            device.Network(false);
            Assert.Equal(warnings, device.Screen().Split("toast: Warning").Length);
        }

        [Fact]
        public void TheSpinnerStaysDownWhenOverlappingOperationsEndWithinTheirGraceTime()
        {
            using var device = Launch();
            var indicator = Mvx.Resolve<IActivityIndicator>();

            // The second argument is the grace time the test name refers to. Two overlapping
            // operations each end before it, and 300 ms later the indicator must still be hidden.
            indicator.ShowActivity(null, 50);
            indicator.ShowActivity(null, 50);
            indicator.Hide();
            indicator.Hide();
            System.Threading.Thread.Sleep(300);
            Assert.False(indicator.Visible());
        }

        [Fact]
        public void ADeepLinkOpensItsTarget()
        {
            // The Classic pool's home link opens that pool's status screen.
            using (var device = Launch("https://etc.ethermine.org/home"))
                Assert.Contains("poolStatus_poolName: Ethereum Classic", device.Screen());

            // A miner dashboard link opens that miner's page titled "address - address" and adds
            // the miner to My Miners under its address as name.
            using (var device = Launch($"https://ethermine.org/miners/{PoolApiTests.Miner1}/dashboard"))
            {
                Assert.StartsWith($"== {PoolApiTests.Miner1} - {PoolApiTests.Miner1} ==", device.Screen());
                device.Tap("My Miners");
                Assert.Contains($"  - {PoolApiTests.Miner1} | {PoolApiTests.Miner1} |", device.Screen());
            }
        }

        [Fact]
        public void MinerPage1ShowsTheMinersFiguresAndCharts()
        {
            using var device = Launch($"https://ethermine.org/miners/{PoolApiTests.Miner1}/dashboard");
            string Text(int id) => View<TextView>(device, id).Text;
            float[] Values(int id) => View<ChartView>(device, id).Chart.Entries.Select(e => e.Value).ToArray();

            // The shares label is checked against its figures: 98 + 1 + 1 = 100 shares, so each
            // percentage equals its count. The hashrate labels give the minimum and maximum over
            // all three hashrate charts: 150 MH/s is the oldest current hashrate and 210 MH/s the
            // newest reported one.
            Assert.Equal(new[] { "210 MH/s / 190 MH/s / 185 MH/s", "0.035 ETH", "3", "98 (98%) / 1 (1%) / 1 (1%)", "150 MH/s", "210 MH/s", "0", "98" },
                new[] { Resource.Id.minerTopStatsView_tvHashratesValue, Resource.Id.minerTopStatsView_tvUnpaidBalanceValue, Resource.Id.minerTopStatsView_tvActiveWorkersValue, Resource.Id.minerTopStatsView_tvSharesValue,
                    Resource.Id.minerHashratesChartView_minValue, Resource.Id.minerHashratesChartView_maxValue, Resource.Id.minerSharesChartView_minValue, Resource.Id.minerSharesChartView_maxValue }.Select(Text));
            // Each chart has two entries, oldest first: the newest values (190, 185 and 210 MH/s)
            // match the top stats line.
            Assert.Equal(new[] { 150000000f, 190000000f }, Values(Resource.Id.minerHashratesChartView_currentHashrateChartView));
            Assert.Equal(new[] { 180000000f, 185000000f }, Values(Resource.Id.minerHashratesChartView_averageHashrateChartView));
            Assert.Equal(new[] { 200000000f, 210000000f }, Values(Resource.Id.minerHashratesChartView_reportedHashrateChartView));
            Assert.Equal(new[] { 10f, 98f }, Values(Resource.Id.minerSharesChartView_validSharesChartView));
            Assert.Equal(new[] { 2f, 1f }, Values(Resource.Id.minerSharesChartView_staleSharesChartView));
            Assert.Equal(new[] { 0f, 1f }, Values(Resource.Id.minerSharesChartView_invalidSharesChartView));
            var workers = View<ChartView>(device, Resource.Id.minerWorkersChartView_workerCountChartView).Chart;
            Assert.Equal(new[] { 1f, 3f }, workers.Entries.Select(e => e.Value));
            // The workers chart's range, 0 to 4, is checked alongside its entries 1 and 3.
            Assert.Equal((0f, 4f), (workers.MinValue, workers.MaxValue));
            // The average chart's own entries are 180 and 185 MH/s, yet its minimum is 150 MH/s,
            // the lowest of the three hashrate charts, so the three charts share one scale.
            Assert.Equal(150000000f, View<ChartView>(device, Resource.Id.minerHashratesChartView_averageHashrateChartView).Chart.MinValue);
            Assert.Equal(ViewStates.Visible, View<LinearLayout>(device, Resource.Id.minerSharesChartView_linearlayout).Visibility);
            Assert.Equal(ViewStates.Gone, View<TextView>(device, Resource.Id.minerSharesChartView_tv_no_data).Visibility);
        }

        [Fact]
        public void MinerPage1ShowsNoDataLabelsInPlaceOfEmptyCharts()
        {
            // For this address, page 1 hides the workers chart, shows its no-data label, and shows
            // "No data" for shares.
            using var device = Launch("https://ethermine.org/miners/0x4444444444444444444444444444444444444444");

            Assert.Equal(ViewStates.Gone, View<LinearLayout>(device, Resource.Id.minerWorkersChartView_linearlayout).Visibility);
            Assert.Equal(ViewStates.Visible, View<TextView>(device, Resource.Id.minerWorkersChartView_tv_no_data).Visibility);
            Assert.Equal("No data", View<TextView>(device, Resource.Id.minerTopStatsView_tvSharesValue).Text);
        }
    }
}
