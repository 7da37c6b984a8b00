// Stand-in for the host's Layer Stack Manager engine type Melnotro.LayerStackManager.Implementation.Editors.LayerEditorBase.
// The engine's own rules are not rebuilt: the base allows every edit and move, and inserts no layer.
using System;
using Melnotro.ExtensibleLibraries;
using Melnotro.LayerStackManager.Implementation.DataModel;
using Melnotro.LayerStackManager.Services;

namespace Melnotro.LayerStackManager.Implementation.Editors
{
    public abstract class LayerEditorBase
    {
        protected LayerEditorBase(IStackupDocumentInternal document)
        {
            Document = document;
        }

        protected IStackupDocumentInternal Document { get; }

        protected virtual bool CanEditPropertyImpl(IStackup stackup, ILayer layer, IPropertyMetadata property) { return true; }

        protected virtual bool IsLayerNotMovable(ILayerStackInfo stackInfo, ILayer layer) { return false; }

        protected virtual bool IsLayerStackTransformationValid(ILayerStackInfo stackInfoBefore, ILayerStackInfo stackInfoAfter) { return true; }

        protected virtual ILayer InsertDefaultLayerOperation(StackupDataModel stackupDataModel, string name, Guid layerTypeId, Guid stackId, Guid? refLayerId, bool insertBefore) { return null; }

        protected virtual ILayer InsertDefaultLayerImpl(StackupDataModel stackupDataModel, string name, Guid layerTypeId, Guid stackId, Guid? refLayerId, bool insertBefore, bool supressNotification = false) { return null; }
    }
}
