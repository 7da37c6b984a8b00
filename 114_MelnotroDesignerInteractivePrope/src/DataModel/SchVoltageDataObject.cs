using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    /// <summary>
    /// Property-panel view of a voltage source component. Sources that share a signal name are one
    /// signal, so an edit of one is carried to the others.
    /// </summary>
    public class SchVoltageDataObject : BaseSchDataObject
    {
        public SchVoltageDataObject() { }

        public SchVoltageDataObject(object parentObject, IEdpDataObjectHelper dataObjectHelper)
            : base(parentObject, dataObjectHelper)
        {
        }

        public override int ObjectId => (int)TObjectId.eVoltage + ObjectIdOffsets.SchVoltageComponents;

        protected override ISch_Document Document => (ParentObject as ISch_BasicContainer)?.GetState_OwnerSchDocument();

        /// <summary>
        /// Gives every other voltage source of the document with the edited source's signal name
        /// the edited source's signal type.
        /// </summary>
        public static void UpdateAllSourcesWithSameSignalName(ISch_Voltage voltage)
        {
            if ((voltage as ISch_BasicContainer)?.GetState_OwnerSchDocument() is not ISchDocument document)
                return;

            var sources = document.GetAllObjectsOfKind(TObjectId.eVoltage);
            for (int count = sources.GetCount_ISafeInterfaceList(), index = 0; index < count; index++)
            {
                if (sources.Get_ISafeInterfaceList(index) is ISch_Voltage other && other != voltage &&
                    other.GetState_IsVoltageComponent() && other.GetState_SignalName() == voltage.GetState_SignalName())
                    other.SetState_SignalType(voltage.GetState_SignalType());
            }
        }
    }
}
