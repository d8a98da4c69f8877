/*
 * Fetches a miner's current stats, history, payouts, rounds and settings from the pool API, with
 * one HTTP GET per call, and every method follows the same pattern. A new HttpClient is made and
 * disposed on each call; the Miner's Pool picks the API host and its Address fills the URL path. A
 * body containing "NO DATA", a non-success status or a Status other than "OK" gives null. An
 * HttpRequestException also gives null, and is traced and sent to crash reporting. Other
 * exceptions, such as JSON errors, reach the caller.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Fr.PelsaNia.EthermineDashboard.Core.Exceptions;
using Fr.PelsaNia.EthermineDashboard.Core.Models.Api.Miners;
using Fr.PelsaNia.EthermineDashboard.Core.Models.Miners;
using Fr.PelsaNia.EthermineDashboard.Core.Provider.Interfaces;
using Fr.PelsaNia.EthermineDashboard.Core.Tools;
using Fr.PelsaNia.EthermineDashboard.Core.ViewModels;
using MvvmCross.Platform;
using Newtonsoft.Json;
using NullValueHandling = Newtonsoft.Json.NullValueHandling;
using DefaultValueHandling = Newtonsoft.Json.DefaultValueHandling;
using Microsoft.AppCenter.Crashes;

namespace Fr.PelsaNia.EthermineDashboard.Core.Provider
{
    /// <summary>
    /// Has no fields, so each method works independently of the others.
    /// </summary>
    public class MinerDataProvider : IMinerDataProvider
    {
        /// <summary>
        /// Returns the deserialized response itself when its Status is "OK"; every failure handled
        /// here gives null, so callers must check for it.
        /// </summary>
        public async Task<Statistics> GetMinerCurrentStats(Miner miner)
        {
            try
            {
                using (var httpClient = HttpClientUtility.GetHttpClient())
                {
                    // The host prefix is "api" for PoolEnum.Ethereum, and any other pool value
                    // adds "-etc"; the address is placed in the path as is.
                    var url = string.Format("https://api{0}.ethermine.org/miner/{1}/currentStats", miner.Pool == PoolEnum.Ethereum ? string.Empty : "-etc", miner.Address);
                    HttpResponseMessage response = await httpClient.GetAsync(url);
                    // A non-success status skips to the null return below without throwing.
                    if (response.IsSuccessStatusCode)
                    {
                        string strJson = await response.Content.ReadAsStringAsync();
                        // This is a plain substring test on the whole body, so "NO DATA" anywhere
                        // counts; the throw routes to the catch below, which traces and returns
                        // null.
                        if (strJson.Contains("NO DATA"))
                        {
                            throw new NoDataFromEthermineException("No data in Statistics for " + miner.Address);
                        }

                        // Ignore leaves a member untouched when the JSON holds null, and Populate
                        // gives members missing from the JSON their declared default values
                        // instead of the CLR default.
                        var statistics = JsonConvert.DeserializeObject<Statistics>(strJson, new JsonSerializerSettings
                        {
                            NullValueHandling = NullValueHandling.Ignore,
                            DefaultValueHandling = DefaultValueHandling.Populate
                        });

                        // Any other Status, including null when the field is absent, falls through
                        // to the null return.
                        if (statistics.Status == "OK")
                        {
                            return statistics;
                        }
                    }
                    return null;
                }
            }
            catch (NoDataFromEthermineException ex)
            {
                // Only traced: an empty answer is not sent to crash reporting.
                Mvx.Trace(ex.Message);
                return null;
            }
            catch (HttpRequestException ex)
            {
                // Traces the inner exception's message, or this one's when there is none; both the
                // outer and inner exceptions are sent to crash reporting.
                Mvx.Trace((ex.InnerException ?? ex).Message);
                Crashes.TrackError(ex);
                Crashes.TrackError(ex.InnerException);
                return null;
            }
        }

        /// <summary>
        /// Converts the API history response into display History entries and drops entries that
        /// carry -1 values; it returns null on the same failures as the other calls.
        /// </summary>
        public async Task<ObservableCollection<Models.Miners.History>> GetMinerHistory(Miner miner)
        {
            try
            {
                using (var httpClient = HttpClientUtility.GetHttpClient())
                {
                    var url = string.Format("https://api{0}.ethermine.org/miner/{1}/history", miner.Pool == PoolEnum.Ethereum ? string.Empty : "-etc", miner.Address);
                    HttpResponseMessage response = await httpClient.GetAsync(url);
                    if (response.IsSuccessStatusCode)
                    {
                        string strJson = await response.Content.ReadAsStringAsync();
                        if (strJson.Contains("NO DATA"))
                        {
                            throw new NoDataFromEthermineException("No data in History for " + miner.Address);
                        }

                        // Uses the same settings as the current-stats call, so fields the JSON
                        // omits take their declared defaults before the -1 checks below.
                        var history = JsonConvert.DeserializeObject<Models.Api.Miners.History>(strJson, new JsonSerializerSettings
                        {
                            NullValueHandling = NullValueHandling.Ignore,
                            DefaultValueHandling = DefaultValueHandling.Populate
                        });

                        if (history.Status == "OK")
                        {
                            var data = new ObservableCollection<Models.Miners.History>();
                            // Entries keep the API order. An entry is dropped if any checked field
                            // is -1, and AverageHashrate is not tested; for example, ActiveWorkers
                            // of -1 with valid hashrates still drops the entry. An empty Data
                            // array gives an empty collection, not null.
                            foreach (var rawData in history.Data)
                            {
                                //Drop empty data
                                if ((rawData.ReportedHashrate != -1) && !(rawData.CurrentHashrate.Equals(-1.0)) &&
                                    (rawData.ValidShares != -1) && (rawData.StaleShares != -1) &&
                                    (rawData.InvalidShares != -1) && (rawData.ActiveWorkers != -1))
                                {
                                    data.Add(new Models.Miners.History
                                    {
                                        ReportedHashrate = rawData.ReportedHashrate,
                                        CurrentHashrate = rawData.CurrentHashrate,
                                        AverageHashrate = rawData.AverageHashrate,
                                        ValidShares = rawData.ValidShares,
                                        StaleShares = rawData.StaleShares,
                                        InvalidShares = rawData.InvalidShares,
                                        ActiveWorkers = rawData.ActiveWorkers
                                    });
                                }
                            }
                            return data;
                        }
                    }
                    return null;
                }
            }
            catch (NoDataFromEthermineException ex)
            {
                Mvx.Trace(ex.Message);
                return null;
            }
            catch (HttpRequestException ex)
            {
                Mvx.Trace((ex.InnerException ?? ex).Message);
                Crashes.TrackError(ex);
                Crashes.TrackError(ex.InnerException);
                return null;
            }
        }

        /// <summary>
        /// Returns payout amounts sorted by payment time, earliest first; only Amount survives the
        /// mapping.
        /// </summary>
        public async Task<ObservableCollection<Payout>> GetMinerPayouts(Miner miner)
        {
            try
            {
                using (var httpClient = HttpClientUtility.GetHttpClient())
                {
                    var url = string.Format("https://api{0}.ethermine.org/miner/{1}/payouts", miner.Pool == PoolEnum.Ethereum ? string.Empty : "-etc", miner.Address);
                    HttpResponseMessage response = await httpClient.GetAsync(url);
                    if (response.IsSuccessStatusCode)
                    {
                        string strJson = await response.Content.ReadAsStringAsync();
                        if (strJson.Contains("NO DATA"))
                        {
                            throw new NoDataFromEthermineException("No data in Payout for " + miner.Address);
                        }

                        // Default serializer settings, unlike the stats and history calls, so
                        // omitted fields keep their CLR defaults.
                        var payouts = JsonConvert.DeserializeObject<Models.Api.Miners.Payouts>(strJson);

                        if (payouts.Status == "OK")
                        {
                            var data = new ObservableCollection<Payout>();
                            // OrderBy is a stable ascending sort on PaidOn, so payouts with equal
                            // times keep their API order.
                            foreach (var rawData in payouts.Data.OrderBy(x => x.PaidOn))
                            {
                                data.Add(new Payout
                                {
                                    Amount = rawData.Amount
                                });
                            }
                            return data;
                        }
                    }
                }
                // Reached for a non-success status or a non-OK Status, after the client has been
                // disposed.
                return null;
            }
            catch (NoDataFromEthermineException ex)
            {
                Mvx.Trace(ex.Message);
                return null;
            }
            catch (HttpRequestException ex)
            {
                Mvx.Trace((ex.InnerException ?? ex).Message);
                Crashes.TrackError(ex);
                Crashes.TrackError(ex.InnerException);
                return null;
            }
        }

        /// <summary>
        /// Returns rounds sorted by ascending Block, copying Block and Amount from each entry.
        /// </summary>
        public async Task<ObservableCollection<Round>> GetMinerRounds(Miner miner)
        {
            try
            {
                using (var httpClient = HttpClientUtility.GetHttpClient())
                {
                    var url = string.Format("https://api{0}.ethermine.org/miner/{1}/rounds", miner.Pool == PoolEnum.Ethereum ? string.Empty : "-etc", miner.Address);
                    HttpResponseMessage response = await httpClient.GetAsync(url);
                    if (response.IsSuccessStatusCode)
                    {
                        string strJson = await response.Content.ReadAsStringAsync();
                        if (strJson.Contains("NO DATA"))
                        {
                            throw new NoDataFromEthermineException("No data in Round for " + miner.Address);
                        }

                        // Also deserialized with default settings.
                        var rounds = JsonConvert.DeserializeObject<Models.Api.Miners.Rounds>(strJson);

                        if (rounds.Status == "OK")
                        {
                            var data = new ObservableCollection<Round>();
                            // Ascending by Block; rounds with equal blocks keep their API order.
                            foreach (var rawData in rounds.Data.OrderBy(x => x.Block))
                            {
                                data.Add(new Round
                                {
                                    Block = rawData.Block,
                                    Amount = rawData.Amount
                                });
                            }
                            return data;
                        }
                    }
                }
                return null;
            }
            catch (NoDataFromEthermineException ex)
            {
                Mvx.Trace(ex.Message);
                return null;
            }
            catch (HttpRequestException ex)
            {
                Mvx.Trace((ex.InnerException ?? ex).Message);
                Crashes.TrackError(ex);
                Crashes.TrackError(ex.InnerException);
                return null;
            }
        }

        /// <summary>
        /// Returns the settings response itself when Status is "OK", and null otherwise.
        /// </summary>
        public async Task<Settings> GetMinerSettings(Miner miner)
        {
            try
            {
                using (var httpClient = HttpClientUtility.GetHttpClient())
                {
                    var url = string.Format("https://api{0}.ethermine.org/miner/{1}/settings", miner.Pool == PoolEnum.Ethereum ? string.Empty : "-etc", miner.Address);
                    HttpResponseMessage response = await httpClient.GetAsync(url);
                    if (response.IsSuccessStatusCode)
                    {
                        string strJson = await response.Content.ReadAsStringAsync();
                        if (strJson.Contains("NO DATA"))
                        {
                            throw new NoDataFromEthermineException("No data in Settings for " + miner.Address);
                        }
                        // Malformed JSON throws here, and that exception is not caught, so it
                        // reaches the caller.
                        var settings = JsonConvert.DeserializeObject<Settings>(strJson);
                        if (settings.Status == "OK")
                        {
                            return settings;
                        }
                    }
                }
                return null;
            }
            catch (NoDataFromEthermineException ex)
            {
                Mvx.Trace(ex.Message);
                return null;
            }
            catch (HttpRequestException ex)
            {
                Mvx.Trace((ex.InnerException ?? ex).Message);
                Crashes.TrackError(ex);
                Crashes.TrackError(ex.InnerException);
                return null;
            }
        }


    }
}
