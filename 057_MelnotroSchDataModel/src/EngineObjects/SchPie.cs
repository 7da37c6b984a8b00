/*
 * Adds a solid flag to an arc, held on a SchDataPie kept in a private field that shadows the base
 * data object. The flag is read from a parameter dictionary after the arc's keys and written to
 * the hash field list after the arc's fields, under the same "IsSolid" key.
 */
using System.Collections.Generic;
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.DataModel.Objects;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects
{
    /// <summary>
    /// Sector of a circle: an arc closed through its center, filled when solid.
    /// </summary>
    public class SchPie : SchArc, Rt_Schematic.ISch_Pie, IPie
    {
        private SchDataPie DataObject { get; }

        #region Construction

        protected SchPie(SchDataPie dataObject)
            : base(dataObject)
        {
            // With no data object passed, the SchContainer base's one is cast to SchDataPie; a
            // mismatch leaves the field null, and it cannot change later.
            DataObject = dataObject ?? ((SchContainer)this).DataObject as SchDataPie;
        }

        public static SchPie Create(SchDataPie dataObject)
        {
            var o = new SchPie(dataObject);
            o.Init();
            return o;
        }

        protected override SchBasicContainer CreateInstance(object dataObject)
        {
            return Create(dataObject as SchDataPie);
        }

        #endregion

        public override TObjectId GetState_ObjectId()
        {
            return TObjectId.ePie;
        }

        protected override bool SetFromParameters(Dictionary<string, string> parameters)
        {
            // | rather than || so IsSolid is still processed when the base step already returned
            // true; Process also gets the getter.
            return base.SetFromParameters(parameters)
                | ParameterUtils.Process(parameters, "IsSolid", SetState_IsSolid, GetState_IsSolid);
        }

        public override void AddFieldsToHash(IList<string> parameters)
        {
            base.AddFieldsToHash(parameters);
            // Read from the data object directly, after all base fields.
            this.AddFieldToHash(parameters, "IsSolid", DataObject.GetIsSolid());
        }

        public bool GetState_IsSolid()
        {
            return DataObject.GetIsSolid();
        }

        public void SetState_IsSolid(bool value)
        {
            DataObject.SetIsSolid(value);
        }
    }
}
