using MvvmCross.Core.ViewModels;

namespace Fr.PelsaNia.EthermineDashboard.Core.Hints
{
    /// <summary>
    /// Shows or hides the navigation bar.
    /// </summary>
    public class NavigationShowHidePresentationHint : MvxPresentationHint
    {
        public NavigationShowHidePresentationHint(bool show)
        {
            Show = show;
        }

        public bool Show { get; }
    }
}
