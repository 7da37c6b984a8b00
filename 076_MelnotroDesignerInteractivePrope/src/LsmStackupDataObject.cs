/*
 * Presents a layer-stack stackup entity as a data object, which the factory selects for entities
 * whose type value is 1. Its layer properties are exposed as wrapper objects.
 */
using System.Linq;
using Melnotro.LayerStackManager.Integrations.Stackup;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.Lsm.DataModel.Wrappers;

namespace Melnotro.Designer.InteractiveProperties.Providers.Lsm.DataModel
{
    public class LsmStackupDataObject : BaseLayerStackDataObject
    {
        public LsmStackupDataObject()
        {
            // Required for ScanningActivatorData activation (via empty ctor), but not meaningful to be used
        }

        public LsmStackupDataObject(ILayerStackStackupEntity parentObject, IDataObjectHelper dataObjectHelper)
            : base(parentObject, dataObjectHelper) { }

        protected new ILayerStackStackupEntity ParentObject => base.ParentObject as ILayerStackStackupEntity;

        public override int ObjectId => 1;

        /// <summary>
        /// A new wrapper array is built on every read, and a null LayerProperties yields an empty
        /// array. ParentObject is read without a null check, so a stackup parent is required.
        /// </summary>
        public IStackupLayerProperty[] Properties
            => (ParentObject.LayerProperties ?? new ILayerStackStackupProperty[0])
                .Select(layerProperty => new StackupLayerPropertyWrapper(layerProperty))
                .Cast<IStackupLayerProperty>().ToArray();
    }   
}
