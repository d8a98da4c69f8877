/*
 * Checks that the About view model lists six rows with their link types and the version heading on
 * the second row, and that running GoCommand with a row records that row's link type as the
 * clicked one.
 */
using System.Linq;
using Fr.PelsaNia.EthermineDashboard.Core.ViewModels.About;
using Xunit;

namespace Fr.PelsaNia.EthermineDashboard.Tests
{
    public class AboutTests
    {
        [Fact]
        public void ATappedRowNamesItsLink()
        {
            var about = new TestApp().Show<AboutViewModel>();

            Assert.Equal(new[] { AboutLinkType.Nothing, AboutLinkType.Nothing, AboutLinkType.ContactByMail, AboutLinkType.FollowTwitter, AboutLinkType.DonateEth, AboutLinkType.RateOnPlayStore },
                about.AboutLineCollection.Select(r => r.AboutLinkType));
            Assert.Equal("Version 1.10.0", about.AboutLineCollection[1].Heading);

            about.GoCommand.Execute(about.AboutLineCollection[4]);
            Assert.Equal(AboutLinkType.DonateEth, about.ClickedLinkType);
        }
    }
}
