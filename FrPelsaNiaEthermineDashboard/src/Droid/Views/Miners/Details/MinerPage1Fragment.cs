/*
 * Builds a miner detail page and keeps it in sync with a MinerPage1ViewModel through MvvmCross
 * bindings. OnCreateView inflates the layout and looks up three groups of views: the summary
 * texts, the hashrate/shares/workers charts with their min/max labels, and each group's no-data
 * label. It then gives every ChartView a fresh chart and binds texts, chart bounds, chart entries
 * and visibility to view-model properties. All seven charts draw from the same History property,
 * and a JSON-serialized converter parameter tells the converter which series to extract. Bindings
 * target the Chart objects, so the charts must be created before the binding set is built.
 */
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Views;
using Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Miners.Details;
using MvvmCross.Droid.Support.V4;
using Microcharts.Droid;
using MvvmCross.Binding.BindingContext;
using Android.Widget;
using Fr.PelsaNia.EthermineDashboard.Core.Converters;
using Fr.PelsaNia.EthermineDashboard.Droid.Helpers;
using Newtonsoft.Json;

namespace Fr.PelsaNia.EthermineDashboard.Droid.Views.Miners.Details
{
    /// <summary>
    /// Register fixes the Java-side class name Android sees for this type, instead of a generated
    /// one.
    /// </summary>
    [Register("Fr.PelsaNia.EthermineDashboard.Droid.Views.Miners.Details.MinerPage1Fragment")]
    public class MinerPage1Fragment : MvxFragment<MinerPage1ViewModel>
    {
        /// <summary>
        /// Views are kept in fields so the binding set below can target them. The Chart objects
        /// inside these ChartViews are assigned in OnCreateView.
        /// </summary>
        ChartView _reportedHashrateChartView;
        ChartView _averageHashrateChartView;
        ChartView _currentHashrateChartView;
        ChartView _validSharesChartView;
        ChartView _invalidSharesChartView;
        ChartView _staleSharesChartView;
        ChartView _workersChartView;
        LinearLayout _hashratesChartsLayout;
        LinearLayout _sharesChartsLayout;
        LinearLayout _workersChartLayout;
        TextView _hashratesChartsMinValue;
        TextView _hashratesChartsMaxValue;
        TextView _sharesChartsMinValue;
        TextView _sharesChartsMaxValue;
        TextView _topStatsHashratesTextView;
        TextView _topStatsUnpaidBalanceTextView;
        TextView _topStatsActiveWorkersTextView;
        TextView _topStatsSharesTextView;
        TextView _hashratesNoDataLabelTextView;
        TextView _sharesNoDataLabelTextView;
        TextView _workersNoDataLabelTextView;

        /// <summary>
        /// Everything happens in one pass: inflate, find views, create charts, declare bindings,
        /// apply them. The order matters because each binding captures the object it targets when
        /// it is declared.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The base call's returned view is discarded. The layout inflated below is what the
            // fragment shows.
            base.OnCreateView(inflater, container, savedInstanceState);

            // BindingInflate also processes any bindings declared in the layout XML against this
            // fragment's view model. Passing null as parent means the root's layout params are not
            // resolved against the container.
            var view = this.BindingInflate(Resource.Layout.MinerPage1Fragment, null);

            _hashratesChartsMinValue = view.FindViewById<TextView>(Resource.Id.minerHashratesChartView_minValue);
            _hashratesChartsMaxValue = view.FindViewById<TextView>(Resource.Id.minerHashratesChartView_maxValue);
            _sharesChartsMinValue = view.FindViewById<TextView>(Resource.Id.minerSharesChartView_minValue);
            _sharesChartsMaxValue = view.FindViewById<TextView>(Resource.Id.minerSharesChartView_maxValue);
            _currentHashrateChartView = view.FindViewById<ChartView>(Resource.Id.minerHashratesChartView_currentHashrateChartView);
            _averageHashrateChartView = view.FindViewById<ChartView>(Resource.Id.minerHashratesChartView_averageHashrateChartView);
            _reportedHashrateChartView = view.FindViewById<ChartView>(Resource.Id.minerHashratesChartView_reportedHashrateChartView);
            _validSharesChartView = view.FindViewById<ChartView>(Resource.Id.minerSharesChartView_validSharesChartView);
            _invalidSharesChartView = view.FindViewById<ChartView>(Resource.Id.minerSharesChartView_invalidSharesChartView);
            _staleSharesChartView = view.FindViewById<ChartView>(Resource.Id.minerSharesChartView_staleSharesChartView);
            _workersChartView = view.FindViewById<ChartView>(Resource.Id.minerWorkersChartView_workerCountChartView);
            _hashratesChartsLayout = view.FindViewById<LinearLayout>(Resource.Id.minerHashratesChartView_linearlayout);
            _sharesChartsLayout = view.FindViewById<LinearLayout>(Resource.Id.minerSharesChartView_linearlayout);
            _workersChartLayout = view.FindViewById<LinearLayout>(Resource.Id.minerWorkersChartView_linearlayout);
            _topStatsHashratesTextView = view.FindViewById<TextView>(Resource.Id.minerTopStatsView_tvHashratesValue);
            _topStatsUnpaidBalanceTextView = view.FindViewById<TextView>(Resource.Id.minerTopStatsView_tvUnpaidBalanceValue);
            _topStatsActiveWorkersTextView = view.FindViewById<TextView>(Resource.Id.minerTopStatsView_tvActiveWorkersValue);
            _topStatsSharesTextView = view.FindViewById<TextView>(Resource.Id.minerTopStatsView_tvSharesValue);

