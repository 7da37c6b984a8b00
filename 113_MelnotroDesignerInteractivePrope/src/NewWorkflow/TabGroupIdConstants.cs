/*
 * Defines the tab groups for the PCB property views, each pairing a fixed Guid with a caption read
 * once from Resources when the class is first initialized.
 */
using System;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.Data;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow;

internal class TabGroupIdConstants
{
    /// <summary>
    /// ComponentParameters, BoardParameters and EmbeddedBoardArrayParameters share the
    /// Resources.Parameters caption, so only their Guids tell these three tabs apart.
    /// </summary>
    public static readonly TabGroupData ComponentParameters = new(new Guid("21eae955-62e9-484c-a671-9462a67f6b4f"), Resources.Parameters);
    public static readonly TabGroupData BoardParameters = new(new Guid("2c91b4df-7d73-497e-b64d-f8b956f2a5cc"), Resources.Parameters);
    public static readonly TabGroupData HealthCheck = new(new Guid("326caaad-c5cb-4d1d-bffb-a8c905fcee7d"), Resources.HealthCheck);
    public static readonly TabGroupData EmbeddedBoardArrayParameters = new(new Guid("a4edd38f-b94d-4fd8-9d2f-df1ccca2e2b8"), Resources.Parameters);
    public static readonly TabGroupData EmbeddedBoardArrayLayers = new(new Guid("78ff7f26-ff8e-4706-b4a7-0d4f89d4a376"), Resources.Layers);
    public static readonly TabGroupData LibraryFootprint = new(new Guid("e8223f87-f97d-41fd-914b-f099b164d24c"), Resources.Footprint);
}
