/*
 * Presents angular dimension data objects to the property view. It fixes the data object type and
 * display name, exposes the shared selection as a typed sequence, and attaches
 * PcbDimensionBehavior. The constructor only forwards the navigation service to
 * PcbDimensionViewModel.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Views;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    public class PcbAngularDimensionViewModel: PcbDimensionViewModel
    {
        #region Constructors
        public PcbAngularDimensionViewModel(INavigationPcbService navigationPcbService)
            : base(navigationPcbService)
        {
        }
        #endregion

        #region Overrides of StrictlyTypedViewModel

        public override IEnumerable<Type> GetAssociatedBehaviorTypes()
        {
            // Returns a new list on each call, holding PcbDimensionBehavior as the single
            // behaviour type.
            return new List<Type>() { typeof(PcbDimensionBehavior) };
        }

        [ViewGeneratorIgnore]
        public override Type DataObjectType
        {
            get { return typeof(PcbAngularDimensionDataObject); }
        }
        #endregion

        #region View Hooks
        [ViewGeneratorIgnore]
        public IEnumerable<PcbAngularDimensionDataObject> DataObjects
        {
            get
            {
                // Cast is lazy, so an element of another type fails only when enumerated; the
                // result is null when no objects are set.
                return DataObjectsInternal?.Cast<PcbAngularDimensionDataObject>();
            }
            set
            {
                // Reference comparison: assigning the same collection again raises no change
                // notification.
                if (DataObjectsInternal != value)
                {
                    DataObjectsInternal = value;
                    OnPropertyChanged("DataObjects");
                }
            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName
        {
            get
            {
                return "Angular Dimension";
            }
        }
        #endregion
    }
}