            _hashratesNoDataLabelTextView = view.FindViewById<TextView>(Resource.Id.minerHashratesChartView_tv_no_data);
            _sharesNoDataLabelTextView = view.FindViewById<TextView>(Resource.Id.minerSharesChartView_tv_no_data);
            _workersNoDataLabelTextView = view.FindViewById<TextView>(Resource.Id.minerWorkersChartView_tv_no_data);

            // Charts must exist before the bindings below are declared, since those bindings
            // target each Chart instance. Replacing a Chart after binding would leave the bindings
            // updating the old, undisplayed chart.
            _currentHashrateChartView.Chart = ChartsUtility.CreateLineChart();
            _averageHashrateChartView.Chart = ChartsUtility.CreateLineChart();
            _reportedHashrateChartView.Chart = ChartsUtility.CreateLineChart();

            _validSharesChartView.Chart = ChartsUtility.CreateBarChart();
            _invalidSharesChartView.Chart = ChartsUtility.CreateBarChart();
            _staleSharesChartView.Chart = ChartsUtility.CreateBarChart();

            _workersChartView.Chart = ChartsUtility.CreateLineChart();
            // Zero is only an initial floor. The MinValue binding declared further down replaces
            // it with MinActiveWorkers once the set is applied.
            _workersChartView.Chart.MinValue = 0;


            var set = this.CreateBindingSet<MinerPage1Fragment, MinerPage1ViewModel>();

            // Summary values are bound without a converter, so the view model supplies
            // ready-to-display text.
            set.Bind(_topStatsHashratesTextView).For(x => x.Text).To(vm => vm.CurrentHashrates);
            set.Bind(_topStatsUnpaidBalanceTextView).For(x => x.Text).To(vm => vm.CurrentUnpaid);
            set.Bind(_topStatsActiveWorkersTextView).For(x => x.Text).To(vm => vm.CurrentActiveWorkers);
            set.Bind(_topStatsSharesTextView).For(x => x.Text).To(vm => vm.CurrentShares);

            // Only the hashrate bounds pass through the HashrateToString converter. The shares
            // bounds below are shown as the view model gives them.
            set.Bind(_hashratesChartsMinValue).For(x => x.Text).To(vm => vm.MinHashrate).WithConversion("HashrateToString");
            set.Bind(_hashratesChartsMaxValue).For(x => x.Text).To(vm => vm.MaxHashrate).WithConversion("HashrateToString");

            set.Bind(_sharesChartsMinValue).For(x => x.Text).To(vm => vm.MinShares);
            set.Bind(_sharesChartsMaxValue).For(x => x.Text).To(vm => vm.MaxShares);

            // All three hashrate charts bind to the same MinHashrate/MaxHashrate, so current,
            // average and reported curves share one vertical scale and can be compared directly.
            set.Bind(_currentHashrateChartView.Chart).For(x => x.MinValue).To(vm => vm.MinHashrate);
            set.Bind(_currentHashrateChartView.Chart).For(x => x.MaxValue).To(vm => vm.MaxHashrate);
            // The converter parameter is the Param object serialized to a JSON string. Type =
            // Hashrate plus HashMode = Current selects which series of History becomes chart
            // entries. The next two charts differ only in HashMode.
            set.Bind(_currentHashrateChartView.Chart).For(x => x.Entries).To(vm => vm.History).WithConversion("MinerHistoryToChartEntry", JsonConvert.SerializeObject(new MinerHistoryToChartEntryConverter.Param { Type = MinerHistoryToChartEntryConverter.GraphType.Hashrate, HashMode = MinerHistoryToChartEntryConverter.HashrateMode.Current }));
            set.Bind(_averageHashrateChartView.Chart).For(x => x.MinValue).To(vm => vm.MinHashrate);
            set.Bind(_averageHashrateChartView.Chart).For(x => x.MaxValue).To(vm => vm.MaxHashrate);
            set.Bind(_averageHashrateChartView.Chart).For(x => x.Entries).To(vm => vm.History).WithConversion("MinerHistoryToChartEntry", JsonConvert.SerializeObject(new MinerHistoryToChartEntryConverter.Param { Type = MinerHistoryToChartEntryConverter.GraphType.Hashrate, HashMode = MinerHistoryToChartEntryConverter.HashrateMode.Average }));
            set.Bind(_reportedHashrateChartView.Chart).For(x => x.MinValue).To(vm => vm.MinHashrate);
            set.Bind(_reportedHashrateChartView.Chart).For(x => x.MaxValue).To(vm => vm.MaxHashrate);
            set.Bind(_reportedHashrateChartView.Chart).For(x => x.Entries).To(vm => vm.History).WithConversion("MinerHistoryToChartEntry", JsonConvert.SerializeObject(new MinerHistoryToChartEntryConverter.Param { Type = MinerHistoryToChartEntryConverter.GraphType.Hashrate, HashMode = MinerHistoryToChartEntryConverter.HashrateMode.Reported }));

