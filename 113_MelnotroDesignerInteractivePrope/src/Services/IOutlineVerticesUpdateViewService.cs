/*
 * Extends the outline vertices update service with exporting a DevExpress grid TableView to CSV in
 * a given measurement system.
 */
using DevExpress.Xpf.Grid;

using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Services
{
    public interface IOutlineVerticesUpdateViewService:IOutlineVerticesUpdateService
    {
        void ExportToCsv(TableView view, MeasurementSystem measurementSystem);
    }
}
