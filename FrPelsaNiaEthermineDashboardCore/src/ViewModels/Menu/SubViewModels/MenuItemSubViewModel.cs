/*
 * Holds one menu entry: a link type fixed at construction, plus a bindable heading, icon, item
 * count and colors. Setting ItemCount also sets ItemCountHidden, so an element bound to it hides
 * whenever the count is zero; with the constructor's default count of 0, each entry starts with it
 * hidden.
 */
using MvvmCross.Platform.UI;

using Fr.PelsaNia.EthermineDashboard.Core.Helpers;
using Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Shared;

namespace Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Menu.SubViewModels
{
    public class MenuItemSubViewModel : BaseViewModel
    {
        public readonly MenuLinkType MenuLinkType;

        public MenuItemSubViewModel(MenuLinkType menuLinkType, int itemCount = 0)
        {
            MenuLinkType = menuLinkType;
            // Assigning through the property rather than the field means the constructor also sets
            // ItemCountHidden.
            ItemCount = itemCount;
        }

        private string _iconUrl;

        public string IconUrl
        {
            get { return _iconUrl; }
            set { SetProperty(ref _iconUrl, value); }
        }

        private string _heading;

        public string Heading
        {
            get { return _heading; }
            set { SetProperty(ref _heading, value); }
        }

        private int _itemCount;

        public int ItemCount
        {
            get { return _itemCount; }
            set
            {
                SetProperty(ref _itemCount, value);
                // This runs even when SetProperty sees no change: building an entry with count 0
                // leaves _itemCount at 0 but still sets ItemCountHidden to true, while a count of
                // 3 sets it to false.
                ItemCountHidden = (value == 0);
            }
        }

        private bool _itemCountHidden;

        public bool ItemCountHidden
        {
            get { return _itemCountHidden; }
            set { SetProperty(ref _itemCountHidden, value); }
        }

        /// <summary>
        /// These default to black text on white; MenuViewModel overwrites both on every entry it
        /// builds.
        /// </summary>
        private MvxColor _menuTextColor = ThemeMvx.Black;

        public MvxColor MenuTextColor
        {
            get { return _menuTextColor; }
            set { SetProperty(ref _menuTextColor, value); }
        }

        private MvxColor _menuBgColor = ThemeMvx.White;

        public MvxColor MenuBgColor
        {
            get { return _menuBgColor; }
            set { SetProperty(ref _menuBgColor, value); }
        }
    }
}
