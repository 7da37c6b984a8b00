/*
 * Wraps a SchDataErrorMarker as a graphical object that reports itself as an error marker. Create
 * builds the object and then runs Init. Init does the base setup first and then applies the
 * default state for the preferred unit system, marking the object as new.
 */
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.DataModel.Preferences;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects
{
    /// <summary>
    /// Marker placed at the location where a check found an error.
    /// </summary>
    public class SchErrorMarker : SchGraphicalObject, IErrorMarker
    {
        #region Construction

        protected SchErrorMarker(SchDataErrorMarker dataObject)
            : base(dataObject)
        {
        }

        public static SchErrorMarker Create(SchDataErrorMarker dataObject)
        {
            var o = new SchErrorMarker(dataObject);
            o.Init();
            return o;
        }

        protected override SchBasicContainer CreateInstance(object dataObject)
        {
            // The as cast turns a data object of any other type into null.
            return Create(dataObject as SchDataErrorMarker);
        }

        protected override void Init()
        {
            base.Init();
            SetState_Default(SchDataPreferences.Instance.GetDefaultUnitSystem(), isNewObject: true, CreatedByDataObject);
        }

        #endregion

        public override TObjectId GetState_ObjectId()
        {
            return TObjectId.eErrorMarker;
        }
    }
}
