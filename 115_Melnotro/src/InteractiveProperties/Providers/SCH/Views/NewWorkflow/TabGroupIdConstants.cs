using System;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.Data;

namespace InteractiveProperties.Providers.SCH.Views.NewWorkflow
{
    /// <summary>
    /// The tabs of the schematic properties panel.
    /// </summary>
    internal static class TabGroupIdConstants
    {
        public static readonly TabGroupData Parameters = new TabGroupData(new Guid("4a61415d-c7db-4efb-bed9-55536042b79d"), "Parameters");
    }
}
