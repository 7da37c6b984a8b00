/*
 * One part of a component, identified by its fixed part number, with an observable list of its
 * pin-mapping rows.
 */
using System.Collections.ObjectModel;

namespace SimModel.Models.Parts
{
    public class PartModel
    {
        public PartModel(int partNumber)
        {
            PartNumber = partNumber;
        }

        public int PartNumber { get; }

        public ObservableCollection<PinModel> Pins { get; } = new ObservableCollection<PinModel>();
    }
}
