using MvvmCross.Core.ViewModels;

namespace Fr.PelsaNia.EthermineDashboard.Core.Hints
{
    /// <summary>
    /// The next view shown is loaded into its panel without taking the user there.
    /// </summary>
    public class PanelNextShowSilentPresentationHint : MvxPresentationHint
    {
    }
}
