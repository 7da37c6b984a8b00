/*
 * Wraps a SchDataSymbol so the schematic engine can read, set, rotate and mirror a symbol mark,
 * and every getter and setter passes straight through to that data object, which holds all the
 * state. Instances come from Create, which runs Init after the protected constructor so defaults
 * are applied. CreateInstance routes the base class's factory hook through the same path.
 * SetFromParameters applies a key/value dictionary key by key. RotateBy90 and Mirror let the base
 * move the geometry first and then update the stored orientation or mirror flag.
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
    /// IEEE symbol drawn inside a component body, such as a clock or open-collector mark, with its
    /// scale, line width, orientation and mirroring.
    /// </summary>
    public class SchSymbol : SchGraphicalObject, ISch_Symbol, ISymbol
    {
        /// <summary>
        /// Hides the base property with a typed view; the as cast yields null if the base holds a
        /// data object of another kind.
        /// </summary>
        public new SchDataSymbol DataObject
        {
            get
            {
                return GetDataObject() as SchDataSymbol;
            }
        }

        protected SchSymbol(SchDataSymbol dataObject)
            : base(dataObject)
        {
        }

        /// <summary>
        /// Init must run after construction, so instances are expected to come from here rather
        /// than the constructor.
        /// </summary>
        public static SchSymbol Create(SchDataSymbol dataObject)
        {
            var instance = new SchSymbol(dataObject);
            instance.Init();

            return instance;
        }

        /// <summary>
        /// Goes through Create so that objects made by the base's hook also get Init.
        /// </summary>
        protected override SchBasicContainer CreateInstance(object dataObject)
        {
            return Create(dataObject as SchDataSymbol);
        }

        protected override void Init()
        {
            base.Init();
            // Applies defaults in the preferences' default unit system, marked as a new object;
            // CreatedByDataObject is passed on as it stands.
            SetState_Default(SchDataPreferences.Instance.GetDefaultUnitSystem(), true, CreatedByDataObject);
        }

        public override TObjectId GetState_ObjectId()
        {
            return TObjectId.eSchSymbol;
        }

        /// <summary>
        /// Each integer value is cast to its enum before it reaches the data object, while
        /// IsMirrored uses the overload that takes both a setter and a getter.
        /// </summary>
        protected override bool SetFromParameters(Dictionary<string, string> parameters)
        {
            // Non-short-circuit | so every key is processed; the result is true if any was.
            return base.SetFromParameters(parameters)
                   | ParameterUtils.Process(parameters, "Symbol", delegate(int v) { DataObject.SetSymbol((TIeeeSymbol)v); })
                   | ParameterUtils.Process(parameters, "ScaleFactor", delegate(int v) { DataObject.SetScaleFactor(v); })
                   | ParameterUtils.Process(parameters, "LineWidth", delegate(int v) { DataObject.SetLineWidth((TSize)v); })
                   | ParameterUtils.Process(parameters, "Orientation", delegate(int v) { DataObject.SetOrientation((TRotationBy90)v); })
                   | ParameterUtils.Process(parameters, "IsMirrored", DataObject.SetIsMirrored, DataObject.GetIsMirrored);
        }

        public TIeeeSymbol GetState_Symbol()
        {
            return DataObject.GetSymbol();
        }

        public int GetState_ScaleFactor()
        {
            return DataObject.GetScaleFactor();
        }

        public TSize GetState_LineWidth()
        {
            return DataObject.GetLineWidth();
        }

        public TRotationBy90 GetState_Orientation()
        {
            return DataObject.GetOrientation();
        }

        public void SetState_Orientation(TRotationBy90 value)
        {
            DataObject.SetOrientation(value);
        }

        public void SetState_Symbol(TIeeeSymbol value)
        {
            DataObject.SetSymbol(value);
        }

        public void SetState_ScaleFactor(int value)
        {
            DataObject.SetScaleFactor(value);
        }

        public void SetState_LineWidth(TSize value)
        {
            DataObject.SetLineWidth(value);
        }

        public bool GetState_IsMirrored()
        {
            return DataObject.GetIsMirrored();
        }

        public override void RotateBy90(TLocation centerLocation, TRotationBy90 rotateBy)
        {
            base.RotateBy90(centerLocation, rotateBy);
            // Adds the turn in whole quarter steps and wraps with % 4, so a stored value of 3
            // turned by 2 gives (3 + 2) % 4 = 1.
            DataObject.SetOrientation((TRotationBy90)(((int)DataObject.GetOrientation() + (int)rotateBy) % 4));
        }

        public override void Mirror(TLocation axisLocation)
        {
            base.Mirror(axisLocation);
            // Toggles the flag rather than setting it, so mirroring twice restores the original
            // state.
            DataObject.SetIsMirrored(!DataObject.GetIsMirrored());
        }
    }
}
