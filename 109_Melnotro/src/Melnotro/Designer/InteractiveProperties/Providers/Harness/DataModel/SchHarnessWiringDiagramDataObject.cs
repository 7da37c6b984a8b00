using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.Harness.DataModel
{
    /// <summary>
    /// Property data object for a harness wiring diagram document. Besides what its base provides,
    /// it adds only the length unit.
    /// </summary>
    public class SchHarnessWiringDiagramDataObject : SchDocumentWithTemplateDataObject
    {
        public SchHarnessWiringDiagramDataObject()
        { }

        public SchHarnessWiringDiagramDataObject(ISch_HarnessWiringDiagram parentObject, IDataObjectHelper DataObjectHelper)
            : base((ISch_Document)parentObject, DataObjectHelper)
        { }

        /// <summary>
        /// Gets the wrapped object.
        /// </summary>
        protected ISch_HarnessWiringDiagram ParentObject
        {
            get { return base.ParentObject as ISch_HarnessWiringDiagram; }
        }

        /// <summary>
        /// Gets the unique object ID.
        /// </summary>
        /// <value>The unique object ID.</value>
        public override int ObjectId
        {
            // Fixed type identifier for wiring diagrams, kept distinct from the harness wire ID 82
            // and the label ID 89.
            get { return 79; }
        }


        public THarnessLengthUnit LengthUnit
        {
            get { return this.GetLengthUnit(); }
            set { this.SetLengthUnit(value); }
        }

        /// <summary>
        /// Gets the LengthUnit property of the wiring diagram.
        /// </summary>
        /// <returns>The LengthUnit.</returns>
        private THarnessLengthUnit GetLengthUnit()
        {
            return ParentObject.GetState_LengthUnit();
        }

        /// <summary>
        /// Sets the LengthUnit of the wiring diagram.
        /// </summary>
        private void SetLengthUnit(THarnessLengthUnit newValue)
        {
            // Writes through CallDomainSetter and then raises the LengthUnit change so the
            // properties panel refreshes.
            this.CallDomainSetter(val => ParentObject.SetState_LengthUnit(val), newValue);
            this.OnPropertyChanged("LengthUnit");
        }
    }
}
