using System;
using System.Linq;
using Fr.PelsaNia.EthermineDashboard.Droid.Helpers.Interfaces;
using MvvmCross.Droid.Support.V4;

namespace Fr.PelsaNia.EthermineDashboard.Droid.Helpers {
    /// <summary>
    /// A view model's fragment is the fragment of this app named after it, "Fragment" in place of
    /// "ViewModel": MinerPage1ViewModel is shown by MinerPage1Fragment.
    /// </summary>
    public class FragmentTypeLookup : IFragmentTypeLookup {
        public bool TryGetFragmentType(Type viewModelType, out Type fragmentType) {
            var name = viewModelType.Name.Substring(0, viewModelType.Name.Length - "ViewModel".Length) + "Fragment";
            fragmentType = GetType().Assembly.GetTypes().FirstOrDefault(t => t.Name == name && typeof(MvxFragment).IsAssignableFrom(t));
            return fragmentType != null;
        }
    }
}
