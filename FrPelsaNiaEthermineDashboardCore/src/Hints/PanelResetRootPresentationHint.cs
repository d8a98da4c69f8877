using Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Shared;
using MvvmCross.Core.ViewModels;

namespace Fr.PelsaNia.EthermineDashboard.Core.Hints
{
    /// <summary>
    /// Clears the panel's history, so the next view shown there becomes its root.
    /// </summary>
    public class PanelResetRootPresentationHint : MvxPresentationHint
    {
        public PanelResetRootPresentationHint(PanelEnum panel)
        {
            Panel = panel;
        }

        public PanelEnum Panel { get; }
    }
}
