using System.Globalization;
using Fr.PelsaNia.EthermineDashboard.Core.Converters;
using Fr.PelsaNia.EthermineDashboard.Core.ViewModels;
using MvvmCross.Platform.Converters;
using Xunit;

namespace Fr.PelsaNia.EthermineDashboard.Tests
{
    public class ConvertersTests
    {
        private static object Convert(IMvxValueConverter converter, object value, object parameter = null)
            => converter.Convert(value, typeof(string), parameter, CultureInfo.InvariantCulture);

        [Fact]
        public void HashratesTakeTheLargestUnitUpToPetahashes()
        {
            var converter = new HashrateToStringConverter();
            Assert.Equal("0 H/s", Convert(converter, 0d));
            Assert.Equal("999 H/s", Convert(converter, 999d));
            Assert.Equal("181.67 MH/s", Convert(converter, 181666666.7));
            Assert.Equal("2000 PH/s", Convert(converter, 2e18));
        }

        [Fact]
        public void AmountsInWeiAreCoinsOfThePool()
        {
            var converter = new EthereumLongToStringConverter();
            Assert.Equal("0.01235 ETH", Convert(converter, 12345678901234567L, PoolEnum.Ethereum));
            Assert.Equal("1.5 ETC", Convert(converter, 1500000000000000000L, PoolEnum.EthereumClassic));
            Assert.Equal("0 ETC", Convert(converter, 0L, PoolEnum.NotSet));
        }

        [Fact]
        public void ResourcePathsBecomeDrawableNames()
        {
            var converter = new DrawableNameConverter();
            Assert.Equal("menu_icons_miners", Convert(converter, "res:menu/icons/miners.png"));
            Assert.Equal("coins_icons_eth", Convert(converter, "res:coins/icons/ETH.png"));
            Assert.Equal(string.Empty, Convert(converter, ""));
        }
    }
}
