/*
 * Caches the model type, name, description and current flag of a schematic implementation at
 * construction and on each reload, so getters read the cache rather than the API object.
 * ReloadData runs again after a successful user import. NotifyPropertiesChanged also reloads and
 * then raises change notifications for all four values. A wrapper without an API object counts as
 * disposed and reports null, false or an empty string.
 */
using System;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    /// <summary>
    /// Wrapper for SCH Implementation object that allows to use it in a DataGrid or attach to a INotifyPropertyChanged UI Property.
    /// This object should react to changes in the underlying Schematic API Sch_Implementation object. Simple properties should be implemented
    /// by defining a wrapper property for the corresponding API objects property. All stateful properties of the Sch_Implementation object should be
    /// directly represented in this class.
    /// </summary>
    public class SchImplementationWrapper : BaseExtrernalInterfaceWrapper, ISchImplementation
    {
        /// <summary>
        /// Snapshot of the API state filled by ReloadData; it stays unchanged until the next
        /// reload.
        /// </summary>
        private string modelType;
        private string modelName;
        private string description;
        private bool isCurrent;

        public SchImplementationWrapper(object wrappedObject) : base(wrappedObject)
        {
            ReloadData();
        }

        public SchImplementationWrapper(string emptyValue) : base(emptyValue)
        {
        }

        public string ModelType
        {
            get
            {
                // Disposed means there is no wrapped implementation, so any cached value is
                // ignored.
                if (IsDisposed)
                {
                    return null;
                }

                return modelType;
            }
        }

        public string ModelName
        {
            get
            {
                if (IsDisposed)
                {
                    return null;
                }

                return modelName;
            }
        }

        public string Description
        {
            get
            {
                if (IsDisposed)
                {
                    return null;
                }

                return description;
            }
        }

        public bool IsCurrent
        {
            get
            {
                if (IsDisposed)
                {
                    return false;
                }

                return isCurrent;
            }
            set
            {
                // Only the cached flag changes here; dependent properties are notified as well.
                // ChangeIsCurrent is the member that writes the API object.
                isCurrent = value;
                NotifyPropertyChanged(nameof(IsCurrent), notifyDependent: true);
            }
        }

        public bool IsFootprint()
        {
            // Case-insensitive match, so "pcblib" also counts; a null ModelType, as on a disposed
            // wrapper, gives false.
            return ModelType?.Equals("PCBLIB", StringComparison.OrdinalIgnoreCase) ?? false;
        }

        public bool IsStress()
        {
            return ModelType?.Equals("STRESS", StringComparison.OrdinalIgnoreCase) ?? false;
        }

        private void ReloadData()
        {
            // Clears the cache so that a wrapper without an API object reports nothing.
            if (WrappedObject == null)
            {
                isCurrent = false;
                modelName = null;
                description = null;
                modelType = null;
                return;
            }

            isCurrent = WrappedObject.GetState_IsCurrent();
            modelName = WrappedObject.GetState_ModelName();
            description = WrappedObject.GetState_Description();
            modelType = WrappedObject.GetState_ModelType();
        }

        /// <summary>
        /// Hides the base property with a typed view; it is null when the base object is absent or
        /// is not an ISch_Implementation.
        /// </summary>
        public ISch_Implementation WrappedObject => base.WrappedObject as ISch_Implementation;

        public void ChangeIsCurrent(bool value)
        {
            // Writes both the API object and the cache but raises no notification of its own;
            // SchModelWrapper notifies Implementation after its domain method.
            WrappedObject.SetState_IsCurrent(value);
            isCurrent = value;
        }

        public bool ImportFromUser()
        {
            // The API object must also implement IImplementation; otherwise no import runs and
            // false is returned.
            var implementation = WrappedObject as IImplementation;
            if (implementation?.Import_FromUser() ?? false)
            {
                // A successful import can change every cached field, so the cache is refreshed
                // before success is reported.
                ReloadData();
                return true;
            }
            return false;
        }

        public bool ImportFromUserReadOnly()
        {
            var implementation = WrappedObject as IImplementation;
            // No reload follows this variant; the cached values stay as they were.
            return implementation?.Import_FromUser_ReadOnly() ?? false;
        }

        public void NotifyPropertiesChanged()
        {
            ReloadData();
            NotifyPropertyChanged(nameof(ModelType));
            NotifyPropertyChanged(nameof(ModelName));
            NotifyPropertyChanged(nameof(Description));
            NotifyPropertyChanged(nameof(IsCurrent));
        }

        /// <summary>
        /// Identify this wrapper as a string for debugging and editor purposes.
        /// </summary>
        public override string ToString()
        {
            // Shows the cached model name, which is null if the API reported none.
            if (!IsDisposed)
            {
                return modelName;
            }
            return string.Empty;
        }

        protected bool IsDisposed => WrappedObject == null;
    }
}
