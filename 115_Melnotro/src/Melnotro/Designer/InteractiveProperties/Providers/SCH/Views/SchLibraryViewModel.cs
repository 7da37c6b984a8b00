/*
 * View model for the options of a schematic library document, exposing AlwaysShowCD and
 * ShowHiddenPins. Both use the same pattern: each getter reads by property name from the data
 * objects, and each setter writes by name and then raises PropertyChanged, guarded by a
 * per-property suppress flag. While no data objects are set, both getters return false. The class
 * overrides IsEditable to true but also offers IsDocumentEditable, which reads the base
 * implementation, so the two can disagree.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Views;
using Melnotro.Designer.InteractiveProperties.Views;
using global::InteractiveProperties.Providers.SCH.Views.ViewModels;
using System.Linq;

[WarmUp]
public class SchLibraryViewModel : SchBaseDocumentViewModel, ISchDocumentEditable
{
        /// <summary>
        /// A new list is built on each call, holding only SchSchematicBehavior.
        /// </summary>
        public override IEnumerable<Type> GetAssociatedBehaviorTypes() => new List<Type> { typeof(SchSchematicBehavior) };
    
        private bool supressAlwaysShowCD;
        private bool supressShowHiddenPins;
        

        /// <summary>
        /// All three services go straight to the base constructor; this class stores none of them.
        /// </summary>
        public SchLibraryViewModel(INavigationSchService navigationSchService, ISettingsService settingsService, IAnalyticsService analyticsService) : base(navigationSchService, settingsService, analyticsService)
        {
        }

        public override bool IsEditable => true;

        /// <summary>
        /// Reports the whole ObjectCount as the selected count, without filtering by selection.
        /// </summary>
        protected override int GetSelectedObjectCount()
        {
            return ObjectCount;
        }

        /// <summary>
        /// Calls base.IsEditable, not the override, so it returns the base class's answer even
        /// though IsEditable here is always true.
        /// </summary>
        public bool IsDocumentEditable => base.IsEditable;


#region Generated ViewModel members

        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(SchLibraryDataObject);

        // collection of data objects of the type SchLibraryDataObject
        [ViewGeneratorIgnore]
        public IEnumerable<SchLibraryDataObject> DataObjects
        {
            get => DataObjectsInternal?.Cast<SchLibraryDataObject>();
        
            set
            {
                // Reassigning the same collection instance raises no PropertyChanged.
                if (DataObjectsInternal != value)
                {
                    DataObjectsInternal = value;
                    OnPropertyChanged(nameof(DataObjects));
                }
            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => "Library Options";

        public bool AlwaysShowCD
        {
            get => GetAlwaysShowCD();
            set
            {
                // Set during SetAlwaysShowCD, so an assignment nested inside that write is
                // ignored; the finally block clears it even if the write throws.
                if (supressAlwaysShowCD)
                    return;
                try
                {
                    supressAlwaysShowCD = true;
                    SetAlwaysShowCD(value);
                }
                finally
                {
                    supressAlwaysShowCD = false;
                }
            }
        }

        public bool ShowHiddenPins
        {
            get => GetShowHiddenPins();
            set
            {
                if (supressShowHiddenPins)
                    return;
                try
                {
                    supressShowHiddenPins = true;
                    SetShowHiddenPins(value);
                }
                finally
                {
                    supressShowHiddenPins = false;
                }
            }
        }

        /// <summary>
        /// With no data objects this returns false without querying, so "no document" reads the
        /// same as "option off".
        /// </summary>
        private bool GetAlwaysShowCD()
        {
            if (DataObjectsInternal == null)
                return false;
            return (bool)GetDataObjectPropertyValue(nameof(AlwaysShowCD));
        }

        private void SetAlwaysShowCD(bool newValue)
        {
            // The value is written before PropertyChanged is raised, so bound views re-read the
            // stored value.
            SetDataObjectPropertyValue(nameof(AlwaysShowCD), newValue);
            OnPropertyChanged(nameof(AlwaysShowCD));
        }

        private bool GetShowHiddenPins()
        {
            if (DataObjectsInternal == null)
                return false;
            return (bool)GetDataObjectPropertyValue(nameof(ShowHiddenPins));
        }

        private void SetShowHiddenPins(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(ShowHiddenPins), newValue);
            OnPropertyChanged(nameof(ShowHiddenPins));
        }

#endregion
}
