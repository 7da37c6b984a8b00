/*
 * Checks when the layer stack table's move-column-up command can run. The local Column function
 * wraps a host column that answers a caption, an object address and whether it can move up, and
 * every column shares one columns wrapper. The test moves the view model's current and selected
 * columns through several states and reads CanExecute after each change.
 */
using System.Linq;
using Interop;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views;
using PCBInterfaces;
using Xunit;

namespace IppProviders.Tests
{
    public class PcbLayerStackTableViewModelTests
    {
        /// <summary>
        /// Moving up is offered only while the focused column is the one selected column and the
        /// table lets it move; the same column chosen twice counts once.
        /// </summary>
        [Fact]
        public void MovingUpIsOfferedOnlyForOneSelectedColumnThatCanMove()
        {
            var columns = new PcbLayerStackTableColumnsWrapper(HostObject.Create<IPCB_LayerStackTableColumns>(), null);
            PcbLayerStackTableColumnWrapper Column(string caption, bool canMoveUp = true)
            {
                var column = HostObject.Create<IPCB_LayerStackTableColumn>();
                HostObject.Answer(column, "GetState_Caption", caption);
                // Every column answers the same address, so only the caption and CanMoveUp answers
                // tell the columns apart here.
                HostObject.Answer(column, "I_ObjectAddress", new System.IntPtr(1));
                HostObject.Answer(column, "CanMoveUp", canMoveUp);
                return new PcbLayerStackTableColumnWrapper(column, columns);
            }

            var viewModel = new PcbLayerStackTableViewModel(HostObject.Create<INavigationPcbService>());
            var thickness = Column("Thickness");
            viewModel.CurrentColumn = thickness;
            // A current column that is not in the selected columns does not enable the command.
            Assert.False(viewModel.MoveColumnUpCommand.CanExecute(null));

            viewModel.SelectedColumns.Add(thickness);
            viewModel.SelectedColumns.Add(thickness);
            Assert.True(viewModel.MoveColumnUpCommand.CanExecute(null));

            // A second, distinct column in the selection turns the command off again, even though
            // the current column can still move.
            viewModel.SelectedColumns.Add(Column("Material"));
            Assert.False(viewModel.MoveColumnUpCommand.CanExecute(null));

            viewModel.SelectedColumns.Clear();
            // Even as the single selected and current column, a column that answers CanMoveUp
            // false keeps the command off.
            viewModel.SelectedColumns.Add(Column("Material", false));
            viewModel.CurrentColumn = viewModel.SelectedColumns.Single();
            Assert.False(viewModel.MoveColumnUpCommand.CanExecute(null));
        }
    }
}
