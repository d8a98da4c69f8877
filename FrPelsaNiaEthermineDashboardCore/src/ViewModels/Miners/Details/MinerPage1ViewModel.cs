/*
 * Loads one miner's current statistics and history through the parent view model's data provider
 * and turns them into display strings and chart axis bounds. Refresh is the single entry point: it
 * fetches both results, then formats the current figures and scans the history for minimum and
 * maximum values. Each public property stores its value through SetProperty, which raises a change
 * notification so bound views update. The IsBusy flag keeps refreshes from overlapping, and any
 * exception during a refresh replaces the four summary strings with "No data".
 */
using Fr.PelsaNia.EthermineDashboard.Core.Converters;
using Fr.PelsaNia.EthermineDashboard.Core.Models.Api.Miners;
using Fr.PelsaNia.EthermineDashboard.Core.Models.Miners;
using Microsoft.AppCenter.Crashes;
using MvvmCross.Core.ViewModels;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using History = Fr.PelsaNia.EthermineDashboard.Core.Models.Miners.History;

namespace Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Miners.Details
{
    /// <summary>
    /// Gets its miner and the parent MinerViewModel from MinerBaseViewModel, which supplies
    /// Parent.MinerDataProvider and Miner.
    /// </summary>
    public class MinerPage1ViewModel : MinerBaseViewModel
    {
        public MinerPage1ViewModel(MinerViewModel minerViewModel)
            : base(minerViewModel)
        {
        }

        /// <summary>
        /// Awaits the stats call before the history call, so both run one after the other. The
        /// figures are computed only after both have returned.
        /// </summary>
        public async Task Refresh()
        {
            // A call made while a refresh is running returns at once without fetching.
            if (IsBusy)
                return;
            IsBusy = true;

            try
            {
                // If this returns null, reading Data below throws, and the catch block shows "No
                // data".
                CurrentStats = await Parent.MinerDataProvider.GetMinerCurrentStats(Miner);
                History = await Parent.MinerDataProvider.GetMinerHistory(Miner);

                // When Data is null, the summary strings keep their previous values, but the chart
                // bounds are still computed from History.
                if (CurrentStats.Data != null)
                {
                    var hashrateConverter = new HashrateToStringConverter();
                    var amountConverter = new EthereumLongToStringConverter();

                    // Joins reported, current and average hashrate into one string, in that order
                    // and separated by " / ".
                    CurrentHashrates = $"{hashrateConverter.Convert(_currentStats.Data.ReportedHashrate, typeof(string), null, CultureInfo.InvariantCulture)} / " +
                        $"{hashrateConverter.Convert(_currentStats.Data.CurrentHashrate, typeof(string), null, CultureInfo.InvariantCulture)} / " +
                        $"{hashrateConverter.Convert(_currentStats.Data.AverageHashrate, typeof(string), null, CultureInfo.InvariantCulture)}";

                    // Passes Miner.Pool as the converter parameter. The hashrate conversions above
                    // pass null instead.
                    CurrentUnpaid = $"{amountConverter.Convert(_currentStats.Data.Unpaid, typeof(string), Miner.Pool, CultureInfo.InvariantCulture)}";

                    CurrentActiveWorkers = _currentStats.Data.ActiveWorkers.ToString();

                    // Counts all shares so the percentages below are shares of this total.
                    int totalShares = _currentStats.Data.ValidShares + _currentStats.Data.StaleShares + _currentStats.Data.InvalidShares;
                    // Divides by 1 when there are no shares, so each percentage becomes 0% instead
                    // of a division by zero.
                    totalShares = totalShares == 0 ? 1 : totalShares;
                    // Builds "valid (p%) / stale (p%) / invalid (p%)". For example, 98, 1 and 1
                    // give "98 (98%) / 1 (1%) / 1 (1%)". A value of 2.5% rounds to 3% because of
                    // AwayFromZero.
                    CurrentShares = $"{_currentStats.Data.ValidShares} ({Math.Round(_currentStats.Data.ValidShares / (decimal)totalShares * 100, MidpointRounding.AwayFromZero)}%) / " +
                        $"{_currentStats.Data.StaleShares} ({Math.Round(_currentStats.Data.StaleShares / (decimal)totalShares * 100, MidpointRounding.AwayFromZero)}%) / " +
                        $"{_currentStats.Data.InvalidShares} ({Math.Round(_currentStats.Data.InvalidShares / (decimal)totalShares * 100, MidpointRounding.AwayFromZero)}%)";
                }

                //Charts
                if (History != null && History.Any())
                {
                    // Gives one hashrate axis range for all three series: the lowest and highest
                    // values across current, average and reported hashrate.
                    MinHashrate = Math.Min(_history.Min(x => x.CurrentHashrate), Math.Min(_history.Min(x => x.AverageHashrate), _history.Min(x => x.ReportedHashrate)));
                    MaxHashrate = Math.Max(_history.Max(x => x.CurrentHashrate), Math.Max(_history.Max(x => x.AverageHashrate), _history.Max(x => x.ReportedHashrate)));

                    // Gives one shares axis range across valid, invalid and stale shares.
                    MinShares = Math.Min(_history.Min(x => x.ValidShares), Math.Min(_history.Min(x => x.InvalidShares), _history.Min(x => x.StaleShares)));
                    MaxShares = Math.Max(_history.Max(x => x.ValidShares), Math.Max(_history.Max(x => x.InvalidShares), _history.Max(x => x.StaleShares)));

                    // Pads the worker axis by one on each side. For example, a history from 2 to 5
                    // workers gives an axis from 1 to 6.
                    MinActiveWorkers = _history.Min(x => x.ActiveWorkers) - 1;
                    MaxActiveWorkers = _history.Max(x => x.ActiveWorkers) + 1;

                    // Keeps the lower bound at zero. A minimum of 0 workers would otherwise give
                    // -1.
                    if (MinActiveWorkers < 0)
                        MinActiveWorkers = 0;

                    // Set only when the history holds entries. An empty or null history leaves the
                    // value unchanged.
                    ChartsVisible = true;
                }
            }
            catch (Exception ex)
            {
                // Reports the exception to App Center and then shows "No data" instead of letting
                // the exception escape Refresh.
                Crashes.TrackError(ex);
                CurrentHashrates = "No data";
                CurrentUnpaid = "No data";
                CurrentActiveWorkers = "No data";
                CurrentShares = "No data";
            }
            finally
            {
                // Runs on success and on failure, so a later Refresh can proceed.
                IsBusy = false;
            }
        }

