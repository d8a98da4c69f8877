/*
 * Drives the saved-miners list screen. Init runs Refresh, which reads the miners from the miners
 * service and wraps each in a cell view model. It then swaps in a fresh Miners collection, sets
 * the empty-state flag and sends the count to analytics. Each command is created on first access.
 * Add opens the create screen, Edit opens it with the chosen miner as JSON, and Go opens the
 * details screen with the tapped cell's miner as JSON. Delete asks the service to remove a miner,
 * then either refreshes or shows an error.
 */
using System;
using System.Collections.ObjectModel;
using Microsoft.AppCenter.Analytics;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using Newtonsoft.Json;
using Fr.PelsaNia.EthermineDashboard.Core.Models.Miners;
using Fr.PelsaNia.EthermineDashboard.Core.Services.Interfaces;
using Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Shared;
using Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Miners.Details;
using Fr.PelsaNia.EthermineDashboard.Core.Helpers.Interfaces;
using Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Miners.Create;
using Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Miners.List.SubViewModels;

namespace Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Miners.List
{
    public class MinersListViewModel : BaseViewModel
    {
        #region Fields

        private readonly IMinersService _minerService;
        private string _poolName;
        private bool _noMinersLabelVisible;
        private ObservableCollection<MinerCellSubViewModel> _miners;
        private IMvxCommand _addMinerCommand;
        private IMvxCommand _editMinerCommand;
        private IMvxCommand _deleteMinerCommand;
        private IMvxCommand _goCommand;

        #endregion

        #region Constructors

        public MinersListViewModel(IMinersService minerService)
        {
            _minerService = minerService;
            Title = "My Miners";
            // Starts true so the empty-state label shows until a Refresh finds at least one miner.
            NoMinersLabelVisible = true;
        }

        #endregion

        #region Methods

        public async Task Init()
        {
            await Refresh();
        }

        public async Task Refresh()
        {
            // While IsBusy is set, the current list and label are left as they are.
            if (IsBusy)
            {
                return;
            }

            // ToList reads the service result once, so the count check and the loop see the same
            // miners.
            var miners = _minerService.GetAll().ToList();
            if (miners.Count > 0)
            {
                var minerList = new ObservableCollection<MinerCellSubViewModel>();
                foreach (Miner m in miners)
                {
                    minerList.Add(new MinerCellSubViewModel
                    {
                        Miner = m
                    });
                }
                NoMinersLabelVisible = false;
                // The whole collection is replaced rather than refilled, so bound views get one
                // Miners change instead of one per item.
                Miners = minerList;
            } else
            {
                // An empty collection instead of null keeps Miners.Count readable for the
                // analytics event on both branches.
                Miners = new ObservableCollection<MinerCellSubViewModel>();
                NoMinersLabelVisible = true;
            }

            Analytics.TrackEvent("MinersListViewModel.Refresh()", new Dictionary<string, string> {
                { "MinersCount", Miners.Count.ToString() }
            });
        }

        void SeeDetails(MinerCellSubViewModel item)
        {
            Analytics.TrackEvent("MinersListViewModel.SeeDetails()");
            // The miner goes to the details screen as a JSON string under the navigation parameter
            // name serializedMiner.
            ShowViewModel<MinerViewModel>(new { serializedMiner = JsonConvert.SerializeObject(item.Miner) });
        }

        async Task DeleteMiner(int minerId)
        {
            // On success the list is rebuilt from the service. On failure the list is not reloaded
            // and an error is shown on the current activity instead.
            if (_minerService.DeleteMiner(minerId))
            {
                await Refresh();
            }
            else
            {
                var currentActivity = Mvx.Resolve<ICurrentActivity>();
                var activityIndicator = Mvx.Resolve<IActivityIndicator>();
                activityIndicator.ShowError(currentActivity.GetCurrentActivity(), "An error occured when trying to delete miner. Please try again.", 3000);
            }
        }

        #endregion

        #region Properties

        public string PoolName
        {
            get { return _poolName; }
            set
            {
                SetProperty(ref _poolName, value, () => PoolName);
            }
        }

        public bool NoMinersLabelVisible
        {
            get { return _noMinersLabelVisible; }
            set
            {
                SetProperty(ref _noMinersLabelVisible, value, () => NoMinersLabelVisible);
            }
        }

        public ObservableCollection<MinerCellSubViewModel> Miners
        {
            get { return _miners; }
            set
            {
                SetProperty(ref _miners, value, () => Miners);
            }
        }

        public IMvxCommand AddMinerCommand
        {
            get
            {
                // Built once on first get and reused on every later access.
                _addMinerCommand = _addMinerCommand ?? new MvxCommand(() =>
                {
                    // Opens the create screen in the center panel with no miner passed.
                    ShowViewModel<CreateMinerViewModel>(PanelEnum.Center, false);
                });
                return _addMinerCommand;
            }
        }

        public IMvxCommand EditMinerCommand
        {
            get
            {
                _editMinerCommand = _editMinerCommand ?? new MvxCommand<int>((minerId) =>
                {
                    // The parameter is a miner id, and First throws when no cell in Miners holds a
                    // miner with that id.
                    ShowViewModel<CreateMinerViewModel>(PanelEnum.Center, false, new { serializedMiner = JsonConvert.SerializeObject(Miners.First(vm => vm.Miner.Id == minerId).Miner) });
                });
                return _editMinerCommand;
            }
        }

        public IMvxCommand DeleteMinerCommand
        {
            get
            {
                // Takes a miner id, like Edit, while Go takes the cell view model itself.
                _deleteMinerCommand = _deleteMinerCommand ?? new MvxCommand<int>(async (id) => { await DeleteMiner(id); });
                return _deleteMinerCommand;
            }

        }

        public IMvxCommand GoCommand
        {
            get { return _goCommand = _goCommand ?? new MvxCommand<MinerCellSubViewModel>((item) => SeeDetails(item)); }
        }

        #endregion
    }
}
