/*
 * Presents a PCB library document: IsLibrary is true, and a footprint data model is built for the
 * library's current component when there is one. Renaming a parameter or changing its value runs
 * inside InvokeDomainMethod and keeps the footprint model's copy on the source primitive in step
 * with the edit.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Models;
using PCBInterfaces;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public class PcbLibraryDataObject : PcbBaseDocumentDataObject
    {
        private IPCB_LibComponent GetLibraryComponent()
        {
            // Null when there is no board, when the server window is not an IPCB_Library, or when
            // no component is current.
            return (ParentObject?.GetState_ServerWindow() as IPCB_Library)?.GetState_CurrentComponent();
        }

        public LibraryFootprintDataModel FootprintDataModel { get; private set; }

        public override bool IsLibrary => true;

        protected override void Dispose(bool disposing)
        {
            if (FootprintDataModel != null)
            {
                FootprintDataModel.Dispose();
            }

            base.Dispose(disposing);
        }

        public void SetParameterName(IPCB_Parameter parameter, string value)
        {
            InvokeDomainMethod(() =>
            {
                // Removal runs while the parameter still carries its old name. It is then re-added
                // under the new name.
                FootprintDataModel.RemoveParameterFromSourcePrimitive(parameter);
                parameter.SetName(value);
                FootprintDataModel.AddOrSetParameterToSourcePrimitive(parameter);
            });
        }

        public void SetParameterValue(IPCB_Parameter parameter, string value)
        {
            InvokeDomainMethod(() =>
            {
                parameter.SetValue(value);
                FootprintDataModel.AddOrSetParameterToSourcePrimitive(parameter);
            });
        }

        public PcbLibraryDataObject()
        {
            OnCreating();
        }

        public PcbLibraryDataObject(IPCB_Board2 parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper)
        {
            OnCreating();
        }

        protected new IPCB_Board2 ParentObject
        {
            get { return base.ParentObject; }
        }

        public override int ObjectId
        {
            get
            {
                return 2025;
            }
        }

        private void OnCreating()
        {
            // FootprintDataModel stays null when no component is current, yet the parameter
            // setters use it without a check.
            IPCB_LibComponent libComponent = GetLibraryComponent();

            if (libComponent != null)
            {
                FootprintDataModel = new LibraryFootprintDataModel(this, libComponent);
            }
        }
    }
}
