using System;
using System.Globalization;
using MvvmCross.Platform.Converters;

namespace Fr.PelsaNia.EthermineDashboard.Core.Converters
{
    public class HashrateToStringConverter : MvxValueConverter<double, string>
    {
        private static readonly string[] Units = { "H/s", "KH/s", "MH/s", "GH/s", "TH/s", "PH/s" };

        /// <summary>
        /// Hashes per second with the largest unit that keeps the value at 1 or more, to two
        /// decimals at most: 181666666.7 gives "181.67 MH/s".
        /// </summary>
        protected override string Convert(double value, Type targetType, object parameter, CultureInfo culture)
        {
            var unit = 0;
            while (Math.Abs(value) >= 1000 && unit < Units.Length - 1)
            {
                value /= 1000;
                unit++;
            }

            return value.ToString("0.##", culture) + " " + Units[unit];
        }
    }
}
