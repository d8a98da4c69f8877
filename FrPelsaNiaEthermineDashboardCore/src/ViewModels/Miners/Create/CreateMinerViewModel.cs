/*
 * Lets the user enter or edit a miner's name, address and Ethereum Classic flag, then saves the
 * miner through the miners service and closes the screen. Init copies a miner into the bindable
 * properties, either a fresh one or one deserialized from JSON. Save checks the entries and copies
 * them back onto that same Miner object, so an edited miner keeps whatever other fields it came
 * with.
 */
using Fr.PelsaNia.EthermineDashboard.Core.Helpers.Interfaces;
using Fr.PelsaNia.EthermineDashboard.Core.Models.Miners;
using Fr.PelsaNia.EthermineDashboard.Core.Services.Interfaces;
using Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Shared;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using Newtonsoft.Json;

namespace Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Miners.Create
{
    /// <summary>
    /// Adds a miner, or edits the one it is given, then returns to the miner list.
    /// </summary>
    public class CreateMinerViewModel : BaseViewModel
    {
        private readonly IMinersService _minersService;
        /// <summary>
        /// Starts on the Ethereum pool so a new miner's Classic box is unticked; Init replaces the
        /// whole object when it is given a miner.
        /// </summary>
        private Miner _miner = new Miner { Pool = PoolEnum.Ethereum };
        private string _name;
        private string _address;
        private bool _isEthereumClassic;

        public CreateMinerViewModel(IMinersService minersService)
        {
            _minersService = minersService;
            Title = "Add Miner";
        }

        /// <summary>
        /// Without a miner this adds a new one; with one, it edits that miner.
        /// </summary>
        public void Init(string serializedMiner = null)
        {
            if (!string.IsNullOrEmpty(serializedMiner))
            {
                // A deserialized miner whose Pool is NotSet shows an unticked box, so saving it
                // stores Ethereum.
                _miner = JsonConvert.DeserializeObject<Miner>(serializedMiner);
                Title = "Edit Miner";
            }

            Name = _miner.Name;
            Address = _miner.Address;
            // Only EthereumClassic ticks the box; Ethereum and NotSet both leave it false.
            IsEthereumClassic = _miner.Pool == PoolEnum.EthereumClassic;
        }

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value, () => Name); }
        }

        public string Address
        {
            get { return _address; }
            set { SetProperty(ref _address, value, () => Address); }
        }

        public bool IsEthereumClassic
        {
            get { return _isEthereumClassic; }
            set { SetProperty(ref _isEthereumClassic, value, () => IsEthereumClassic); }
        }

        /// <summary>
        /// Each read of this property builds a new MvxCommand.
        /// </summary>
        public IMvxCommand SaveCommand => new MvxCommand(Save);

        /// <summary>
        /// An empty address is refused and nothing is saved; an empty name takes the address.
        /// </summary>
        private void Save()
        {
            if (string.IsNullOrWhiteSpace(Address))
            {
                // Both services are resolved from the container at call time rather than injected;
                // Save stops here before it changes the miner.
                Mvx.Resolve<IActivityIndicator>().ShowError(Mvx.Resolve<ICurrentActivity>().GetCurrentActivity(), "Please enter the miner's address.", 3000);
                return;
            }

            _miner.Address = Address.Trim();
            // This reads the already trimmed address, so it must come after the line above. For
            // example, Name "  " and Address " 0xab " give Address "0xab" and Name "0xab".
            _miner.Name = string.IsNullOrWhiteSpace(Name) ? _miner.Address : Name.Trim();
            _miner.Pool = IsEthereumClassic ? PoolEnum.EthereumClassic : PoolEnum.Ethereum;
            _minersService.Save(_miner);
            CloseNoAnimation();
        }
    }
}
