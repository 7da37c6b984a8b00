/*
 * Adapts the schematic library view model to harness library objects by overriding its object type
 * and display name. DataObjects gives a typed view over the base class's DataObjectsInternal
 * store: reads cast it lazily, and writes replace it and notify listeners under the DataObjects
 * name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.Harness.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.DataObjects;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Services;
using InteractiveProperties.Providers.Harness.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Views;
using Melnotro.Designer.InteractiveProperties.Views;


namespace Melnotro.Designer.InteractiveProperties.Providers.Harness.Views
{
    public class SchHarnessLibraryViewModel : SchLibraryViewModel
    {
        #region [Constructors]

        public SchHarnessLibraryViewModel(INavigationSchService navigationSchService, ISettingsService settingsService,
            IAnalyticsService analyticsService) : base(navigationSchService, settingsService, analyticsService)
        {
        }

        #endregion [Constructors]

		#region [Properties]

        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(SchHarnessLibraryDataObject);

        [ViewGeneratorIgnore]
        public IEnumerable<SchHarnessLibraryDataObject> DataObjects
        {
            get
            {
                var collection = DataObjectsInternal;
                // Cast is deferred, so an element that is not a SchHarnessLibraryDataObject throws
                // InvalidCastException only when the result is enumerated; a null store yields
                // null rather than an empty sequence.
                return collection?.Cast<SchHarnessLibraryDataObject>();
            }
            set
            {
                // Assigning the same instance again returns without raising a change notification;
                // a different collection with equal contents still notifies.
                if (ReferenceEquals(DataObjectsInternal, value))
                    return;
                DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));
            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => Resources.HarnessLibraryText;


        #endregion [Properties]
	}
}
