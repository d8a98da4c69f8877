/*
 * Registered start screen. Its Init sends a no-animation hint for the next panel show, then opens
 * StartUpViewModel.
 */
namespace Fr.PelsaNia.EthermineDashboard.Core.ViewModels
{
    using Fr.PelsaNia.EthermineDashboard.Core.Hints;
    using Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Shared;
    using MvvmCross.Core.ViewModels;

    public class SplashViewModel : BaseViewModel
    {
        public SplashViewModel()
        {
        }

        public void Init()
        {
            ChangePresentation(new PanelNextShowNoAnimationPresentationHint());
            ShowViewModel<StartUpViewModel>();
        }
    }
}
