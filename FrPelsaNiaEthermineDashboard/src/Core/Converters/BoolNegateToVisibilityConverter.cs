/*
 * Maps a bound bool to an Android view state the inverted way: true makes the view Gone, so it
 * takes no layout space, and false makes it Visible.
 */
using System;
using System.Globalization;

using Android.Views;

using MvvmCross.Platform.Converters;

namespace Fr.PelsaNia.EthermineDashboard.Core.Converters
{
    public class BoolNegateToVisibilityConverter : MvxValueConverter<bool, ViewStates>
    {
        protected override ViewStates Convert(bool value, Type targetType, object parameter, CultureInfo cultureInfo) => value ? ViewStates.Gone : ViewStates.Visible;
    }
}
