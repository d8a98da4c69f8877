/*
 * Loads statistics for a chosen mining pool and exposes the pool's display name and its stats
 * collection for binding. Init stores the pool and then calls Refresh. Refresh needs that pool to
 * be set first: if it isn't, Refresh opens the start-up view instead of loading. Refresh fetches
 * stats through the injected provider, logs an analytics event on success and reports any failure
 * to crash tracking.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Fr.PelsaNia.EthermineDashboard.Core.Models.Pools;
using Fr.PelsaNia.EthermineDashboard.Core.Provider.Interfaces;
using Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Shared;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;

namespace Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Pools
{
    public class PoolStatusViewModel : BaseViewModel
    {
        private readonly IPoolStatusDataProvider _poolStatusDataProvider;
        private PoolEnum _pool;
        private string _poolName;
        private ObservableCollection<DisplayedStats> _displayedStats = new ObservableCollection<DisplayedStats>();

        public PoolStatusViewModel(IPoolStatusDataProvider poolStatusDataProvider)
        {
            _poolStatusDataProvider = poolStatusDataProvider;

            Title = "Pool Statistics";
        }

        public async Task Init(PoolEnum pool = PoolEnum.NotSet)
        {
            _pool = pool;

            await Refresh();
        }

        public async Task Refresh()
        {
            // Stops overlapping refreshes: IsBusy is set before the await and cleared in finally,
            // so a second call during a fetch returns at once.
            if (IsBusy)
            {
                return;
            }

            // When no pool is chosen, as when Init runs with its default, the user is sent to the
            // start-up view and nothing is fetched.
            if (_pool == PoolEnum.NotSet)
            {
                ShowViewModel<StartUpViewModel>(PanelEnum.Center, true, new { StartUpDestination = StartUpViewModel.StartUpDestination.None });

                return;
            }

            if (!IsInternetConnected())
            {
                return;
            }

            try
            {
                IsBusy = true;

                // Any pool other than Ethereum gets the Ethereum Classic label.
                PoolName = _pool == PoolEnum.Ethereum ? "Ethereum" : "Ethereum Classic";

                DisplayedStats = await _poolStatusDataProvider.GetPoolStats(_pool);

                Analytics.TrackEvent("PoolStatusViewModel.Refresh()", new Dictionary<string, string>{
                        {"Pool", PoolName}
                    });
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);

                // A failed fetch leaves an empty list instead of the previous stats.
                DisplayedStats = new ObservableCollection<DisplayedStats>();
            }
            finally
            {
                IsBusy = false;
            }
        }

        public string PoolName
        {
            get { return _poolName; }
            set { SetProperty(ref _poolName, value, () => PoolName); }
        }

        public ObservableCollection<DisplayedStats> DisplayedStats
        {
            get { return _displayedStats; }
            set { SetProperty(ref _displayedStats, value, () => DisplayedStats); }
        }
    }
}
