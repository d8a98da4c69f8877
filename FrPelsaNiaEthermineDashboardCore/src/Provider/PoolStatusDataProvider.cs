/*
 * Builds the pool dashboard tiles from the pool statistics endpoint. One GET goes to the Ethereum
 * host or the "-etc" host, the JSON is deserialized, and six DisplayedStats are produced in a
 * fixed order: hashrate, miners, workers, blocks per hour, last mined block and price, each with
 * its own opaque color. Only the no-data exception is caught here, so HTTP and JSON errors and an
 * empty mined-blocks list reach the caller. Null means a non-success status, no data or a non-OK
 * Status.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Fr.PelsaNia.EthermineDashboard.Core.Converters;
using Fr.PelsaNia.EthermineDashboard.Core.Exceptions;
using Fr.PelsaNia.EthermineDashboard.Core.Models.Api.Pools;
using Fr.PelsaNia.EthermineDashboard.Core.Models.Pools;
using Fr.PelsaNia.EthermineDashboard.Core.Provider.Interfaces;
using Fr.PelsaNia.EthermineDashboard.Core.Tools;
using Fr.PelsaNia.EthermineDashboard.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Platform.UI;
using Newtonsoft.Json;

namespace Fr.PelsaNia.EthermineDashboard.Core.Provider
{
    public class PoolStatusDataProvider : IPoolStatusDataProvider
    {
        /// <summary>
        /// Returns the tiles for one pool, or null on the failures that are handled here.
        /// </summary>
        public async Task<ObservableCollection<DisplayedStats>> GetPoolStats(PoolEnum pool)
        {
            try
            {
                using (var httpClient = HttpClientUtility.GetHttpClient())
                {
                    // The URL depends only on the pool: Ethereum maps to the host with no suffix,
                    // and any other value maps to the "-etc" host.
                    var url = string.Format("https://api{0}.ethermine.org/poolStats", pool == PoolEnum.Ethereum ? string.Empty : "-etc");
                    HttpResponseMessage response = await httpClient.GetAsync(url);
                    if (response.IsSuccessStatusCode)
                    {
                        var strJson = await response.Content.ReadAsStringAsync();
                        if (strJson.Contains("NO DATA"))
                        {
                            // The traced message names the pool ETH or ETC, and any non-Ethereum
                            // value counts as ETC.
                            throw new NoDataFromEthermineException("No data in Pool Stats for " + (pool == PoolEnum.Ethereum ? "ETH" : "ETC"));
                        }
                        // Default deserializer settings, so missing fields keep their CLR
                        // defaults.
                        var stats = JsonConvert.DeserializeObject<Statistics>(strJson);
                        if (stats.Status == "OK")
                        {
                            //Get time since last block mined
                            DateTime baseDate = DateTime.UtcNow;
                            // UtcNow minus the Unix epoch gives the current time in seconds since
                            // the epoch, which can be compared with the block Time.
                            var tspan = baseDate.Subtract(new DateTime(1970, 1, 1));
                            // Uses the first entry of the mined blocks list, the newest, as the last
                            // mined block below does; for example, now
                            // 1499256720 minus block time 1499256120 gives 600 seconds.
                            var diff = (long)tspan.TotalSeconds -stats.Data.MinedBlocks.First().Time;
                            // Integer division truncates: 600 seconds gives 10 minutes, 659 also
                            // gives 10, and anything under 60 gives 0. A block time later than the
                            // clock gives a negative count.
                            var minutesSinceLastBlock =  diff / 60;

                            // The order of adding sets the order in which the tiles appear in the
                            // collection.
                            ObservableCollection<DisplayedStats> lPoolStats = new ObservableCollection<DisplayedStats>();
                            // The hashrate text comes from the converter with invariant culture;
                            // every color uses alpha byte.MaxValue (255), so it is fully opaque.
                            lPoolStats.Add(
                                new DisplayedStats()
                                {
                                    Title = "Hashrate",
                                    Value = new HashrateToStringConverter().Convert(stats.Data.PoolStats.HashRate, typeof(string), null, System.Globalization.CultureInfo.InvariantCulture) as String,
                                    Color = new MvxColor(240, 173, 78, byte.MaxValue)
                                });
                            // The counts here and below are formatted with plain ToString().
                            lPoolStats.Add(
                                new DisplayedStats()
                                {
                                    Title = "Active Miners",
                                    Value = stats.Data.PoolStats.Miners.ToString(),
                                    Color = new MvxColor(91, 192, 222, byte.MaxValue)
                                });
                            lPoolStats.Add(
                                new DisplayedStats()
                                {
                                    Title = "Active Workers",
                                    Value = stats.Data.PoolStats.Workers.ToString(),
                                    Color = new MvxColor(72, 85, 99, byte.MaxValue)
                                });
                            lPoolStats.Add(
                                new DisplayedStats()
                                {
                                    Title = "Blocks / Hour",
                                    Value = stats.Data.PoolStats.BlocksPerHour.ToString(),
                                    Color = new MvxColor(92, 184, 92, byte.MaxValue)
                                });
                            // Shows the newest block's number followed by its age, for example a
                            // number then " (10 minutes ago)", using the same First() entry as the
                            // age computation.
                            lPoolStats.Add(
                                new DisplayedStats()
                                {
                                    Title = "Last mined block",
                                    Value = stats.Data.MinedBlocks.First().Number + string.Format(" ({0} minutes ago)", minutesSinceLastBlock),
                                    Color = new MvxColor(217, 83, 79, byte.MaxValue)
                                });
                            // For example, Usd 6.24 and Btc 0.0038874 give "$6.24 | ฿0.0038874";
                            // string.Format uses the current culture.
                            lPoolStats.Add(
                                new DisplayedStats()
                                {
                                    Title = "Price",
                                    Value = string.Format("${0} | ฿{1}", stats.Data.Price.Usd, stats.Data.Price.Btc),
                                    Color = new MvxColor(223, 105, 26, byte.MaxValue)
                                });
                            return lPoolStats;
                        }
                    }
                    // Reached for a non-success status or a non-OK Status.
                    return null;
                }
            }
            catch (NoDataFromEthermineException ex)
            {
                // Only traced; the caller receives null.
                Mvx.Trace(ex.Message);
                return null;
            }
        }
    }
}
