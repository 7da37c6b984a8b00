/*
 * Extends port data with a cross-reference-hidden flag for global defaults, and carries the flag
 * along whenever fields are copied to another global port.
 */
using Melnotro.Sch.DataModel.Objects;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Defaults.GlobalDataObjects
{
    /// <summary>
    /// Data for a global port default, with the cross-reference-hidden flag that only global
    /// objects carry.
    /// </summary>
    public class GlobalSchDataPort : SchDataPort
    {
        private bool defaultCrossRefHidden;

        public GlobalSchDataPort(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
        {
        }

        public GlobalSchDataPort(SchDataPort dataPort) : base(dataPort)
        {
        }

        public override bool IsGlobalObject()
        {
            // Always true, which marks every instance as a global object whatever its owner.
            return true;
        }

        public void SetDefaultCrossRefHidden(bool value)
        {
            defaultCrossRefHidden = value;
        }

        public bool GetDefaultCrossRefHidden()
        {
            return defaultCrossRefHidden;
        }

        public override void CopyFieldsTo(RT_SchDataModel.ISchDataObject dataObject)
        {
            base.CopyFieldsTo(dataObject);

            // The flag is copied only when the target is a GlobalSchDataPort too; a plain port
            // receives just the base fields.
            if (dataObject is GlobalSchDataPort destinationObject)
            {
                destinationObject.SetDefaultCrossRefHidden(defaultCrossRefHidden);
            }
        }
    }
}
