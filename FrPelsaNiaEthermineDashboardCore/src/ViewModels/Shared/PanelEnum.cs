/*
 * Names panel positions with fixed integers, and None, at zero, is the default value.
 */
namespace Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Shared
{
    public enum PanelEnum
    {
        None = 0,
        Center = 1,
        Left = 2,
        Right = 3
    }
}
