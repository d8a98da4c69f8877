using System;
using System.Collections.Generic;
using System.Linq;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.Droid.Views;

namespace Fr.PelsaNia.EthermineDashboard.Droid.Helpers {
    public static class ListRows {
        /// <summary>
        /// Fills the list with a row per item from the template: bind sets up the row's bindings,
        /// and a tap on the row runs tap with its item.
        /// </summary>
        public static void Fill<TItem>(LinearLayout list, LayoutInflater inflater, IEnumerable<TItem> items, int templateId, Action<MvxListItemView> bind, Action<TItem> tap = null) {
            list.RemoveAllViews();
            foreach (var item in items ?? Enumerable.Empty<TItem>()) {
                var row = new MvxListItemView(list.Context, inflater, item, templateId);
                bind(row);
                if (tap != null) {
                    row.Click += (sender, args) => tap(item);
                }
                list.AddView(row);
            }
        }
    }
}
