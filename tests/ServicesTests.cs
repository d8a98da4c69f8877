/*
 * Checks three services on their own: the key-value settings store, the database version record
 * kept through ISqlService, and the extension that adds a row to a table section only when no row
 * of that type is there yet. Each service test creates a TestApp first so that Mvx can resolve the
 * services.
 */
using Fr.PelsaNia.EthermineDashboard.Core.Models.Miners;
using Fr.PelsaNia.EthermineDashboard.Core.Services;
using Fr.PelsaNia.EthermineDashboard.Core.Services.Interfaces;
using Fr.PelsaNia.EthermineDashboard.Core.ViewModels;
using Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Shared;
using Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Shared.SubViewModels;
using MvvmCross.Platform;
using System.Collections.ObjectModel;
using Xunit;

namespace Fr.PelsaNia.EthermineDashboard.Tests
{
    public class ServicesTests
    {
        [Fact]
        public void SettingsKeepTextAndTypedValuesUntilCleared()
        {
            // Creating the TestApp registers the services resolved from Mvx below.
            new TestApp();
            var settings = Mvx.Resolve<ISettingService>();

            // A missing text key reads as an empty string, and a missing typed key reads as null.
            Assert.Equal(string.Empty, settings.Get("pool"));
            Assert.Null(settings.Get<Miner>("miner"));
            settings.Add("pool", "ETH");
            // Adding an existing key overwrites its value, so ETC replaces ETH.
            settings.Add("pool", "ETC");
            settings.Add("miner", new Miner { Address = "0xabc", Pool = PoolEnum.EthereumClassic });

            Assert.Equal("ETC", settings.Get("pool"));
            Assert.Equal(PoolEnum.EthereumClassic, settings.Get<Miner>("miner").Pool);
            // Clear accepts several keys, and an unknown key is ignored. The miner key is not
            // named, so it keeps its value.
            settings.Clear("pool", "unknown");
            Assert.Equal(string.Empty, settings.Get("pool"));
            Assert.Equal("0xabc", settings.Get<Miner>("miner").Address);
        }

        [Fact]
        public void TheDatabaseVersionIsOneRow()
        {
            new TestApp();
            var versions = Mvx.Resolve<IDatabaseVersionService>();

            // With no version stored, GetVersion returns 0.
            Assert.Equal(0, versions.GetVersion());
            versions.SetVersion(1);
            versions.SetVersion(2);

            // A new service over the same ISqlService reads the value the first one stored, so the
            // version is kept in the database, not in the service instance.
            var again = new DatabaseVersionService(Mvx.Resolve<ISqlService>());
            Assert.Equal(2, again.GetVersion());
            // Two SetVersion calls leave a single row, so each call replaces the stored version.
            Assert.Equal(1, Mvx.Resolve<ISqlService>().Connection.Table<DatabaseVersion>().Count());
        }

        [Fact]
        public void ARowIsAddedToASectionOnlyWhenItHasNoneOfThatType()
        {
            var sections = new ObservableCollection<TableSection> { new TableSection() };
            var first = new HeaderViewModel("first");

            // The first argument is the section index, so both calls target the only section.
            sections.AddItemByTypeIfNotExists(0, first);
            sections.AddItemByTypeIfNotExists(0, new HeaderViewModel("again"));

            // The second header is of the same type as the first, so it is not added and the first
            // stays as the only row.
            Assert.Same(first, Assert.Single(sections[0].Rows));
        }
    }
}
