/*
 * Binds a selection of schematic compile mask objects on top of the rectangle view model and adds
 * a single Collapsed flag, labelled "Collapsed and Disabled". The flag is read and written by its
 * name through the base class's data object accessors, and it reads false while
 * DataObjectsInternal is null. A guard flag ignores assignments made while a write of Collapsed is
 * already in progress.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using System.ComponentModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    public class SchCompileMaskViewModel : SchRectangleViewModel
    {
        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(SchCompileMaskDataObject);
        /// <summary>
        /// Null until a selection is assigned. The lazy Cast throws on enumeration if an element is
        /// not a SchCompileMaskDataObject. Assigning the value already held raises no notification.
        /// </summary>
        [ViewGeneratorIgnore]
        public IEnumerable<SchCompileMaskDataObject> DataObjects
        {
            get { return DataObjectsInternal?.Cast<SchCompileMaskDataObject>(); }
            set
            {
                if (DataObjectsInternal == value)
                {
                    return;
                }
                DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));
            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => "Compile Mask";

        #region ViewModel Properties

        private bool supressCollapsed;
        [DisplayName("Collapsed and Disabled")]
        public bool Collapsed
        {
            get { return GetCollapsed(); }
            set
            {
                // A nested assignment during SetCollapsed is dropped; the finally block clears the
                // flag even if the write throws.
                if (supressCollapsed)
                    return;

                try
                {
                    supressCollapsed = true;
                    this.SetCollapsed(value);
                }
                finally
                {
                    supressCollapsed = false;
                }
            }
        }
        #endregion

        #region Helper Methods
        private bool GetCollapsed()
        {
            if (DataObjectsInternal is null)
                return default;

            var property = this.GetDataObjectPropertyValue(nameof(Collapsed)); return (bool)property;
        }

        /// <summary>
        /// Notifies only after writing, so listeners that re-read Collapsed see the new flag.
        /// </summary>
        private void SetCollapsed(bool newValue)
        {
            this.SetDataObjectPropertyValue(nameof(Collapsed), newValue);
            OnPropertyChanged(nameof(Collapsed));
        }
        #endregion
    }
}
