// Stand-in for the host's Layer Stack Manager integration type Melnotro.LayerStackManager.Integrations.Board.ILayerStackBoardEntity.
using System;
using Melnotro.Data.Dimensional;
using Melnotro.LayerStackManager;

namespace Melnotro.LayerStackManager.Integrations.Board
{
    public interface ILayerStackBoardEntity : ILayerStackEntity
    {
        string BranchName { get; set; }
        Guid? TemplateId { get; set; }
        string SectionName { get; set; }
        string Description { get; set; }
        LayerId? ParentLayerId { get; set; }
        LayerId? LayerId { get; set; }
        MaterialUsage MaterialUsage { get; set; }
        bool IsLeftIntrusionsLinked { get; set; }
        LengthValue IntrusionLeftTop { get; set; }
        LengthValue IntrusionLeftBottom { get; set; }
        bool IsRightIntrusionsLinked { get; set; }
        LengthValue IntrusionRightTop { get; set; }
        LengthValue IntrusionRightBottom { get; set; }
        int SharedLayers { get; }
        bool RealisticRatio { get; set; }
        BoardStacksMatchStatus MatchStatus { get; }
        bool HasParent { get; }
        bool IsRootForSection { get; }
        SubStackSource StackSource { get; }
        SubStackLayerItem[] AvailableParentLayers { get; }
        SubStackLayerItem[] AvailableLayers { get; }
        SubStackItem[] AvailableSubStacks { get; }
        bool IsSectionSelected { get; }
        bool IsStackSelected { get; }
    }
}
