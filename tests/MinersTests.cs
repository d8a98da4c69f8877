/*
 * Drives the miner screens end to end: add a miner from the list, open its details, edit it, and
 * delete it, plus the refusal of a blank address. Saved miners are read back through
 * IMinersService, resolved from Mvx, to show what was stored. Navigation is checked through the
 * view models that TestApp last created and the hints it logged.
 */
using System.Linq;
using Fr.PelsaNia.EthermineDashboard.Core.Hints;
using Fr.PelsaNia.EthermineDashboard.Core.Models.Miners;
using Fr.PelsaNia.EthermineDashboard.Core.Services.Interfaces;
using Fr.PelsaNia.EthermineDashboard.Core.ViewModels;
using Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Miners.Create;
using Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Miners.Details;
using Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Miners.List;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using Xunit;

namespace Fr.PelsaNia.EthermineDashboard.Tests
{
    public class MinersTests
    {
        [Fact]
        public void AMinerIsAddedOpenedEditedAndDeleted()
        {
            var app = new TestApp();
            var list = app.Show<MinersListViewModel>();
            // With no miners stored, the list is empty and shows the no-miners label.
            Assert.True(list.NoMinersLabelVisible);
            Assert.Empty(list.Miners);

            list.AddMinerCommand.Execute(null);
            var create = app.Last<CreateMinerViewModel>();
            Assert.Equal("Add Miner", create.Title);
            create.Name = "Rig";
            create.Address = "0xabc";
            // The Ethereum Classic flag is what sets the stored pool, read back below as
            // PoolEnum.EthereumClassic.
            create.IsEthereumClassic = true;
            create.SaveCommand.Execute(null);

            // Saving closes the create screen itself, so exactly one close hint names that view
            // model.
            Assert.Same(create, app.Log.OfType<MvxClosePresentationHint>().Single().ViewModelToClose);
            // Animation is turned off and then back on around the save, in that order.
            Assert.Equal(new[] { false, true }, app.Log.OfType<AnimationSetPresentationHint>().Select(h => h.Animated));
            // The list is fetched again from TestApp after the save, and the later assertions use
            // that instance.
            list = app.Last<MinersListViewModel>();
            Assert.False(list.NoMinersLabelVisible);
            var miner = list.Miners.Single().Miner;
            Assert.Equal(("Rig", "0xabc", PoolEnum.EthereumClassic), (miner.Name, miner.Address, miner.Pool));

            list.GoCommand.Execute(list.Miners.Single());
            Assert.Equal("0xabc", app.Last<MinerViewModel>().Miner.Address);

            // Editing takes the miner's Id, and the edit screen opens with the saved name, address
            // and pool flag.
            list.EditMinerCommand.Execute(miner.Id);
            var edit = app.Last<CreateMinerViewModel>();
            Assert.Equal(("Edit Miner", "Rig", "0xabc", true), (edit.Title, edit.Name, edit.Address, edit.IsEthereumClassic));
            edit.Name = "";
            edit.IsEthereumClassic = false;
            edit.SaveCommand.Execute(null);
            var edited = Mvx.Resolve<IMinersService>().GetAll().Single();
            // A blank name is saved as the address. The Id is unchanged and only one miner
            // remains, so the edit updated the row instead of adding one. Clearing the flag sets
            // the pool back to Ethereum.
            Assert.Equal((miner.Id, "0xabc", PoolEnum.Ethereum), (edited.Id, edited.Name, edited.Pool));

            list = app.Last<MinersListViewModel>();
            // Deleting by Id empties the list at once, and the no-miners label comes back.
            list.DeleteMinerCommand.Execute(miner.Id);
            Assert.Empty(list.Miners);
            Assert.True(list.NoMinersLabelVisible);
        }

        [Fact]
        public void AnEmptyAddressIsRefused()
        {
            var app = new TestApp();
            var create = app.Show<CreateMinerViewModel>();
            create.Name = "Rig";
            // An address of only whitespace counts as empty.
            create.Address = " ";
            create.SaveCommand.Execute(null);

            // One error is reported, nothing is stored, and the create screen stays open.
            Assert.Single(app.Errors);
            Assert.Empty(Mvx.Resolve<IMinersService>().GetAll());
            Assert.DoesNotContain(app.Log, x => x is MvxClosePresentationHint);
        }
    }
}
