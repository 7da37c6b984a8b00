using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.DataModel.Utils;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.EngineObjects
{
    /// <summary>
    /// Label that names the net of the wire or bus it touches; text, font and orientation live on
    /// the SchDataNetLabel as for any label.
    /// </summary>
    public class SchNetLabel : SchLabel, ISch_NetLabel, SCHInterfaces.ISchNetLabel
    {
        protected SchNetLabel(SchDataNetLabel dataObject)
            : base(dataObject)
        {
        }

        public static SchNetLabel Create(SchDataNetLabel dataObject)
        {
            var schNetLabel = new SchNetLabel(dataObject);
            schNetLabel.Init();
            return schNetLabel;
        }

        protected override SchBasicContainer CreateInstance(object dataObject)
        {
            return Create(dataObject as SchDataNetLabel);
        }

        public override TObjectId GetState_ObjectId()
        {
            return TObjectId.eNetLabel;
        }

        /// <summary>
        /// A net label whose name is a bus name ("D[0..7]") labels a bus.
        /// </summary>
        public override bool IsBusObject()
        {
            return RtUtilEx.IsBusString(GetState_Text());
        }
    }
}
