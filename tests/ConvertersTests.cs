/*
 * Checks the value converters by calling each one through the shared Convert helper with an input
 * and an optional parameter, then comparing the result with an expected string, colour text or
 * chart entry list. The converters cover hashrate units, wei amounts in pool coins, drawable
 * resource names, menu colours, and chart entries built from history, payouts and rounds. Each
 * test builds its own converter, so no state is shared between tests.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Fr.PelsaNia.EthermineDashboard.Core.Converters;
using Fr.PelsaNia.EthermineDashboard.Core.Helpers;
using Fr.PelsaNia.EthermineDashboard.Core.Models.Miners;
using Fr.PelsaNia.EthermineDashboard.Core.ViewModels;
using Microcharts;
using MvvmCross.Platform.Converters;
using MvvmCross.Platform.UI;
using Newtonsoft.Json;
using Xunit;
using static Fr.PelsaNia.EthermineDashboard.Core.Converters.MinerHistoryToChartEntryConverter;

namespace Fr.PelsaNia.EthermineDashboard.Tests
{
    public class ConvertersTests
    {
        /// <summary>
        /// Always asks for a string target and uses the invariant culture, so decimals in the
        /// expected strings use a dot whatever the machine's culture.
        /// </summary>
        private static object Convert(IMvxValueConverter converter, object value, object parameter = null)
            => converter.Convert(value, typeof(string), parameter, CultureInfo.InvariantCulture);

        [Fact]
        public void HashratesTakeTheLargestUnitUpToPetahashes()
        {
            var converter = new HashrateToStringConverter();
            // Values below 1000 keep the base unit, and zero is printed without decimals.
            Assert.Equal("0 H/s", Convert(converter, 0d));
            Assert.Equal("999 H/s", Convert(converter, 999d));
            // 181666666.7 H/s divided by one million is 181.6666667, shown rounded to two decimals
            // as 181.67 MH/s.
            Assert.Equal("181.67 MH/s", Convert(converter, 181666666.7));
            // Petahashes are the largest unit, so 2e18 H/s divided by 1e15 gives 2000 PH/s instead
            // of moving up to a larger unit.
            Assert.Equal("2000 PH/s", Convert(converter, 2e18));
        }

        [Fact]
        public void AmountsInWeiAreCoinsOfThePool()
        {
            var converter = new EthereumLongToStringConverter();
            // The pool passed as the parameter picks the coin suffix. 12345678901234567 wei
            // divided by 1e18 is 0.012345678901234567, shown with five decimals as 0.01235.
            Assert.Equal("0.01235 ETH", Convert(converter, 12345678901234567L, PoolEnum.Ethereum));
            Assert.Equal("1.5 ETC", Convert(converter, 1500000000000000000L, PoolEnum.EthereumClassic));
            // With PoolEnum.NotSet the expected suffix is ETC, and zero wei prints as 0.
            Assert.Equal("0 ETC", Convert(converter, 0L, PoolEnum.NotSet));
        }

        [Fact]
        public void ResourcePathsBecomeDrawableNames()
        {
            var converter = new DrawableNameConverter();
            // The res: prefix and the .png extension are dropped, slashes become underscores and
            // the result is lower-cased, so ETH becomes eth.
            Assert.Equal("menu_icons_miners", Convert(converter, "res:menu/icons/miners.png"));
            Assert.Equal("coins_icons_eth", Convert(converter, "res:coins/icons/ETH.png"));
            // An empty path gives an empty name rather than throwing.
            Assert.Equal(string.Empty, Convert(converter, ""));
        }
    

        [Fact]
        public void MenuColoursSwapBlackAndWhite()
        {
            var background = new MenuBGNativeColorConverter();
            var text = new MenuTextNativeColorConverter();
            // MvxColor takes red, green, blue, alpha. Its text form is #AARRGGBB, so alpha 40
            // becomes 28 and red 10, green 20, blue 30 become 0a, 14 and 1e.
            var grey = new MvxColor(10, 20, 30, 40);

            // Black maps to a near-white background and white to pure white. Any other colour
            // passes through unchanged, as the grey asserts show.
            Assert.Equal("#fffafafa", Convert(background, ThemeMvx.Black).ToString());
            Assert.Equal("#ffffffff", Convert(background, ThemeMvx.White).ToString());
            Assert.Equal("#280a141e", Convert(background, grey).ToString());
            // For text, white maps to opaque black, and other colours are again returned as given.
            Assert.Equal("#ff000000", Convert(text, ThemeMvx.White).ToString());
            Assert.Equal("#280a141e", Convert(text, grey).ToString());
        }

        [Fact]
        public void MenuDrawableNamesKeepOneWorkaround()
        {
            var converter = new MenuDrawableNameConverter();
            // Unlike DrawableNameConverter, this path keeps res as the first segment. The
            // menu/icons path below loses its res: prefix as usual.
            Assert.Equal("res_path_to_file", Convert(converter, "res:path/to/file.png"));
            Assert.Equal("menu_icons_about", Convert(converter, "res:menu/icons/about.png"));
        }

        [Fact]
        public void HistoryEntriesTakeTheFieldTheParameterNames()
        {
            var converter = new MinerHistoryToChartEntryConverter();
            // Each field gets a distinct value per entry, so every assertion shows which History
            // field was read.
            var history = new List<History>
            {
                new History { ReportedHashrate = 1, CurrentHashrate = 2, AverageHashrate = 3, ValidShares = 4, StaleShares = 5, InvalidShares = 6, ActiveWorkers = 7 },
                new History { ReportedHashrate = 10, CurrentHashrate = 20, AverageHashrate = 30, ValidShares = 40, StaleShares = 50, InvalidShares = 60, ActiveWorkers = 70 }
            };
            // The converter parameter is the Param object serialized to JSON text, not the object
            // itself.
            IEnumerable<Entry> Entries(Param param) => (IEnumerable<Entry>)Convert(converter, history, JsonConvert.SerializeObject(param));

            Assert.Equal(new[] { 2f, 20f }, Entries(new Param { Type = GraphType.Hashrate, HashMode = HashrateMode.Current }).Select(e => e.Value));
            Assert.Equal(new[] { 3f, 30f }, Entries(new Param { Type = GraphType.Hashrate, HashMode = HashrateMode.Average }).Select(e => e.Value));
            // Without a HashMode the hashrate chart reads ReportedHashrate, 1 and 10.
            Assert.Equal(new[] { 1f, 10f }, Entries(new Param { Type = GraphType.Hashrate }).Select(e => e.Value));
            // Without a SharesMode the shares chart reads ValidShares, 4 and 40.
            Assert.Equal(new[] { 4f, 40f }, Entries(new Param { Type = GraphType.Shares }).Select(e => e.Value));
            Assert.Equal(new[] { 5f, 50f }, Entries(new Param { Type = GraphType.Shares, SharesMode = SharesMode.Stale }).Select(e => e.Value));
            Assert.Equal(new[] { 6f, 60f }, Entries(new Param { Type = GraphType.Shares, SharesMode = SharesMode.Invalid }).Select(e => e.Value));
            // The workers chart ignores HashMode. The last entry carries the value 70, the label
            // Workers and the value as its label text.
            var workers = Entries(new Param { Type = GraphType.Workers, HashMode = HashrateMode.Current }).Last();
            Assert.Equal((70f, "Workers", "70"), (workers.Value, workers.Label, workers.ValueLabel));
            // An empty history and a null history both give an empty sequence, not null.
            Assert.Empty((IEnumerable<Entry>)Convert(converter, new List<History>(), null));
            Assert.Empty((IEnumerable<Entry>)Convert(converter, null, null));
        }

        [Fact]
        public void PayoutsAndRoundsGiveTheirAmounts()
        {
            // Payouts need no parameter, and each entry's value and value label come from Amount.
            var payouts = (IEnumerable<Entry>)Convert(new MinerPayoutsToChartEntryConverter(), new[] { new Payout { Amount = 5 }, new Payout { Amount = 3 } });
            var rounds = (IEnumerable<Entry>)Convert(new MinerRoundsToChartEntryConverter(), new[] { new Round { Block = 1, Amount = 8 } });

            Assert.Equal(new[] { (5f, "5"), (3f, "3") }, payouts.Select(e => (e.Value, e.ValueLabel)));
            // Round entries are labelled Amount and take their value from Amount; Block does not
            // show in the value.
            Assert.Equal(new[] { (8f, "Amount") }, rounds.Select(e => (e.Value, e.Label)));
            Assert.Empty((IEnumerable<Entry>)Convert(new MinerRoundsToChartEntryConverter(), null));
        }
    }
}
