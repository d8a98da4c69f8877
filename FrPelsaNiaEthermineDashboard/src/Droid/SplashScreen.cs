using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Fr.PelsaNia.EthermineDashboard.Core.Services.Interfaces;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;

namespace Fr.PelsaNia.EthermineDashboard.Droid {
    /// <summary>
    /// The launcher: sets the app up and starts it, after keeping the link it was opened with, if
    /// any, for the start-up to follow.
    /// </summary>
    [Activity(Label = "Ethermine Dashboard", MainLauncher = true, NoHistory = true)]
    [IntentFilter(new[] { Intent.ActionView }, Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable },
        DataScheme = "https", DataHosts = new[] { "ethermine.org", "etc.ethermine.org" })]
    public class SplashScreen : Activity {
        protected override void OnCreate(Bundle savedInstanceState) {
            base.OnCreate(savedInstanceState);
            new Setup(ApplicationContext).Initialize();
            SaveLink(Intent.Data);
            Mvx.Resolve<IMvxAppStart>().Start();
        }

        /// <summary>
        /// A link to the pool's site: its host gives the pool (etc. for Ethereum Classic), its path
        /// the page, "home" or "miners/&lt;address&gt;".
        /// </summary>
        private static void SaveLink(Android.Net.Uri link) {
            if (link == null) {
                return;
            }

            var settings = Mvx.Resolve<ISettingService>();
            settings.Add("pool", link.Host.StartsWith("etc.") ? "ETC" : "ETH");
            settings.Add("linkPath", link.PathSegments.FirstOrDefault());
            settings.Add("minerAddress", link.PathSegments.Skip(1).FirstOrDefault());
        }
    }
}
