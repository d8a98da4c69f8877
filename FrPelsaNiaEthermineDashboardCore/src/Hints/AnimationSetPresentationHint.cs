using MvvmCross.Core.ViewModels;

namespace Fr.PelsaNia.EthermineDashboard.Core.Hints
{
    /// <summary>
    /// Turns the animation of view changes on or off until set again.
    /// </summary>
    public class AnimationSetPresentationHint : MvxPresentationHint
    {
        public AnimationSetPresentationHint(bool animated)
        {
            Animated = animated;
        }

        public bool Animated { get; }
    }
}
