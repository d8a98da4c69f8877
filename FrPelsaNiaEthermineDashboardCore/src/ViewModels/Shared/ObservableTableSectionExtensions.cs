/*
 * Extension helpers that look up rows in a collection of table sections. SectionHasRows matches a
 * section by its SectionId value. GetFirstModelSectionRowIndex instead counts sections by their
 * position in the collection and reports where the first row of type T sits.
 */
namespace Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Shared
{
    using MvvmCross.Core.ViewModels;
    using System.Collections.ObjectModel;
    using System.Linq;

    public static class ObservableTableSectionExtensions
    {
        /// <summary>
        /// Returns false for a null or empty collection, when no section has that id, or when the
        /// section has no rows. With duplicate ids only the first match is checked.
        /// </summary>
        public static bool SectionHasRows(this ObservableCollection<TableSection> tableSections, int sectionIndex)
        {
            if (tableSections == null || !tableSections.Any())
            {
                return false;
            }

            var tableSection = tableSections.FirstOrDefault(x => x.SectionId == sectionIndex);
            if (tableSection == null || !tableSection.Rows.Any())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns null and leaves sectionRowIndex null when no section yields a T. Example: if the
        /// first two sections yield nothing and the third returns rowIndex 4, the result is
        /// SectionIndex 2, RowIndex 4. A null collection throws here, unlike SectionHasRows.
        /// </summary>
        public static MvxViewModel GetFirstModelSectionRowIndex<T>(this ObservableCollection<TableSection> collection, out SectionRowIndex sectionRowIndex) where T : MvxViewModel
        {
            sectionRowIndex = null;
            var sectionIndex = 0;
            foreach (var tableSection in collection)
            {
                int rowIndex;
                var vm = tableSection.GetFirstModelType<T>(out rowIndex);

                if (vm != null)
                {
                    sectionRowIndex = new SectionRowIndex { SectionIndex = sectionIndex, RowIndex = rowIndex };
                    return vm;
                }

                sectionIndex++;
            }

            return null;
        }

        public class SectionRowIndex
        {
            public int SectionIndex { get; set; }
            public int RowIndex { get; set; }
        }
    }
}
