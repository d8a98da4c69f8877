/*
 * Builds Microcharts entries from a miner's history samples, one entry per sample in input order.
 * The metric to plot comes from a JSON binding parameter that is deserialized into Param. Its Type
 * picks hashrate, shares or active workers, and for the first two HashMode or SharesMode picks the
 * series. Each series has a fixed label and color, and ValueLabel holds the sample's value as
 * text. Null or empty input returns an empty list before the parameter is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using Fr.PelsaNia.EthermineDashboard.Core.Models.Miners;
using MvvmCross.Platform;
using MvvmCross.Platform.Converters;
using SkiaSharp;
using Microcharts;
using Newtonsoft.Json;

namespace Fr.PelsaNia.EthermineDashboard.Core.Converters
{

    public class MinerHistoryToChartEntryConverter : MvxValueConverter<IEnumerable<History>, IEnumerable<Entry>>
    {
        public enum GraphType
        {
            Hashrate,
            Shares,
            Workers
        }

        public enum HashrateMode
        {
            Reported,
            Current,
            Average
        }

        public enum SharesMode
        {
            Valid,
            Stale,
            Invalid
        }

        /// <summary>
        /// This is the shape of the JSON parameter. Properties missing from the JSON keep their
        /// enum default of zero, which is the first member of each enum: Hashrate, Reported and
        /// Valid.
        /// </summary>
        public class Param
        {
            public GraphType Type { get; set; }
            public HashrateMode HashMode { get; set; }
            public SharesMode SharesMode { get; set; }
        }

        protected override IEnumerable<Entry> Convert(IEnumerable<History> collection, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            // Null and empty input both return here, so the parameter is only required when there
            // is data to plot.
            if (collection == null)
                return new List<Entry>();

            if (!collection.Any())
                return new List<Entry>();

            // The parameter must be non-null, because ToString() is called on it and the result is
            // parsed as JSON. For example, {"Type":1,"SharesMode":1} selects Shares and then
            // Stale, which plots stale share counts. One Param serves every sample.
            var param = JsonConvert.DeserializeObject<Param>(parameter.ToString());

            var entries = new List<Entry>();
            foreach (var history in collection)
            {
                switch (param.Type)
                {
                    case GraphType.Hashrate:
                        // A HashMode value outside the three listed cases adds nothing for that
                        // sample, so the result can be shorter than the input.
                        switch (param.HashMode)
                        {
                            case HashrateMode.Current:
                                // The hashrate is cast to float for the plotted value, while
                                // ValueLabel formats the uncast value. The label can therefore
                                // show more precision than the bar.
                                entries.Add(new Entry((float)history.CurrentHashrate)
                                {
                                    Label = "Current Hashrate",
                                    ValueLabel = history.CurrentHashrate.ToString(),
                                    Color = SKColor.Parse("#1f77b4")
                                });
                                break;
                            case HashrateMode.Average:
                                entries.Add(new Entry((float)history.AverageHashrate)
                                {
                                    Label = "Average Hashrate",
                                    ValueLabel = history.AverageHashrate.ToString(),
                                    Color = SKColor.Parse("#ff7f0e")
                                });
                                break;
                            case HashrateMode.Reported:
                                entries.Add(new Entry((float)history.ReportedHashrate)
                                {
                                    Label = "Reported Hashrate",
                                    ValueLabel = history.ReportedHashrate.ToString(),
                                    Color = SKColor.Parse("#2ca02c")
                                });
                                break;
                        }
                        break;
                    case GraphType.Shares:
                        // As with hashrate, an unlisted SharesMode skips the sample. The three
                        // share series reuse the hashrate cases' three hex colors in the same
                        // order.
                        switch (param.SharesMode)
                        {
                            case SharesMode.Valid:
                                // Share counts are passed to Entry without an explicit cast,
                                // unlike the hashrate values.
                                entries.Add(new Entry(history.ValidShares)
                                {
                                    Label = "Valid Shares",
                                    ValueLabel = history.ValidShares.ToString(),
                                    Color = SKColor.Parse("#1f77b4")
                                });
                                break;
                            case SharesMode.Stale:
                                entries.Add(new Entry(history.StaleShares)
                                {
                                    Label = "Stale Shares",
                                    ValueLabel = history.StaleShares.ToString(),
                                    Color = SKColor.Parse("#ff7f0e")
                                });
                                break;
                            case SharesMode.Invalid:
                                entries.Add(new Entry(history.InvalidShares)
                                {
                                    Label = "Invalid Shares",
                                    ValueLabel = history.InvalidShares.ToString(),
                                    Color = SKColor.Parse("#2ca02c")
                                });
                                break;
                        }
                        break;
                    case GraphType.Workers:
                        // Workers has no sub-mode, so HashMode and SharesMode are ignored for this
                        // type.
                        entries.Add(new Entry(history.ActiveWorkers)
                        {
                            Label = "Workers",
                            ValueLabel = history.ActiveWorkers.ToString(),
                            Color = SKColor.Parse("#1f77b4")
                        });
                        break;
                }
            }

            // collection.Count() enumerates the source a second time. The two counts differ only
            // when a mode matched no case.
            Mvx.Trace("Converted {0} HashrateHistory object to {1} Entry objects.\r\n" +
                      "Param : Type={2}, HashMode={3}, SharesMode={4}", 
                collection.Count(), entries.Count, param.Type, param.HashMode, param.SharesMode);
            return entries;
        }
    }
}
