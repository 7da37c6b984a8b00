/*
 * Lets the property panel work with PCB group selections. It declares PcbGroupDataObject as its
 * data-object type and exposes the selection typed as that class, leaving everything else to
 * PcbPrimitiveViewModel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Common.Views;
using Melnotro.Designer.InteractiveProperties.Common.Views.Behaviors;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Views;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    public class PcbGroupViewModel : PcbPrimitiveViewModel
    {
        public PcbGroupViewModel(INavigationPcbService navigationPcbService) : base(navigationPcbService)
        {
        }

        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(PcbGroupDataObject);
        
        [ViewGeneratorIgnore]
        public IEnumerable<PcbGroupDataObject> DataObjects
        {
            // Cast is lazy, so a non-group element only fails when enumerated. A null inner
            // selection gives null.
            get { return DataObjectsInternal?.Cast<PcbGroupDataObject>(); }
            set
            {
                // Reference comparison, so assigning the same sequence again raises no
                // notification.
                if (DataObjectsInternal == value)
                {
                    return;
                }

                DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));
            }
        }
    }
}
