/*
 * Exposes a schematic harness layout drawing to the interactive properties panel as a
 * document-with-template data object, adding one editable property: the harness length unit stored
 * on the drawing. It reads the unit directly from the drawing each time, and writes it through the
 * base class's domain setter before raising a property-changed notification.
 */
using Melnotro.Edp.Interfaces;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.DataObjects;
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Edp.Classes.Utils;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.Harness.DataModel
{
    public class SchHarnessLayoutDrawingDataObject : SchDocumentWithTemplateDataObject
    {
        public SchHarnessLayoutDrawingDataObject()
            : base()
        {

        }

        public SchHarnessLayoutDrawingDataObject(ISch_HarnessLayoutDrawing parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper)
        {

        }

        /// <summary>
        /// Null when the wrapped object is not a harness layout drawing, in which case reading or
        /// writing the unit throws NullReferenceException.
        /// </summary>
        protected ISch_HarnessLayoutDrawing ParentObject
        {
            get { return base.ParentObject as ISch_HarnessLayoutDrawing; }
        }

        public override int ObjectId
        {
            get { return 80; }
        }

        public THarnessLengthUnit LengthUnit
        {
            get { return GetLengthUnit(); }
            set { SetLengthUnit(value); }
        }

        private THarnessLengthUnit GetLengthUnit()
        {
            // The value is not cached here, so each read reflects the drawing's current unit.
            return ParentObject.GetState_LengthUnit();
        }

        void SetLengthUnit(THarnessLengthUnit newValue)
        {
            CallDomainSetter(value =>
            {
                ParentObject.SetState_LengthUnit(value);
            }, newValue);

            OnPropertyChanged(nameof(LengthUnit));
        }
    }
}
