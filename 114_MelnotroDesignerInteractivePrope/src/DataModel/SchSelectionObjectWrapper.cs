/*
 * Wraps one schematic selection object as a checkable item of a selection filter, with a caption,
 * an id and a Checked flag.
 */
using System.ComponentModel;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using SCHInterfaces;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    public class SchSelectionObjectWrapper : BaseExtrernalInterfaceWrapper, ISelectionFilterItem
    {
        private ISelectionFilter parent;

        public SchSelectionObjectWrapper(ISch_SelectionObject selectionObject, ISelectionFilter parent = null) : base(selectionObject)
        {
            this.parent = parent;
        }

        public SchSelectionObjectWrapper(string emptyValue) : base(emptyValue)
        {
        }

        public string ObjectCaption => SelectionObject?.GetState_Name() ?? "<Unknown>";

        public bool Checked
        {
            // Checked reads the object's own enabled flag. Setting it only records the value in
            // the parent filter's stored settings by object id; without a parent, the setter just
            // raises the notification.
            get => SelectionObject?.GetState_Enabled() == true;
            set
            {
                if (SelectionObject == null)
                {
                    return;
                }

                parent?.UpdateSelectionSate(SelectionObject.GetState_SelectionObjectId(), value);
                NotifyPropertiesChanged();
            }
        }

        public void Update()
        {
            // An empty property name is the INotifyPropertyChanged convention for "all properties
            // changed".
            NotifyPropertyChanged(string.Empty);
        }

        public int Id => SelectionObject?.GetState_SelectionObjectId() ?? 0;

        public void NotifyPropertiesChanged() => NotifyPropertyChanged(nameof(Checked));

        private ISch_SelectionObject SelectionObject => WrappedObject as ISch_SelectionObject;
    }
}
