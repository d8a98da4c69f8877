/*
 * Holds one About row: a link type fixed when the row is built, plus a heading and an icon path
 * whose setters go through SetProperty so bound views update.
 */
using Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Shared;

namespace Fr.PelsaNia.EthermineDashboard.Core.ViewModels.About.SubViewModels
{
    public class AboutItemSubViewModel : BaseViewModel
    {
        /// <summary>
        /// Being readonly, the link type that GoCommand reports for this row cannot change after
        /// construction.
        /// </summary>
        public readonly AboutLinkType AboutLinkType;

        public AboutItemSubViewModel(AboutLinkType aboutLinkType)
        {
            AboutLinkType = aboutLinkType;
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
    }
}
