/*
 * Two shared colours, black and white, each given as red, green and blue components.
 */
using MvvmCross.Platform.UI;

namespace Fr.PelsaNia.EthermineDashboard.Core.Helpers
{
    /// <summary>
    /// The app's theme colours.
    /// </summary>
    public static class ThemeMvx
    {
        public static readonly MvxColor Black = new MvxColor(0, 0, 0);
        public static readonly MvxColor White = new MvxColor(255, 255, 255);
    }
}
