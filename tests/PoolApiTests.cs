/*
 * Runs the pool status screen, the miner details page and the miner data provider against a local
 * API that TestApp.StartApi serves from the Data JSON. The JSON is keyed by API host, one host per
 * pool, and gives each pool a price, its mined blocks and its miners by address. Each miner has a
 * history, rounds, payouts and settings. Tests wait with TestApp.Until for data loaded in the
 * background, then compare displayed strings and parsed values with figures worked out from Data.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fr.PelsaNia.EthermineDashboard.Core.Models.Miners;
using Fr.PelsaNia.EthermineDashboard.Core.Provider.Interfaces;
using Fr.PelsaNia.EthermineDashboard.Core.ViewModels;
using Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Miners.Details;
using Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Pools;
using MvvmCross.Platform;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Xunit;

namespace Fr.PelsaNia.EthermineDashboard.Tests
{
    public class PoolApiTests
    {
        /// <summary>
        /// The one miner in Data with rounds and payouts, used by the miner details and provider
        /// tests.
        /// </summary>
        public const string Miner1 = "0x1111111111111111111111111111111111111111";

        /// <summary>
        /// The Ethereum pool has two miners. The second reports no active workers, so only one
        /// counts as active. The Classic pool has one miner with seven workers.
        /// </summary>
        public const string Data = @"{
 ""api.ethermine.org"": {
  ""price"": {""usd"": 300.5, ""btc"": 0.07},
  ""minedBlocks"": [{""number"": 100, ""miner"": ""x"", ""age"": 4000}, {""number"": 102, ""miner"": ""x"", ""age"": 130}, {""number"": 101, ""miner"": ""x"", ""age"": 2000}],
  ""miners"": {
   """ + Miner1 + @""": {
    ""history"": [
     {""age"": 1200, ""reportedHashrate"": 200000000, ""currentHashrate"": 150000000, ""averageHashrate"": 180000000, ""validShares"": 10, ""invalidShares"": 0, ""staleShares"": 2, ""activeWorkers"": 1},
     {""age"": 600, ""reportedHashrate"": 210000000, ""currentHashrate"": 190000000, ""averageHashrate"": 185000000, ""validShares"": 98, ""invalidShares"": 1, ""staleShares"": 1, ""activeWorkers"": 3}],
    ""rounds"": [{""block"": 7, ""amount"": 30000000000000000}, {""block"": 5, ""amount"": 20000000000000000}],
    ""payouts"": [{""age"": 100, ""amount"": 10000000000000000}, {""age"": 5000, ""amount"": 5000000000000000}],
    ""settings"": {}},
   ""0x2222222222222222222222222222222222222222"": {
    ""history"": [{""age"": 600, ""reportedHashrate"": 0, ""currentHashrate"": 10000000, ""averageHashrate"": 0, ""validShares"": 0, ""invalidShares"": 0, ""staleShares"": 0, ""activeWorkers"": 0}],
    ""rounds"": [], ""payouts"": [], ""settings"": {}}}},
 ""api-etc.ethermine.org"": {
  ""price"": {""usd"": 18.25, ""btc"": 0.004},
  ""minedBlocks"": [{""number"": 900, ""miner"": ""x"", ""age"": 3700}],
  ""miners"": {
   ""0x3333333333333333333333333333333333333333"": {
    ""history"": [{""age"": 60, ""reportedHashrate"": 5000000000000, ""currentHashrate"": 4000000000000, ""averageHashrate"": 0, ""validShares"": 1, ""invalidShares"": 0, ""staleShares"": 0, ""activeWorkers"": 7}],
    ""rounds"": [], ""payouts"": [], ""settings"": {}}}}
}";

        /// <summary>
        /// Every miner built here has Id 1, the name Rig and the Ethereum pool, so only the address
        /// changes what data is found.
        /// </summary>
        private static Miner Miner(string address) => new Miner { Id = 1, Name = "Rig", Address = address, Pool = PoolEnum.Ethereum };

        [Fact]
        public async Task EachPoolShowsSixTilesFromItsData()
        {
            var app = new TestApp();
            // Await using stops the local API when the test ends.
            await using var api = TestApp.StartApi(Data);

            var eth = app.Show<PoolStatusViewModel>(new { pool = PoolEnum.Ethereum });
            var etc = app.Show<PoolStatusViewModel>(new { pool = PoolEnum.EthereumClassic });
            await TestApp.Until(() => eth.DisplayedStats.Count == 6 && etc.DisplayedStats.Count == 6);

            Assert.Equal(new[] { "Hashrate", "Active Miners", "Active Workers", "Blocks / Hour", "Last mined block", "Price" }, eth.DisplayedStats.Select(s => s.Title));
            // The 200 MH/s is 190 MH/s from the first miner's latest entry plus 10 MH/s from the
            // second. Blocks 102 and 101, at 130 and 2000 seconds, fall within the last hour, and
            // block 4000 seconds old does not, giving 2. The highest block, 102, at 130 seconds
            // reads as 2 minutes.
            Assert.Equal(new[] { "200 MH/s", "1", "3", "2", "102 (2 minutes ago)", "$300.5 | ฿0.07" }, eth.DisplayedStats.Select(s => s.Value));
            // 4000000000000 H/s is 4 TH/s. The only block is 3700 seconds old, so none falls
            // within the hour, and 3700 seconds reads as 61 minutes.
            Assert.Equal(new[] { "4 TH/s", "1", "7", "0", "900 (61 minutes ago)", "$18.25 | ฿0.004" }, etc.DisplayedStats.Select(s => s.Value));
            // The first tile's colour is fully opaque.
            Assert.Equal(("Ethereum Classic", 255), (etc.PoolName, etc.DisplayedStats[0].Color.A));
        }

        [Fact]
        public async Task OfflineNothingIsFetchedAndAFailedFetchEmptiesTheList()
        {
            var app = new TestApp();
            // Not using await using here, because the test stops the API partway through to make
            // the next refresh fail.
            var api = TestApp.StartApi(Data);
            CrossConnectivity.Current.IsConnected = false;
            var offline = app.Show<PoolStatusViewModel>(new { pool = PoolEnum.Ethereum });
            // While offline nothing is fetched, so the pool name stays null and no tiles are
            // shown.
            Assert.Null(offline.PoolName);
            Assert.Empty(offline.DisplayedStats);

            CrossConnectivity.Current.IsConnected = true;
            // Refresh is awaited directly, so no polling is needed before the count is checked.
            await offline.Refresh();
            Assert.Equal(6, offline.DisplayedStats.Count);
            await api.DisposeAsync();
            await offline.Refresh();
            // After a failed fetch the tiles are cleared, and IsBusy goes back to false.
            Assert.Empty(offline.DisplayedStats);
            Assert.False(offline.IsBusy);
        }

        [Fact]
        public async Task MinerDetailsShowPage1FromTheMinersData()
        {
            var app = new TestApp();
            await using var api = TestApp.StartApi(Data);

            // The miner reaches the details screen as JSON text under the serializedMiner
            // parameter.
            var details = app.Show<MinerViewModel>(new { serializedMiner = JsonConvert.SerializeObject(Miner(Miner1)) });
            var page = details.Page1;
            await TestApp.Until(() => page.ChartsVisible);

            Assert.Equal(("Rig", Miner1), (details.Title, details.SubTitle));
            // Reported, current and average hashrate come from the latest history entry, 210, 190
            // and 185 MH/s.
            Assert.Equal("210 MH/s / 190 MH/s / 185 MH/s", page.CurrentHashrates);
            // 0.035 ETH equals the rounds, 0.03 plus 0.02, minus the payouts, 0.01 plus 0.005.
            Assert.Equal("0.035 ETH", page.CurrentUnpaid);
            Assert.Equal("3", page.CurrentActiveWorkers);
            // The latest entry's shares are 98 valid, 1 invalid and 1 stale out of 100, so each
            // percentage equals its count.
            Assert.Equal("98 (98%) / 1 (1%) / 1 (1%)", page.CurrentShares);
            Assert.Equal((150000000d, 210000000d, 0, 98, 0, 4), (page.MinHashrate, page.MaxHashrate, page.MinShares, page.MaxShares, page.MinActiveWorkers, page.MaxActiveWorkers));
            // History keeps the data order, the 1200-second entry before the 600-second one.
            Assert.Equal(new[] { 150000000d, 190000000d }, page.History.Select(h => h.CurrentHashrate));
        }

        [Fact]
        public async Task AMinerWithoutDataShowsNoData()
        {
            var app = new TestApp();
            await using var api = TestApp.StartApi(Data);

            var page = app.Show<MinerViewModel>(new { serializedMiner = JsonConvert.SerializeObject(Miner("0x4444444444444444444444444444444444444444")) }).Page1;
            // Waits until loading has finished, which is when CurrentShares has been set and
            // IsBusy is false.
            await TestApp.Until(() => page.CurrentShares != null && !page.IsBusy);

            // Every summary field shows the same No data text.
            Assert.Equal(new[] { "No data" }, new[] { page.CurrentHashrates, page.CurrentUnpaid, page.CurrentActiveWorkers, page.CurrentShares }.Distinct());
            Assert.False(page.ChartsVisible);
        }

        [Fact]
        public async Task PayoutsAndRoundsComeInAscendingOrderAndNullWithoutData()
        {
            new TestApp();
            await using var api = TestApp.StartApi(Data);
            var provider = Mvx.Resolve<IMinerDataProvider>();

            // Payouts come back reversed from their order in Data, so the smaller, older one is
            // first.
            Assert.Equal(new[] { 5000000000000000L, 10000000000000000L }, (await provider.GetMinerPayouts(Miner(Miner1))).Select(p => p.Amount));
            // Rounds 7 and 5 come back as 5 and 7, sorted by block.
            Assert.Equal(new[] { 5d, 7d }, (await provider.GetMinerRounds(Miner(Miner1))).Select(r => r.Block));
            Assert.Equal("OK", (await provider.GetMinerSettings(Miner(Miner1))).Status);
            var noData = Miner("0x4444444444444444444444444444444444444444");
            var malformed = Miner("zz");
            // An address absent from Data and the malformed address zz both give null rather than
            // an empty list or an exception.
            Assert.Equal(new object[] { null, null, null, null }, new object[] { await provider.GetMinerPayouts(noData), await provider.GetMinerRounds(noData), await provider.GetMinerPayouts(malformed), await provider.GetMinerCurrentStats(malformed) });
        }
    }
}
