/*
 * Wraps one selection object for a filter list. The caption and checked state are read from the
 * object, but a change to Checked is stored through the parent filter's state storage under the
 * object's id, not on the object itself.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using PCBInterfaces;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public class PcbSelectionObjectWrapper : BaseExtrernalInterfaceWrapper, ISelectionFilterItem
    {
        private ISelectionFilter parent;

        public PcbSelectionObjectWrapper(IPCB_SelectionObject selectionObject, ISelectionFilter parent = null)
            : base(selectionObject)
        {
            this.parent = parent;
        }

        public PcbSelectionObjectWrapper(string emptyValue)
            : base(emptyValue)
        {
        }

        public string ObjectCaption
        {
            get
            {
                // Shows "<Unknown>" when no object is wrapped.
                return SelectionObject?.GetState_Name() ?? "<Unknown>";
            }
        }

        public bool Checked
        {
            get
            {
                return SelectionObject?.GetState_Enabled() ?? false;
            }
            set
            {
                if (SelectionObject == null)
                {
                    return;
                }

                // Without a parent, only the change notice is raised; the object and the storage
                // stay as they were.
                parent?.UpdateSelectionSate(SelectionObject.GetState_SelectionObjectId(), value);
                NotifyPropertiesChanged();
            }
        }

        public void Update()
        {
            // An empty property name is the INotifyPropertyChanged convention for every property
            // having changed.
            NotifyPropertyChanged(string.Empty);
        }

        #region private properties

        private IPCB_SelectionObject SelectionObject => WrappedObject as IPCB_SelectionObject;

        #endregion

        /// <summary>
        /// 0 when no object is wrapped.
        /// </summary>
        public int Id => SelectionObject?.GetState_SelectionObjectId() ?? 0;
        public void NotifyPropertiesChanged()
        {
            NotifyPropertyChanged(nameof(Checked));
        }
    }
}
