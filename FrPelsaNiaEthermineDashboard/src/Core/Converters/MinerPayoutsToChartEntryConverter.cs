/*
 * Builds Microcharts entries from a miner's payouts, one per payout in input order. Each entry
 * plots Amount under the fixed label "Amount" in a single color. Null or empty input yields a new
 * empty list, and the binding parameter is never read.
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

namespace Fr.PelsaNia.EthermineDashboard.Core.Converters
{
    public class MinerPayoutsToChartEntryConverter : MvxValueConverter<IEnumerable<Payout>, IEnumerable<Entry>>
	{
        protected override IEnumerable<Entry> Convert(IEnumerable<Payout> collection, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            if (collection == null)
                return new List<Entry>();

            if (!collection.Any())
                return new List<Entry>();

            var entries = new List<Entry>();
            foreach (var item in collection)
            {
                // Amount is plotted as a float, and ValueLabel shows the unrounded value.
                entries.Add(new Entry(item.Amount)
                {
                    Label = "Amount",
                    ValueLabel = item.Amount.ToString(),
                    Color = SKColor.Parse("#1f77b4")
                });
            }

            // Count() enumerates the source again. Every payout adds exactly one entry, so the two
            // counts in the trace match.
            Mvx.Trace("Converted {0} Rounds object to {1} Entry objects.", collection.Count(), entries.Count);
            return entries;
        }
    }
}
