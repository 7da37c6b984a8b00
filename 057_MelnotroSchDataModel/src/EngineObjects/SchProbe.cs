using Melnotro.Sch.DataModel.Objects;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects
{
    /// <summary>
    /// Probe directive: a parameter set whose name, custom name and displayed value are the
    /// parameters "ProbeName", "ProbeCustomName" and "ProbeValueDisplay" it holds.
    /// </summary>
    public class SchProbe : SchParameterSet, Rt_Schematic.ISch_Probe, IProbe
    {
        private const string ProbeNameParameter = "ProbeName";
        private const string ProbeCustomNameParameter = "ProbeCustomName";
        private const string ProbeValueDisplayParameter = "ProbeValueDisplay";

        #region Construction

        protected SchProbe(SchDataProbe dataObject)
            : base(dataObject)
        {
        }

        public static SchProbe Create(SchDataProbe dataObject)
        {
            var o = new SchProbe(dataObject);
            o.Init();
            return o;
        }

        protected override SchBasicContainer CreateInstance(object dataObject)
        {
            return Create(dataObject as SchDataProbe);
        }

        #endregion

        public override TObjectId GetState_ObjectId()
        {
            return TObjectId.eProbe;
        }

        /// <summary>
        /// A simulation probe carries the generated probe name; a plain probe does not.
        /// </summary>
        public bool IsSimulationProbe()
        {
            return GetState_ProbeName() != null;
        }

        public ISchParameter GetState_ProbeName()
        {
            return GetState_ParameterByName(ProbeNameParameter);
        }

        public ISchParameter GetState_ProbeCustomName()
        {
            return GetState_ParameterByName(ProbeCustomNameParameter);
        }

        public ISchParameter GetState_ValueDisplay()
        {
            return GetState_ParameterByName(ProbeValueDisplayParameter);
        }
    }
}
