/*
 * Finds the fragment type that shows a view model, or reports that none exists.
 */
using System;

namespace Fr.PelsaNia.EthermineDashboard.Droid.Helpers.Interfaces {
    public interface IFragmentTypeLookup {
        bool TryGetFragmentType(Type viewModelType, out Type fragmentType);
    }
}
