/*
 * Wraps a SchDataParameterSet as a parametrized group with a name, a display style and a
 * quarter-turn orientation. Create constructs the set and runs Init, which applies defaults for
 * the preferred unit system as a new object. Name, style and orientation can come from a parameter
 * dictionary, the last two as integers cast to their enums. Rotating the set also advances its
 * stored orientation.
 */
using System.Collections.Generic;
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.DataModel.Preferences;
using rt_basic;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects
{
    /// <summary>
    /// Directive that holds a named set of parameters, such as net class or differential pair
    /// rules placed on a wire.
    /// </summary>
    public class SchParameterSet : SchParametrizedGroup, ISch_ParameterSet, IParameterSet
    {
        /// <summary>
        /// Null when the data object is of another type, and every accessor below dereferences it.
        /// </summary>
        public new SchDataParameterSet DataObject
        {
            get
            {
                return GetDataObject() as SchDataParameterSet;
            }
        }

        protected SchParameterSet(SchDataParameterSet dataObject)
            : base(dataObject)
        {
        }

        /// <summary>
        /// Init must run after construction, so instances are expected to come from here rather
        /// than the constructor.
        /// </summary>
        public static SchParameterSet Create(SchDataParameterSet dataObject)
        {
            var instance = new SchParameterSet(dataObject);
            instance.Init();

            return instance;
        }

        protected override SchBasicContainer CreateInstance(object dataObject)
        {
            return Create(dataObject as SchDataParameterSet);
        }

        protected override void Init()
        {
            base.Init();
            // Runs after base.Init; isNewObject is true and CreatedByDataObject is passed through
            // unchanged.
            SetState_Default(SchDataPreferences.Instance.GetDefaultUnitSystem(), true, CreatedByDataObject);
        }

        public override TObjectId GetState_ObjectId()
        {
            return TObjectId.eSchParameterSet;
        }

        protected override bool SetFromParameters(Dictionary<string, string> parameters)
        {
            // Non-short-circuit | so every key is processed; the result is true if any was.
            return base.SetFromParameters(parameters)
                   | ParameterUtils.Process(parameters, "Name", SetState_Name)
                   | ParameterUtils.Process(parameters, "Style", delegate(int v) { SetState_Style((TParameterSetStyle)v); })
                   | ParameterUtils.Process(parameters, "Orientation", delegate(int v) { SetState_Orientation((TRotationBy90)v); });
        }

        public string GetState_Name()
        {
            return DataObject.GetName();
        }

        public void SetState_Name(string value)
        {
            DataObject.SetName(value);
        }

        public TParameterSetStyle GetState_Style()
        {
            return DataObject.GetStyle();
        }

        public void SetState_Style(TParameterSetStyle value)
        {
            DataObject.SetStyle(value);
        }

        public TRotationBy90 GetState_Orientation()
        {
            return DataObject.GetOrientation();
        }

        public void SetState_Orientation(TRotationBy90 value)
        {
            DataObject.SetOrientation(value);
        }

        protected override void RotateBy90(TLocation centerLocation, TRotationBy90 rotateBy, bool moveParams, bool moveAutoposParams)
        {
            base.RotateBy90(centerLocation, rotateBy, moveParams, moveAutoposParams);
            // Orientation advances by the same step after the base rotation, % 4 keeping it among
            // four values: stored 3 plus rotation 2 gives 5, stored as 1.
            DataObject.SetOrientation((TRotationBy90)(((int)DataObject.GetOrientation() + (int)rotateBy) % 4));
        }
    }
}
