using Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Shared;
using MvvmCross.Core.ViewModels;

namespace Fr.PelsaNia.EthermineDashboard.Core.Hints
{
    /// <summary>
    /// Makes the panel the one the next views are shown in, and shows it when asked.
    /// </summary>
    public class ActivePanelPresentationHint : MvxPresentationHint
    {
        public ActivePanelPresentationHint(PanelEnum panel, bool showPanel)
        {
            Panel = panel;
            ShowPanel = showPanel;
        }

        public PanelEnum Panel { get; }

        public bool ShowPanel { get; }
    }
}
