/*
 * Hands core code the activity currently tracked by the CurrentActivity plugin, typed as a plain
 * object.
 */
using Fr.PelsaNia.EthermineDashboard.Core.Helpers.Interfaces;
using Plugin.CurrentActivity;

namespace Fr.PelsaNia.EthermineDashboard.Droid.Helpers {
    public class CurrentActivity : ICurrentActivity {
        public object GetCurrentActivity() {
            return CrossCurrentActivity.Current.Activity;
        }
    }
}
