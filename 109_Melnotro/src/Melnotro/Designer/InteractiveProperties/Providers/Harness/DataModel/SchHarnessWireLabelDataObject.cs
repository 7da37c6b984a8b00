/*
 * Presents a harness wire label through the net-label data object. Its properties come from
 * SchNetLabelDataObject, while ParentObject is retyped as ISch_HarnessWireLabel and ObjectId
 * reports this type's own fixed value. Only the two-argument constructor binds a label, cast to
 * ISch_NetLabel for the base.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.Harness.DataModel
{
    public class SchHarnessWireLabelDataObject : SchNetLabelDataObject
    {
        public SchHarnessWireLabelDataObject()
        { }

        public SchHarnessWireLabelDataObject(ISch_HarnessWireLabel parentObject, IDataObjectHelper DataObjectHelper)
            : base((ISch_NetLabel)parentObject, DataObjectHelper)
        { }
        /// <summary>
        /// Gets the wrapped object.
        /// </summary>
        protected ISch_HarnessWireLabel ParentObject
        {
            get { return base.ParentObject as ISch_HarnessWireLabel; }
        }
        /// <summary>
        /// Gets the unique object ID.
        /// </summary>
        /// <value>The unique object ID.</value>
        public override int ObjectId
        {
            get { return 89; }
        }
    }
}
