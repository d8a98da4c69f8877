/*
 * Maps a bound bool to an Android view state: true makes the view Visible, and false makes it
 * Gone, so it also gives up its layout space.
 */
using System;
using System.Globalization;

using Android.Views;

using MvvmCross.Platform.Converters;

namespace Fr.PelsaNia.EthermineDashboard.Core.Converters
{
    public class BoolToVisibilityConverter : MvxValueConverter<bool, ViewStates>
	{
        protected override ViewStates Convert(bool value, Type targetType, object parameter, CultureInfo cultureInfo) => value ? ViewStates.Visible : ViewStates.Gone;
    }
}
