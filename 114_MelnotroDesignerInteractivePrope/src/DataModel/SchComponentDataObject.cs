using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    /// <summary>
    /// Property-panel view of one schematic component. The factory makes it for a component
    /// primitive, or for the variant component that stands in its place.
    /// </summary>
    public class SchComponentDataObject : BaseSchDataObject
    {
        public SchComponentDataObject() { }

        public SchComponentDataObject(object parentObject, IEdpDataObjectHelper dataObjectHelper)
            : base(parentObject, dataObjectHelper)
        {
        }

        protected override ISch_Document Document => (ParentObject as ISch_BasicContainer)?.GetState_OwnerSchDocument();

        public override int ObjectId => (int)TObjectId.eSchComponent;

        /// <summary>True when the wrapped primitive is the variant component of a placed component.</summary>
        public bool IsVariantComponent { get; private set; }

        public void SetIsVariantComponent()
        {
            IsVariantComponent = true;
        }
    }
}
