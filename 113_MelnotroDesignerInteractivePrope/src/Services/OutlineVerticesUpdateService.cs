using System;
using System.Collections.Generic;
using DevExpress.Xpf.Grid;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Helpers;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Services
{
    /// <summary>
    /// Vertex edits and the CSV export and import of outline vertices, for the data model and the
    /// views alike; the work is done by OutlineVerticesUpdateHelper.
    /// </summary>
    public class OutlineVerticesUpdateService : IOutlineVerticesUpdateViewService
    {
        public void UpdateVertexes(ViewModelWrapperCollection<PcbPolyEdgeInterfaceWrapper> polySegments, List<PcbPolyEdgeEditingResult> items, Action<int> addVertex)
        {
            OutlineVerticesUpdateHelper.UpdateVertexes(polySegments, items, addVertex);
        }

        public void ExportToCsv(TableView view, MeasurementSystem measurementSystem)
        {
            OutlineVerticesUpdateHelper.ExportToCsv(view, measurementSystem);
        }

        /// <summary>
        /// The view must be the vertex grid's table view.
        /// </summary>
        public void ExportToCsv(object view, MeasurementSystem measurementSystem)
        {
            if (view is not TableView tableView)
            {
                throw new ArgumentException("The view is not a table view.", nameof(view));
            }

            ExportToCsv(tableView, measurementSystem);
        }

        public void ImportFromCsv(ViewModelWrapperCollection<PcbPolyEdgeInterfaceWrapper> polySegments, IMeasurementSystemProvider measurementProvider, Action<IAccumulableCommandDescriptor> submitAction = null)
        {
            OutlineVerticesUpdateHelper.ImportFromCsv(polySegments, measurementProvider, submitAction);
        }
    }
}
