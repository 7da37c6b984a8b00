/*
 * Harness type text objects are built only through Create, which runs the constructor and then
 * Init; CreateInstance sends any data object through the same factory, and GetState_ObjectId
 * reports eHarnessType. SchHarnessConnector calls Create with null when it adds a missing type
 * child.
 */
using Melnotro.Sch.DataModel.Objects;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects
{
    /// <summary>
    /// Text field of a harness connector that shows the connector's harness type; its text is the
    /// type name.
    /// </summary>
    public class SchHarnessConnectorType : SchComplexText, ISch_HarnessConnectorType, IHarnessConnectorType
    {
        protected SchHarnessConnectorType(SchDataHarnessConnectorType dataObject)
            : base(dataObject)
        {
        }

        public static SchHarnessConnectorType Create(SchDataHarnessConnectorType dataObject)
        {
            var schHarnessConnectorType = new SchHarnessConnectorType(dataObject);
            // Init runs only after the constructor has finished, so the object is fully built
            // before initialisation.
            schHarnessConnectorType.Init();
            return schHarnessConnectorType;
        }

        protected override SchBasicContainer CreateInstance(object dataObject)
        {
            return Create(dataObject as SchDataHarnessConnectorType);
        }

        public override TObjectId GetState_ObjectId()
        {
            return TObjectId.eHarnessType;
        }
    }
}
