/*
 * Adds a power-port style and a net-name visibility flag to a label, both held on a SchDataPower
 * reached through a typed DataObject property. Both can be set from a parameter dictionary after
 * the label's keys, the style as an integer cast to TPowerObjectStyle. Whether the object counts
 * as a bus follows from its text, not from a stored flag.
 */
using System.Collections.Generic;
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.DataModel.Utils;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects
{
    /// <summary>
    /// Power port: a label whose style, net-name visibility and cross-sheet flag are held on a
    /// SchDataPower.
    /// </summary>
    public class SchPowerObject : SchLabel, ISch_PowerObject, ISchPowerObject
    {
        /// <summary>
        /// Null when the data object is not a SchDataPower, and the accessors below dereference it.
        /// </summary>
        public new SchDataPower DataObject
        {
            get
            {
                return GetDataObject() as SchDataPower;
            }
        }

        protected SchPowerObject(SchDataPower dataObject)
            : base(dataObject)
        {
        }

        public static SchPowerObject Create(SchDataPower dataObject)
        {
            var instance = new SchPowerObject(dataObject);
            instance.Init();

            return instance;
        }

        protected override SchBasicContainer CreateInstance(object dataObject)
        {
            return Create(dataObject as SchDataPower);
        }

        public override TObjectId GetState_ObjectId()
        {
            return TObjectId.ePowerObject;
        }

        /// <summary>
        /// ShowNetName hands Process its getter as well as its setter, while Style passes only an
        /// int setter.
        /// </summary>
        protected override bool SetFromParameters(Dictionary<string, string> parameters)
        {
            // Non-short-circuit | so every key present is applied.
            return base.SetFromParameters(parameters)
                   | ParameterUtils.Process(parameters, "Style", delegate(int v) { SetState_Style((TPowerObjectStyle)v); })
                   | ParameterUtils.Process(parameters, "ShowNetName", SetState_ShowNetName, GetState_ShowNetName);
        }

        /// <summary>
        /// A power object whose net name is a bus name ("D[0..7]") stands for a bus.
        /// </summary>
        public override bool IsBusObject()
        {
            // Decided from the current text alone, so changing the text can move the object into
            // or out of bus treatment.
            return RtUtilEx.IsBusString(GetState_Text());
        }

        public TPowerObjectStyle GetState_Style()
        {
            return DataObject.GetStyle();
        }

        public void SetState_Style(TPowerObjectStyle value)
        {
            DataObject.SetStyle(value);
        }

        public bool GetState_ShowNetName()
        {
            return DataObject.GetShowNetName();
        }

        public void SetState_ShowNetName(bool value)
        {
            DataObject.SetShowNetName(value);
        }
    }
}