        private Statistics _currentStats;
        public Statistics CurrentStats
        {
            get { return _currentStats; }
            set
            {
                SetProperty(ref _currentStats, value, () => CurrentStats);
            }
        }

        /// <summary>
        /// Starts as an empty collection, so History is non-null until a fetch assigns another
        /// value.
        /// </summary>
        private ObservableCollection<History> _history = new ObservableCollection<History>();
        public ObservableCollection<History> History
        {
            get { return _history; }
            set
            {
                SetProperty(ref _history, value, () => History);
            }
        }

        private string _currentHashrates;
        public string CurrentHashrates
        {
            get { return _currentHashrates; }
            set
            {
                SetProperty(ref _currentHashrates, value, () => CurrentHashrates);
            }
        }

        private string _currentUnpaid;

        public string CurrentUnpaid
        {
            get { return _currentUnpaid; }
            set
            {
                SetProperty(ref _currentUnpaid, value, () => CurrentUnpaid);
            }
        }

        private string _currentActiveWorkers;

        public string CurrentActiveWorkers
        {
            get { return _currentActiveWorkers; }
            set
            {
                SetProperty(ref _currentActiveWorkers, value, () => CurrentActiveWorkers);
            }
        }

        private string _currentShares;

        public string CurrentShares
        {
            get { return _currentShares; }
            set
            {
                SetProperty(ref _currentShares, value, () => CurrentShares);
            }
        }


        /// <summary>
        /// These bounds are written only by Refresh and only when the history holds entries.
        /// </summary>
        private double _minHashrate;
        public double MinHashrate
        {
            get { return _minHashrate; }
            set
            {
                SetProperty(ref _minHashrate, value, () => MinHashrate);
            }
        }

        private double _maxHashrate;
        public double MaxHashrate
        {
            get { return _maxHashrate; }
            set
            {
                SetProperty(ref _maxHashrate, value, () => MaxHashrate);
            }
        }


        private int _minShares;
        public int MinShares
        {
            get { return _minShares; }
            set
            {
                SetProperty(ref _minShares, value, () => MinShares);
            }
        }

        private int _maxShares;
        public int MaxShares
        {
            get { return _maxShares; }
            set
            {
                SetProperty(ref _maxShares, value, () => MaxShares);
            }
        }


        /// <summary>
        /// Holds the padded worker range computed in Refresh, with the lower bound kept at zero or
        /// above.
        /// </summary>
        private int _minActiveWorkers;
        public int MinActiveWorkers
        {
            get { return _minActiveWorkers; }
            set
            {
                SetProperty(ref _minActiveWorkers, value, () => MinActiveWorkers);
            }
        }

        private int _maxActiveWorkers;
        public int MaxActiveWorkers
        {
            get { return _maxActiveWorkers; }
            set
            {
                SetProperty(ref _maxActiveWorkers, value, () => MaxActiveWorkers);
            }
        }

        /// <summary>
        /// Starts false and is set to true by the first refresh that returns a non-empty history.
        /// </summary>
        private bool _chartsVisible;
        public bool ChartsVisible
        {
            get { return _chartsVisible; }
            set
            {
                SetProperty(ref _chartsVisible, value, () => ChartsVisible);
            }
        }
    }
}
