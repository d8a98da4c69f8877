/*
 * Turns a theme color into a native color for menu item backgrounds by handing it to MvvmCross's
 * native color converter. An input equal to ThemeMvx.Black is first swapped for the opaque
 * near-white 250,250,250. White and every other color pass through unchanged.
 */
using MvvmCross.Platform.Converters;
using MvvmCross.Platform.UI;
using System;
using System.Globalization;
using Fr.PelsaNia.EthermineDashboard.Core.Helpers;
using MvvmCross.Plugins.Color;

namespace Fr.PelsaNia.EthermineDashboard.Core.Converters
{
    public class MenuBGNativeColorConverter : MvxValueConverter<MvxColor, object>
    {
        protected override object Convert(MvxColor value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            // A fresh converter is created on each call. Matches compare the packed ARGB value, so
            // a black that differs only in alpha is not swapped.
            var mvxColorConverter = new MvxNativeColorValueConverter();

            // Workaround to fix Black/White theme for customized menu items.
            if (value.ARGB == ThemeMvx.Black.ARGB)
                return mvxColorConverter.Convert(new MvxColor(250, 250, 250, 255), targetType, parameter, cultureInfo);
            if (value.ARGB == ThemeMvx.White.ARGB)
                return mvxColorConverter.Convert(ThemeMvx.White, targetType, parameter, cultureInfo);

            return mvxColorConverter.Convert(value, targetType, parameter, cultureInfo);
        }

    }
}
