/*
 * Builds the rows shown on the About screen and records which link the user picked. Init awaits
 * Refresh, which fills a new collection through ShowItemsList and then assigns it to
 * AboutLineCollection in one step, so the bound list raises a single property change instead of
 * one per row. GoCommand opens nothing itself; it only copies the tapped row's link type into
 * ClickedLinkType, which raises a property change through SetProperty.
 */
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System;
using System.Threading.Tasks;

using Fr.PelsaNia.EthermineDashboard.Core.ViewModels.About.SubViewModels;
using Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Shared;

namespace Fr.PelsaNia.EthermineDashboard.Core.ViewModels.About
{
    public class AboutViewModel : BaseViewModel
    {
        public AboutViewModel()
        {
            Title = "About App";
            EthereumWalletAddress = "0x0000000000000000000000000000000000000000";
        }

        public async Task Init()
        {
            await Refresh();
        }

        public async Task Refresh()
        {
            try
            {
                // Clearing the current collection first empties the bound list right away, before
                // the replacement collection is assigned.
                AboutLineCollection.Clear();
                var tempAboutLineCollection = new ObservableCollection<AboutItemSubViewModel>();
                ShowItemsList(tempAboutLineCollection);
                AboutLineCollection = tempAboutLineCollection;

                // The analytics event is recorded only when the list was built without an
                // exception.
                Analytics.TrackEvent("AboutViewModel.Refresh()");
            }
            catch (Exception ex)
            {
                // Errors are traced and reported to Crashes, not rethrown, so awaiting Refresh or
                // Init does not surface them.
                Mvx.Trace("Error loading Menu : " + ex.Message);
                Crashes.TrackError(ex);
            }
        }
        /// <summary>
        /// Rows appear in the order they are added: a blank spacer, the version label, then the
        /// mail, Twitter, donation and Play Store links; the first two use AboutLinkType.Nothing.
        /// </summary>
        private void ShowItemsList(ICollection<AboutItemSubViewModel> tempAboutLineCollection)
        {
            // Spacer
            tempAboutLineCollection.Add(new AboutItemSubViewModel(AboutLinkType.Nothing) { Heading = "", IconUrl = "" });

            // Version
            tempAboutLineCollection.Add(new AboutItemSubViewModel(AboutLinkType.Nothing) { Heading = "Version 1.10.0", IconUrl = "" });

            // EMail
            tempAboutLineCollection.Add(new AboutItemSubViewModel(AboutLinkType.ContactByMail) { Heading = "Contact me", IconUrl = "res:about/icons/email.png" });

            // Twitter
            tempAboutLineCollection.Add(new AboutItemSubViewModel(AboutLinkType.FollowTwitter) { Heading = "Follow me on Twitter", IconUrl = "res:about/icons/twitter.png" });

            // Eth
            tempAboutLineCollection.Add(new AboutItemSubViewModel(AboutLinkType.DonateEth) { Heading = "Donate ETH", IconUrl = "res:coins/icons/eth.png" });

            // PlayStore
            tempAboutLineCollection.Add(new AboutItemSubViewModel(AboutLinkType.RateOnPlayStore) { Heading = "Rate the app on Play Store", IconUrl = "res:about/icons/playstore.png" });
        }


        public ObservableCollection<AboutItemSubViewModel> AboutLineCollection
        {
            get { return _aboutLineCollection; }
            set { SetProperty(ref _aboutLineCollection, value); }
        }

        private ObservableCollection<AboutItemSubViewModel> _aboutLineCollection = new ObservableCollection<AboutItemSubViewModel>();

        private MvxCommand<AboutItemSubViewModel> _goCommand;
        public MvxCommand<AboutItemSubViewModel> GoCommand
        {
            get
            {
                // The command is created on first access and the same instance is returned on
                // later reads.
                return _goCommand ?? (_goCommand = new MvxCommand<AboutItemSubViewModel>(item =>
                {
                    ClickedLinkType = item.AboutLinkType;
                }));
            }
        }

        private AboutLinkType _clickedLinkType;
        public AboutLinkType ClickedLinkType
        {
            get { return _clickedLinkType; }
            set { SetProperty(ref _clickedLinkType, value); }
        }

        private string _ethereumWalletAddress;
        public string EthereumWalletAddress
        {
            get { return _ethereumWalletAddress; }
            set { SetProperty(ref _ethereumWalletAddress, value); }
        }
    }
}
