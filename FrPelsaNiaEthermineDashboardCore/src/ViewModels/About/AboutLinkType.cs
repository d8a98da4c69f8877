/*
 * Names the link kinds with fixed integer values, and Nothing, at zero, is the default value.
 */
namespace Fr.PelsaNia.EthermineDashboard.Core.ViewModels.About
{
    public enum AboutLinkType
    {
        Nothing = 0,
        ContactByMail = 1,
        FollowTwitter = 2,
        DonateEth = 3,
        RateOnPlayStore = 4
    }
}
