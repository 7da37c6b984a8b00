/*
 * Specializes the schematic pin view model for harness pins, mirroring the harness library view
 * model: the object type and display name are overridden, and DataObjects gives a typed view over
 * the base's DataObjectsInternal store.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.Harness.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Services;
using InteractiveProperties.Providers.Harness.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Views;
using Melnotro.Designer.InteractiveProperties.Views;

namespace Melnotro.Designer.InteractiveProperties.Providers.Harness.Views
{
    public class SchHarnessPinViewModel : SchPinViewModel
    {
        #region [Constructors]

        public SchHarnessPinViewModel(INavigationSchService navigationSchService, ISettingsService settingsService,
            IAnalyticsService analyticsService)
            : base(navigationSchService, settingsService, analyticsService)
        {
        }

        #endregion [Constructors]

		#region [Properties]

        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(SchHarnessPinDataObject);

        [ViewGeneratorIgnore]
        public IEnumerable<SchHarnessPinDataObject> DataObjects
        {
            get
            {
                var collection = DataObjectsInternal;
                // A null store gives null; otherwise elements are cast as enumeration reaches
                // them, so a non-pin element fails with InvalidCastException at that point, not
                // here.
                return collection?.Cast<SchHarnessPinDataObject>();
            }
            set
            {
                // Reference comparison only: setting the current instance is a no-op, while any
                // other instance, even with identical pins, replaces the store and raises
                // DataObjects.
                if (ReferenceEquals(DataObjectsInternal, value))
                    return;
                DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));
            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => Resources.HarnessPinText;


        #endregion [Properties]
	}
}
