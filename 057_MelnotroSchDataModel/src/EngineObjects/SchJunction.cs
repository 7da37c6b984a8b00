using System.Collections.Generic;
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.DataModel.Preferences;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects
{
    /// <summary>
    /// Dot that joins wires meeting at one point. Size and lock state live on the
    /// SchDataJunction; a junction that is not locked was made automatically and is removed when
    /// the sheet recomputes its junctions.
    /// </summary>
    public class SchJunction : SchGraphicalObject, ISch_Junction, IJunction
    {
        public new SchDataJunction DataObject => GetDataObject() as SchDataJunction;

        protected SchJunction(SchDataJunction dataObject)
            : base(dataObject)
        {
        }

        public static SchJunction Create(SchDataJunction dataObject)
        {
            var schJunction = new SchJunction(dataObject);
            schJunction.Init();
            return schJunction;
        }

        protected override SchBasicContainer CreateInstance(object dataObject)
        {
            return Create(dataObject as SchDataJunction);
        }

        protected override void Init()
        {
            base.Init();
            SetState_Default(SchDataPreferences.Instance.GetDefaultUnitSystem(), isNewObject: true, CreatedByDataObject);
        }

        public override TObjectId GetState_ObjectId()
        {
            return TObjectId.eJunction;
        }

        protected override bool SetFromParameters(Dictionary<string, string> parameters)
        {
            // Non-short-circuit | so every key present is applied.
            return base.SetFromParameters(parameters)
                   | ParameterUtils.Process(parameters, "Size", delegate(int v) { SetState_Size((TSize)v); })
                   | ParameterUtils.Process(parameters, "Locked", SetState_Locked, GetState_Locked);
        }

        /// <summary>
        /// The dot's extent depends on how it is drawn; the model keeps only its centre.
        /// </summary>
        public override Basic.TCoordRect GetState_OwnBoundingRectangle()
        {
            rt_basic.TLocation location = GetState_Location();
            return new Basic.TCoordRect { Left = location.X, Right = location.X, Top = location.Y, Bottom = location.Y };
        }

        public TSize GetState_Size()
        {
            return DataObject.GetSize();
        }

        public void SetState_Size(TSize value)
        {
            DataObject.SetSize(value);
        }

        public bool GetState_Locked()
        {
            return DataObject.GetLocked();
        }

        public void SetState_Locked(bool value)
        {
            DataObject.SetLocked(value);
        }
    }
}
