/*
 * Adds a collapsed flag to the rectangle engine object, kept on the compile-mask data object;
 * parameter updates and the field hash both carry it under the name Collapsed. Create runs Init
 * after the constructor, so DataObject is already set when Init runs.
 */
using System.Collections.Generic;
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.DataModel.Objects;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects
{
    /// <summary>
    /// Rectangle whose contents the compiler skips; it can be collapsed to its corner, a flag
    /// stored on a SchDataCompileMask.
    /// </summary>
    public class SchCompileMask : SchRectangle, Rt_Schematic.ISch_CompileMask, ICompileMask
    {
        private SchDataCompileMask DataObject { get; }

        #region Construction

        protected SchCompileMask(SchDataCompileMask dataObject)
            : base(dataObject)
        {
            // When null is passed, the data object the container already holds is used if it is a
            // SchDataCompileMask; otherwise DataObject stays null.
            DataObject = dataObject ?? ((SchContainer)this).DataObject as SchDataCompileMask;
        }

        public static SchCompileMask Create(SchDataCompileMask dataObject)
        {
            var o = new SchCompileMask(dataObject);
            o.Init();
            return o;
        }

        protected override SchBasicContainer CreateInstance(object dataObject)
        {
            return Create(dataObject as SchDataCompileMask);
        }

        #endregion

        public override TObjectId GetState_ObjectId()
        {
            return TObjectId.eCompileMask;
        }

        protected override bool SetFromParameters(Dictionary<string, string> parameters)
        {
            // Collapsed is processed even after the base reports a change, since | evaluates both
            // sides.
            return base.SetFromParameters(parameters)
                | ParameterUtils.Process(parameters, "Collapsed", SetState_Collapsed, GetState_Collapsed);
        }

        public override void AddFieldsToHash(IList<string> parameters)
        {
            base.AddFieldsToHash(parameters);
            // Hashes the bool from the data object, the same value GetState_Collapsed reads.
            this.AddFieldToHash(parameters, "Collapsed", DataObject.GetCollapsed());
        }

        public bool GetState_Collapsed()
        {
            return DataObject.GetCollapsed();
        }

        public void SetState_Collapsed(bool value)
        {
            DataObject.SetCollapsed(value);
        }
    }
}
