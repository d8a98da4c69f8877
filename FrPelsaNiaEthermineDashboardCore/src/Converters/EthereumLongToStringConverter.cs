using System;
using System.Globalization;
using Fr.PelsaNia.EthermineDashboard.Core.ViewModels;
using MvvmCross.Platform.Converters;

namespace Fr.PelsaNia.EthermineDashboard.Core.Converters
{
    public class EthereumLongToStringConverter : MvxValueConverter<long, string>
    {
        /// <summary>
        /// An amount in wei as coins, to five decimals at most, with the pool given as parameter
        /// naming the coin: ETH for Ethereum and ETC for any other pool.
        /// </summary>
        protected override string Convert(long value, Type targetType, object parameter, CultureInfo culture)
        {
            var coin = parameter is PoolEnum pool && pool == PoolEnum.Ethereum ? "ETH" : "ETC";
            return (value / 1000000000000000000m).ToString("0.#####", culture) + " " + coin;
        }
    }
}
