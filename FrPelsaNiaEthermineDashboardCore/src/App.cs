/*
 * Sets up the MvvmCross core at startup. It fills the IoC container by type-name convention, names
 * the splash view model as the first screen, and swaps in its own view model locator.
 */
namespace Fr.PelsaNia.EthermineDashboard.Core
{
    using Fr.PelsaNia.EthermineDashboard.Core.Helpers;
    using Fr.PelsaNia.EthermineDashboard.Core.ViewModels;
    using Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Menu;
    using Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Miners.Details;
    using Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Miners.List;
    using Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Pools;
    using MvvmCross.Core.ViewModels;
    using MvvmCross.Platform.IoC;

    public class App : MvxApplication
    {
        /// <summary>
        /// Each block scans this assembly's creatable types by name suffix. Services, data
        /// providers and converters are bound to their interfaces as lazy singletons, so each is
        /// built on first resolve and then shared. View models are registered by concrete type and
        /// get a new instance on every resolve.
        /// </summary>
        public override void Initialize()
        {
            // Register Type of every service 
            CreatableTypes()
                .EndingWith("Service")
                .AsInterfaces()
                .RegisterAsLazySingleton();

            // Register Type of every DataProvider 
            CreatableTypes()
                .EndingWith("DataProvider")
                .AsInterfaces()
                .RegisterAsLazySingleton();

            // Register Type of every Converter 
            CreatableTypes()
                .EndingWith("Converter")
                .AsInterfaces()
                .RegisterAsLazySingleton();

            // Use build-in Type resolver
            CreatableTypes()
                .EndingWith("ViewModel")
                .AsTypes()
                .RegisterAsDynamic();


            // Runs after all registrations so the start view model can be resolved from the filled
            // container.
            RegisterAppStart<SplashViewModel>();
        }

        protected override IMvxViewModelLocator CreateDefaultViewModelLocator()
        {
            // MyViewModelLocator replaces the framework's default locator for building view
            // models.
            return new MyViewModelLocator();
        }
    }
}
