/*
 * Holds one dashboard tile: a title, its value text and a color, filled in by the pool stats
 * provider.
 */
using MvvmCross.Platform.UI;

namespace Fr.PelsaNia.EthermineDashboard.Core.Models.Pools
{
    public class DisplayedStats
    {
        private string _title;
        private string _value;
        /// <summary>
        /// The setters only store the field and raise no change notification.
        /// </summary>
        private MvxColor _color;

        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
            }
        }

        public string Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
            }
        }

        public MvxColor Color
        {
            get
            {
                return _color;
            }
            set
            {
                _color = value;
            }
        }
    }
}
