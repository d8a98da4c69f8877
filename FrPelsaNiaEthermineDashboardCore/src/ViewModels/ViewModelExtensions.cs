namespace Fr.PelsaNia.EthermineDashboard.Core.ViewModels
{
    using Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Shared;

    using Microsoft.AppCenter.Crashes;

    using MvvmCross.Core.ViewModels;

    using System.Collections.ObjectModel;

    /// <summary>
    /// Helpers for finding, adding and removing rows of a given view model type within one table
    /// section.
    /// </summary>
    public static class ViewModelExtensions
    {
        /// <summary>
        /// sectionIndex is the position of the section in the collection, not a row index; an index
        /// out of range throws.
        /// </summary>
        public static T GetFirstVmInstanceByType<T>(this ObservableCollection<TableSection> tableSections, int sectionIndex) where T : MvxViewModel
        {
            int rowIndex;
            return tableSections[sectionIndex].GetFirstModelType<T>(out rowIndex);
        }

        /// <summary>
        /// Adds the item only when the section already holds a row of type T; otherwise the call
        /// does nothing.
        /// </summary>
        public static void AddItemByType<T>(this ObservableCollection<TableSection> tableSections, int sectionIndex, T itemToAdd) where T : MvxViewModel
        {
            var existingRow = GetFirstVmInstanceByType<T>(tableSections, sectionIndex);
            if (existingRow != null)
            {
                tableSections[sectionIndex].Rows.Add(itemToAdd);
            }
        }

        /// <summary>
        /// Adds the item only when the section holds no row of type T yet.
        /// </summary>
        public static void AddItemByTypeIfNotExists<T>(this ObservableCollection<TableSection> tableSections, int sectionIndex, T itemToAdd) where T : MvxViewModel
        {
            // this function is to solve pb when user refreshes the page multiple times within grace time ms => rows are appended multiple times
            var existingRow = GetFirstVmInstanceByType<T>(tableSections, sectionIndex);
            if (existingRow == null)
            {
                try
                {
                    var alreadyExistingRow = GetFirstVmInstanceByType<T>(tableSections, sectionIndex);

                    if (alreadyExistingRow == null)
                    {
                        tableSections[sectionIndex].Rows.Add(itemToAdd);
                    }
                }
                catch (System.Exception ex)
                {
                    // Failures are reported to App Center and swallowed, so the caller never sees
                    // an exception here.
                    Crashes.TrackError(ex);
                }
            }
        }

        /// <summary>
        /// Removes only the first row of type T; further rows of that type stay.
        /// </summary>
        public static void RemoveItemByType<T>(this ObservableCollection<TableSection> tableSections, int sectionIndex) where T : MvxViewModel
        {
            int rowIndex;
            if (tableSections[sectionIndex].GetFirstModelType<T>(out rowIndex) != null)
            {
                tableSections[sectionIndex].Rows.RemoveAt(rowIndex);
            }
        }
    }
}
