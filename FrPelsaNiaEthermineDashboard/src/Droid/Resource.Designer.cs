#pragma warning disable 1591

namespace Fr.PelsaNia.EthermineDashboard.Droid {
	
	
	/// <summary>
	///  Android resource definition
	/// </summary>
	public partial class Resource {
		
		public partial class Drawable
		{
			public const int about_icons_email = 2130837504;
			public const int about_icons_playstore = 2130837505;
			public const int about_icons_twitter = 2130837506;
			public const int coins_icons_etc = 2130837507;
			public const int coins_icons_eth = 2130837508;
			public const int menu_icons_about = 2130837509;
			public const int menu_icons_miners = 2130837510;

			private Drawable()
			{
			}
		}
		
		public partial class Id
		{
			public const int aboutItem_heading = 2131230720;
			public const int aboutItem_icon = 2131230721;
			public const int about_list = 2131230722;
			public const int createMiner_address = 2131230723;
			public const int createMiner_ethereumClassic = 2131230724;
			public const int createMiner_name = 2131230725;
			public const int createMiner_save = 2131230726;
			public const int mainActivity_centerPanel = 2131230727;
			public const int mainActivity_leftPanel = 2131230728;
			public const int mainActivity_toolbar = 2131230729;
			public const int menuFragment_list = 2131230730;
			public const int menuItem_count = 2131230731;
			public const int menuItem_heading = 2131230732;
			public const int menuItem_icon = 2131230733;
			public const int minerFragment_page = 2131230734;
			public const int minerHashratesChartView_averageHashrateChartView = 2131230735;
			public const int minerHashratesChartView_currentHashrateChartView = 2131230736;
			public const int minerHashratesChartView_linearlayout = 2131230737;
			public const int minerHashratesChartView_maxValue = 2131230738;
			public const int minerHashratesChartView_minValue = 2131230739;
			public const int minerHashratesChartView_reportedHashrateChartView = 2131230740;
			public const int minerHashratesChartView_tv_no_data = 2131230741;
			public const int minerItem_address = 2131230742;
			public const int minerItem_delete = 2131230743;
			public const int minerItem_edit = 2131230744;
			public const int minerItem_name = 2131230745;
			public const int minerSharesChartView_invalidSharesChartView = 2131230746;
			public const int minerSharesChartView_linearlayout = 2131230747;
			public const int minerSharesChartView_maxValue = 2131230748;
			public const int minerSharesChartView_minValue = 2131230749;
			public const int minerSharesChartView_staleSharesChartView = 2131230750;
			public const int minerSharesChartView_tv_no_data = 2131230751;
			public const int minerSharesChartView_validSharesChartView = 2131230752;
			public const int minerTopStatsView_tvActiveWorkersValue = 2131230753;
			public const int minerTopStatsView_tvHashratesValue = 2131230754;
			public const int minerTopStatsView_tvSharesValue = 2131230755;
			public const int minerTopStatsView_tvUnpaidBalanceValue = 2131230756;
			public const int minerWorkersChartView_linearlayout = 2131230757;
			public const int minerWorkersChartView_tv_no_data = 2131230758;
			public const int minerWorkersChartView_workerCountChartView = 2131230759;
			public const int minersList_add = 2131230760;
			public const int minersList_list = 2131230761;
			public const int minersList_noMinersLabel = 2131230762;
			public const int poolStatus_list = 2131230763;
			public const int poolStatus_poolName = 2131230764;
			public const int statItem_title = 2131230765;
			public const int statItem_value = 2131230766;

			private Id()
			{
			}
		}
		
		public partial class Layout
		{
			public const int AboutFragment = 2130903040;
			public const int AboutItem = 2130903041;
			public const int CreateMinerFragment = 2130903042;
			public const int MainActivity = 2130903043;
			public const int MenuFragment = 2130903044;
			public const int MenuItem = 2130903045;
			public const int MinerFragment = 2130903046;
			public const int MinerItem = 2130903047;
			public const int MinerPage1Fragment = 2130903048;
			public const int MinersListFragment = 2130903049;
			public const int PoolStatusFragment = 2130903050;
			public const int StatItem = 2130903051;

			private Layout()
			{
			}
		}
		
		public partial class Styleable {

			static Styleable()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Styleable()
			{
			}
		}
	}
}
#pragma warning restore 1591
