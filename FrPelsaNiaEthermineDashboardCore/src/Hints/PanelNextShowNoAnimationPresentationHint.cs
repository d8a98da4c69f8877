using MvvmCross.Core.ViewModels;

namespace Fr.PelsaNia.EthermineDashboard.Core.Hints
{
    /// <summary>
    /// The next view shown appears without animation.
    /// </summary>
    public class PanelNextShowNoAnimationPresentationHint : MvxPresentationHint
    {
    }
}
