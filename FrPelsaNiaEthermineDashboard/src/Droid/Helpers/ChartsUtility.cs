/*
 * Builds Microcharts line and bar charts with shared defaults: a transparent background, no
 * margin, zero-size labels, a minimum value of 0 and an empty observable entry collection. Each
 * call returns a new chart, so callers fill Entries for each view.
 */
using Microcharts;
using SkiaSharp;
using System.Collections.ObjectModel;

namespace Fr.PelsaNia.EthermineDashboard.Droid.Helpers {
    public static class ChartsUtility {
        public static LineChart CreateLineChart() {
            // LineAreaAlpha 0 leaves no fill under the line, which is drawn as straight segments
            // joined by 4-unit circles.
            var chart = new LineChart {
                LineAreaAlpha = 0,
                LabelTextSize = 0f,
                PointMode = PointMode.Circle,
                LineMode = LineMode.Straight,
                PointSize = 4f,
                LineSize = 3f,
                // Change chart background color
                BackgroundColor = new SKColor(0, 0, 0, 0),
                // Change chart Margin
                Margin = 0f,
                // Set anything chart minimum Y value
                MinValue = 0f,
                Entries = new ObservableCollection<Entry>()
            };
            return chart;
        }

        public static BarChart CreateBarChart() {
            // Bar and point area fills are fully transparent, and PointSize 0 leaves only the bars
            // drawn.
            var chart = new BarChart {
                BarAreaAlpha = 0,
                PointAreaAlpha = 0,
                LabelTextSize = 0f,
                PointMode = PointMode.Square,
                PointSize = 0f,
                // Change chart background color
                BackgroundColor = new SKColor(0, 0, 0, 0),
                // Change chart Margin
                Margin = 0f,
                // Set anything chart minimum Y value
                MinValue = 0f,
                Entries = new ObservableCollection<Entry>()
            };
            return chart;
        }
    }
}
