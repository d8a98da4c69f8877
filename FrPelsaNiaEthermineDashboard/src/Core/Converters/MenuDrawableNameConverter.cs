/*
 * Maps a menu icon resource string to an Android drawable name. One exact path gets a fixed name.
 * Every other value goes through DrawableNameConverter, and its result is cast to string.
 */
using System.Globalization;
using MvvmCross.Platform.Converters;

namespace Fr.PelsaNia.EthermineDashboard.Core.Converters
{
    public class MenuDrawableNameConverter : MvxValueConverter<string, string>
    {
        protected override string Convert(string value, System.Type targetType, object parameter, CultureInfo culture)
        {
            var drawableNameConverter = new DrawableNameConverter();

            if (value == "res:path/to/file.png")
                return "res_path_to_file";

            return (string)drawableNameConverter.Convert(value, targetType, parameter, culture);
        }
    }
}
