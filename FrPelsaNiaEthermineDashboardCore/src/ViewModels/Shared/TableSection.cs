namespace Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Shared
{
    using MvvmCross.Core.ViewModels;
    using System.Collections.ObjectModel;

    /// <summary>
    /// One section of a table: its id and its rows, each a view model.
    /// </summary>
    public class TableSection
    {
        public int SectionId { get; set; }

        public ObservableCollection<MvxViewModel> Rows { get; } = new ObservableCollection<MvxViewModel>();

        /// <summary>
        /// The first row of type T and its index, or null and -1 when there is none.
        /// </summary>
        public T GetFirstModelType<T>(out int rowIndex) where T : MvxViewModel
        {
            for (rowIndex = 0; rowIndex < Rows.Count; rowIndex++)
            {
                if (Rows[rowIndex] is T row)
                {
                    return row;
                }
            }

            rowIndex = -1;
            return null;
        }
    }
}
