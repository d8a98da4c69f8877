/*
 * Turns a theme color into a native color for menu item text using MvvmCross's native color
 * converter. An exact ARGB match for ThemeMvx.White is replaced with ThemeMvx.Black. Every other
 * color, including black, passes through as given.
 */
using MvvmCross.Platform.Converters;
using MvvmCross.Platform.UI;
using System;
using System.Globalization;
using Fr.PelsaNia.EthermineDashboard.Core.Helpers;
using MvvmCross.Plugins.Color;

namespace Fr.PelsaNia.EthermineDashboard.Core.Converters
{
    public class MenuTextNativeColorConverter : MvxValueConverter<MvxColor, object>
    {
        protected override object Convert(MvxColor value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            // The white check compares packed ARGB, so a white whose alpha differs from
            // ThemeMvx.White is converted unchanged.
            var mvxColorConverter = new MvxNativeColorValueConverter();

            // Workaround to fix Black/White theme for customized menu items.
            if (value.ARGB == ThemeMvx.White.ARGB)
                return mvxColorConverter.Convert(ThemeMvx.Black, targetType, parameter, cultureInfo);

            return mvxColorConverter.Convert(value, targetType, parameter, cultureInfo);
        }

    }
}
