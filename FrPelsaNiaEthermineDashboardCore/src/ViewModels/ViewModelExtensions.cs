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
        /// indexForRow is the position of the section in the collection, not a row index; an index
        /// out of range throws.
        /// </summary>
        public static T GetFirstVmInstanceByType<T>(this ObservableCollection<TableSection> tableSections, int indexForRow) where T : MvxViewModel
        {
            int rowIndex;
            var tableIndex = tableSections[indexForRow].GetFirstModelType<T>(out rowIndex);
            return tableIndex;
        }

        /// <summary>
        /// Adds the item only when the section already holds a row of type T; otherwise the call
        /// does nothing.
        /// </summary>
        public static void AddItemByType<T>(this ObservableCollection<TableSection> tableSections, int indexForRow, T itemToAdd) where T : MvxViewModel
        {
            var tableIndex = GetFirstVmInstanceByType<T>(tableSections, indexForRow);
            if (tableIndex != null)
            {
                tableSections[indexForRow].Rows.Add(itemToAdd);
            }
        }

        /// <summary>
        /// Adds the item only when the section holds no row of type T yet.
        /// </summary>
        public static void AddItemByTypeIfNotExists<T>(this ObservableCollection<TableSection> tableSections, int indexForRow, T itemToAdd) where T : MvxViewModel
        {
            // this function is to solve pb when user refreshes the page multiple times within grace time ms => rows are appended multiple times
            var tableIndex = GetFirstVmInstanceByType<T>(tableSections, indexForRow);
            if (tableIndex == null)
            {
                try
                {
                    var alreadyExistTableIndex = GetFirstVmInstanceByType<T>(tableSections, indexForRow);

                    if (alreadyExistTableIndex == null)
                    {
                        tableSections[indexForRow].Rows.Add(itemToAdd);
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
        public static void RemoveItemByType<T>(this ObservableCollection<TableSection> tableSections, int indexForRow) where T : MvxViewModel
        {
            int tableIndex;
            if (tableSections[indexForRow].GetFirstModelType<T>(out tableIndex) != null)
            {
                tableSections[indexForRow].Rows.RemoveAt(tableIndex);
            }
        }
    }
}