            // Shares charts bind only MaxValue. Their MinValue stays whatever CreateBarChart set,
            // and all three share MaxShares as a common top.
            set.Bind(_validSharesChartView.Chart).For(x => x.MaxValue).To(vm => vm.MaxShares);
            // Shares graphs select their series with SharesMode (Valid, Invalid, Stale) rather
            // than HashMode.
            set.Bind(_validSharesChartView.Chart).For(x => x.Entries).To(vm => vm.History).WithConversion("MinerHistoryToChartEntry", JsonConvert.SerializeObject(new MinerHistoryToChartEntryConverter.Param { Type = MinerHistoryToChartEntryConverter.GraphType.Shares, SharesMode = MinerHistoryToChartEntryConverter.SharesMode.Valid }));
            set.Bind(_invalidSharesChartView.Chart).For(x => x.MaxValue).To(vm => vm.MaxShares);
            set.Bind(_invalidSharesChartView.Chart).For(x => x.Entries).To(vm => vm.History).WithConversion("MinerHistoryToChartEntry", JsonConvert.SerializeObject(new MinerHistoryToChartEntryConverter.Param { Type = MinerHistoryToChartEntryConverter.GraphType.Shares, SharesMode = MinerHistoryToChartEntryConverter.SharesMode.Invalid }));
            set.Bind(_staleSharesChartView.Chart).For(x => x.MaxValue).To(vm => vm.MaxShares);
            set.Bind(_staleSharesChartView.Chart).For(x => x.Entries).To(vm => vm.History).WithConversion("MinerHistoryToChartEntry", JsonConvert.SerializeObject(new MinerHistoryToChartEntryConverter.Param { Type = MinerHistoryToChartEntryConverter.GraphType.Shares, SharesMode = MinerHistoryToChartEntryConverter.SharesMode.Stale }));

            // The workers chart binds both bounds to MinActiveWorkers and MaxActiveWorkers.
            set.Bind(_workersChartView.Chart).For(x => x.MinValue).To(vm => vm.MinActiveWorkers);
            set.Bind(_workersChartView.Chart).For(x => x.MaxValue).To(vm => vm.MaxActiveWorkers);
            // The Workers graph type sets no mode, so only Type distinguishes it in the serialized
            // parameter.
            set.Bind(_workersChartView.Chart).For(x => x.Entries).To(vm => vm.History).WithConversion("MinerHistoryToChartEntry", JsonConvert.SerializeObject(new MinerHistoryToChartEntryConverter.Param { Type = MinerHistoryToChartEntryConverter.GraphType.Workers }));

            // All three chart groups follow the single ChartsVisible flag, so they appear or hide
            // together.
            set.Bind(_hashratesChartsLayout).For(x => x.Visibility).To(vm => vm.ChartsVisible).WithConversion("BoolToVisibility");
            set.Bind(_sharesChartsLayout).For(x => x.Visibility).To(vm => vm.ChartsVisible).WithConversion("BoolToVisibility");
            set.Bind(_workersChartLayout).For(x => x.Visibility).To(vm => vm.ChartsVisible).WithConversion("BoolToVisibility");

            // The no-data labels use the negating converter on the same flag, so each label's
            // visibility is the opposite of its chart group's.
            set.Bind(_hashratesNoDataLabelTextView).For(x => x.Visibility).To(vm => vm.ChartsVisible).WithConversion("BoolNegateToVisibility");
            set.Bind(_sharesNoDataLabelTextView).For(x => x.Visibility).To(vm => vm.ChartsVisible).WithConversion("BoolNegateToVisibility");
            set.Bind(_workersNoDataLabelTextView).For(x => x.Visibility).To(vm => vm.ChartsVisible).WithConversion("BoolNegateToVisibility");


            // Apply activates the declared bindings and pushes current view-model values into the
            // views. Without it none of the bindings above take effect.
            set.Apply();


            // The returned view is the one inflated with bindings; the base implementation's
            // result was not used.
            return view;

        }

    }
}
