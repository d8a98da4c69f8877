/*
 * Bootstraps MvvmCross on Android. It registers platform implementations of core interfaces,
 * creates the core App and builds the view presenter.
 */
using Android.Content;

using Fr.PelsaNia.EthermineDashboard.Core.Helpers.Interfaces;
using Fr.PelsaNia.EthermineDashboard.Core.Services.Interfaces;
using Fr.PelsaNia.EthermineDashboard.Droid.Helpers;
using Fr.PelsaNia.EthermineDashboard.Droid.Helpers.Interfaces;

using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Platform;
using MvvmCross.Droid.Views;
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;

using SQLite.Net.Interop;

namespace Fr.PelsaNia.EthermineDashboard.Droid {
    public class Setup : MvxAndroidSetup {
        public Setup(Context applicationContext) : base(applicationContext) {}

        /// <summary>
        /// The registrations come before base.InitializeFirstChance so they exist when later setup
        /// resolves them. RegisterType builds a new instance on each Resolve, so every BaseView
        /// gets its own ActivityIndicator, counter and timers.
        /// </summary>
        protected override void InitializeFirstChance() {
            Mvx.RegisterType<IActivityIndicator, ActivityIndicator>();
            Mvx.RegisterType<ISQLitePlatform, SQLite.Net.Platform.XamarinAndroid.SQLitePlatformAndroidN>();
            Mvx.RegisterType<IDirectoryProvider, AndroidDirectoryProvider>();
            Mvx.RegisterType<IFragmentTypeLookup, FragmentTypeLookup>();
            Mvx.RegisterType<ICurrentActivity, CurrentActivity>();
            base.InitializeFirstChance();
        }

        protected override IMvxApplication CreateApp() {
            return new Core.App();
        }

        protected override IMvxTrace CreateDebugTrace() {
            return base.CreateDebugTrace();
        }

        protected override IMvxAndroidViewPresenter CreateViewPresenter() {
            // IocConstruct injects DroidPresenter's constructor dependencies. Registering it as a
            // singleton makes later resolves of IMvxAndroidViewPresenter return this same
            // instance.
            DroidPresenter presenter = Mvx.IocConstruct<DroidPresenter>();
            Mvx.RegisterSingleton<IMvxAndroidViewPresenter>(presenter);
            return presenter;
        }
    }
}
