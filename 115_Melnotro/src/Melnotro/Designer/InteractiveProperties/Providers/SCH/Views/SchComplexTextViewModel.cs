/*
 * Abstract base for complex text view models. It exposes the selection as SchComplexTextDataObject
 * items and adds one Autoposition flag, read and written by name through the base class's data
 * object accessors. It sets the display name "Complex Text" but does not override DataObjectType
 * here, so that is left to the base class or its subclasses.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using System.ComponentModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    public abstract class SchComplexTextViewModel : SchGraphicalObjectViewModel
    {
        [ViewGeneratorIgnore]
        public IEnumerable<SchComplexTextDataObject> DataObjects
        {
            get { return DataObjectsInternal?.Cast<SchComplexTextDataObject>(); }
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
        public override string DataObjectTypeDisplayName => "Complex Text";

        #region ViewModel Properties

        /// <summary>
        /// Ignores any assignment to Autoposition made while SetAutoposition is already running;
        /// the finally block clears it even when the write throws.
        /// </summary>
        private bool supressAutoposition;
        public bool Autoposition
        {
            get { return GetAutoposition(); }
            set
            {
                if (supressAutoposition)
                    return;

                try
                {
                    supressAutoposition = true;
                    this.SetAutoposition(value);
                }
                finally
                {
                    supressAutoposition = false;
                }
            }
        }
        #endregion

        #region Helper Methods
        /// <summary>
        /// Returns false while nothing is selected; otherwise the value stored under "Autoposition"
        /// is cast to bool.
        /// </summary>
        private bool GetAutoposition()
        {
            if (DataObjectsInternal is null)
                return default;

            var property = this.GetDataObjectPropertyValue(nameof(Autoposition)); return (bool)property;
        }

        /// <summary>
        /// Writes before notifying, so a listener that re-reads Autoposition sees the new value.
        /// </summary>
        private void SetAutoposition(bool newValue)
        {
            this.SetDataObjectPropertyValue(nameof(Autoposition), newValue);
            OnPropertyChanged(nameof(Autoposition));
        }
        #endregion
    }
}
