// Stand-in for MvvmCross 5's value converters and colour (MvvmCross is not served here),
// written from this project's calls.
using System;
using System.Globalization;

namespace MvvmCross.Platform.Converters
{
    /// <summary>
    /// Only Convert is declared here, whereas MvvmCross's IMvxValueConverter also declares
    /// ConvertBack.
    /// </summary>
    public interface IMvxValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public abstract class MvxValueConverter<TFrom, TTo> : IMvxValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => Convert(value == null ? default(TFrom) : (TFrom)value, targetType, parameter, culture);

        protected abstract TTo Convert(TFrom value, Type targetType, object parameter, CultureInfo culture);
    }
}

namespace MvvmCross.Platform.UI
{
    public class MvxColor
    {
        public MvxColor(int red, int green, int blue, int alpha = 255)
        {
            R = red;
            G = green;
            B = blue;
            A = alpha;
        }

        public int R { get; }
        public int G { get; }
        public int B { get; }
        public int A { get; }

        public int ARGB => (A << 24) | (R << 16) | (G << 8) | B;
    }
}
