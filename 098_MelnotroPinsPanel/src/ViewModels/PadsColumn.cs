using Melnotro.PinsPanel.Model;

namespace Melnotro.PinsPanel.ViewModels
{
    /// <summary>
    /// The column of one model's pads; its cells are read and written through the row's indexer.
    /// </summary>
    public class PadsColumn : PinsTableColumn
    {
        public PadsColumn(PinMappingTargetModel model)
        {
            Model = model;
        }

        public PinMappingTargetModel Model { get; }

        public string Id => Model.DisplayName ?? "";

        public string ValueDataSource { get; set; }
    }
}
