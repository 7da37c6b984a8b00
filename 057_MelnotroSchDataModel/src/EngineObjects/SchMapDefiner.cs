using Melnotro.Sch.DataModel.Objects;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects
{
    /// <summary>
    /// One entry of an implementation's pin map: a component pin and the model pins it maps to.
    /// </summary>
    public class SchMapDefiner : SchBasicContainer, IMapDefiner
    {
        public new SchDataMapDefiner DataObject
        {
            get
            {
                return GetDataObject() as SchDataMapDefiner;
            }
        }

        protected SchMapDefiner(SchDataMapDefiner dataObject)
            : base(dataObject)
        {
        }

        public static SchMapDefiner Create(SchDataMapDefiner dataObject)
        {
            var instance = new SchMapDefiner(dataObject);
            instance.Init();

            return instance;
        }

        protected override SchBasicContainer CreateInstance(object dataObject)
        {
            return Create(dataObject as SchDataMapDefiner);
        }

        public override TObjectId GetState_ObjectId()
        {
            return TObjectId.eMapDefiner;
        }

        public string GetState_DesignatorInterface()
        {
            return DataObject.GetDesignatorInterface();
        }

        public void SetState_DesignatorInterface(string value)
        {
            DataObject.SetDesignatorInterface(value);
        }

        /// <summary>
        /// The model pins this entry maps to, e.g. "A, B".
        /// </summary>
        public string GetState_Designators_Implementation_AsString()
        {
            return DataObject.GetDesignatorImplementation().ExportToString();
        }
    }
}
