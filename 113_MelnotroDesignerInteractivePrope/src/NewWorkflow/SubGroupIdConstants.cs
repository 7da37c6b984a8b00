/*
 * Holds fixed identifiers for property sub-groups used by the PCB property views in the new
 * workflow. Most entries are bare Guids; the SubGroupData entries pair a Guid with a caption from
 * Resources, and SheetSettings also carries a data template key. All are static readonly, so each
 * value is built once when the class is first initialized and shared by every reader.
 */
using System;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.Data;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow;

internal class SubGroupIdConstants
{
    /// <summary>
    /// Each Guid string is parsed during type initialization; a malformed one would throw there and
    /// make every member of this class unusable, so edits to these literals must keep the standard
    /// 8-4-4-4-12 hex form.
    /// </summary>
    public static readonly Guid Template = new("1c07251c-52b0-4b83-b20f-0b173753bee0");
    public static readonly Guid Location = new("22aabe4d-3631-45e8-9424-b4f734db4716");
    public static readonly Guid FillLength = new("8da0880a-4744-48bf-be93-b27419da817d");
    public static readonly Guid TrackGeometry = new("3e0414e9-32d1-44b0-bc52-ff598efc02bb");
    public static readonly Guid ComponentSource = new("67477c8a-0c23-4d1b-955a-e0d32adfe19b");
    public static readonly Guid ComponentBody = new("458a2a3b-1e63-49b6-90dc-190f4c79dd31");
    /// <summary>
    /// The caption is read from Resources once, when the field is initialized, so the stored text
    /// stays fixed for the life of the process even if the resource lookup would return something
    /// else later.
    /// </summary>
    public static readonly SubGroupData TextSize = new(new Guid("3e14f80a-2d04-4bbc-86b7-6e8380415fe7"), Resources.Text_SizeWidthHeight);
    public static readonly SubGroupData TextBorderMode = new(new Guid("6d4ca095-c043-4619-a9da-0808c643cb23"), Resources.Text_BorderMode);
    public static readonly Guid ComponentPrimitivesLock = new("11d4ba68-1d7e-4ddf-9798-1c375e9530c7");
    public static readonly Guid Hole = new("e7ad6471-b06b-4abe-b7ed-d0ca0c1e9d5d");
    public static readonly Guid ReuseBlockRevision = new("d39a5f0d-7917-4e19-87d1-70b70e6dec7f");
    public static readonly Guid PolygonPourPreview = new("4b6ae1df-7409-4f5f-9a92-b51babdc792e");
    public static readonly Guid BoardInformation = new("9f3981f2-f995-4719-ba35-1a28f06d2a77");
    public static readonly Guid Naming = new("af206d85-febf-4ea2-9963-9ababb5c5623");
    /// <summary>
    /// Unlike the other SubGroupData entries, this one passes a third argument, a data template key
    /// taken from the shared Views.NewWorkflow constants, alongside its caption.
    /// </summary>
    public static readonly SubGroupData SheetSettings = new(new Guid("0972edf7-f1e8-45a2-9e7b-f35ee722c221"), Resources.SheetSettings, Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.Constants.GroupSeparatorWithCaptionBelowDataTemplateKey);
    public static readonly Guid Footer = new("ae7fa4fa-c9dd-4e8f-9ef3-1df00350720a");
    public static readonly Guid TextHeight = new("18c05152-9b73-45c1-af16-1dfb412cd3d7");
    public static readonly SubGroupData ExtensionLine = new(new Guid("a730e879-a219-44de-8757-68a27ccdd349"), Resources.ExtentionLine);
    public static readonly SubGroupData ArrowStyle = new(new Guid("8627f4d5-288c-4c01-8cca-614bd932b335"), Resources.ArrowStyle);
    public static readonly Guid ShapeAndStyle = new("ff2b9e8f-6e9f-4494-b7bb-2dc7a431019f");
    public static readonly Guid DesignViewArea = new("09b7aa6a-30c7-4dca-b06a-96b13f3bde5b");
    public static readonly Guid EmbeddedBoardArrayArrange = new("b5180ac0-67b6-4d2f-a317-827c5dd5a953");
    public static readonly Guid Body3dModelTypes = new("a5786f32-01bf-45ff-951c-9e0bb361743a");
    public static readonly Guid RouteToolPathLayer = new("c4ae07d6-601f-4816-972f-ed99c7284647");
    public static readonly Guid RouteCornerStyle = new("dd587057-806b-4fa7-9a02-5799f2b49aed");
    public static readonly Guid RoutingGlossEffort = new("779f4128-a211-4c97-ba6c-c0f8fd8d2609");
    public static readonly Guid RoutingElementOptions = new("25700c66-ffaf-4887-9b9a-af8b36d65b29");
    public static readonly Guid RoutingClearanceOptions = new("1907efa7-5d76-4335-b52b-74f80e738141");
    public static readonly Guid RoutingPadEntryStability = new("0aae1c4a-84fc-41b8-886f-7d8a60a81693");
    public static readonly Guid RoutingPreferredClearance = new("bc6e16c9-fe0a-4fe2-9e89-1a88a69c6992");
    public static readonly Guid RoutingMiterAndArcSize = new("2804f71a-b5f1-4bc9-9dae-b2e88f5c6a7a");
    public static readonly Guid RoutingSubnetJumperLength = new("19704aa5-cfad-48c0-9b35-1b0039411ee6");
    public static readonly Guid RoutingSlidingOptions = new("9ec3bf75-bf23-4bb1-a2f9-d485a31d79fd");
    public static readonly Guid RoutingViaDraggingOptions = new("4343005d-514c-4f22-888b-b4a679a899c2");
    /// <summary>
    /// This entry passes string.Empty as its caption argument rather than a Resources value, while
    /// still carrying its own Guid.
    /// </summary>
    public static readonly SubGroupData HoleDataSubGroup = new(new Guid("147b007e-4749-4cdd-96fb-132374616a65"), string.Empty);
}
