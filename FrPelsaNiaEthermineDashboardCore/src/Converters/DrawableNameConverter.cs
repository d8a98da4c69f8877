using System;
using System.Globalization;
using System.IO;
using System.Linq;
using MvvmCross.Platform.Converters;

namespace Fr.PelsaNia.EthermineDashboard.Core.Converters
{
    public class DrawableNameConverter : MvxValueConverter<string, string>
    {
        /// <summary>
        /// A "res:" image path as an Android drawable name: the prefix and the extension dropped,
        /// lower case, every other character than a letter or digit as '_'; "res:menu/icons/miners.png"
        /// gives "menu_icons_miners". An empty path gives an empty name.
        /// </summary>
        protected override string Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            if (string.IsNullOrEmpty(value))
                return string.Empty;

            var path = value.StartsWith("res:", StringComparison.Ordinal) ? value.Substring(4) : value;
            var name = Path.ChangeExtension(path, null).ToLowerInvariant();
            return new string(name.Select(c => char.IsLetterOrDigit(c) ? c : '_').ToArray());
        }
    }
}
