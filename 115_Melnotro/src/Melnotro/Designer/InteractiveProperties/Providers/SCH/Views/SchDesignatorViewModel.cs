/*
 * Narrows the inherited parameter view model to designator objects. It reports
 * SchDesignatorDataObject as its data type and "Designator" as its display name. It also exposes
 * the inherited object store typed as designators, so reads and writes share one backing store
 * with the base class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Views;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    public class SchDesignatorViewModel : SchParameterViewModel
    {
        public SchDesignatorViewModel(INavigationSchService navigationSchService) : base(navigationSchService)
        {
        }

        [ViewGeneratorIgnore()]
        public override Type DataObjectType
        {
            get
            {
                return typeof(SchDesignatorDataObject);
            }
        }

        [ViewGeneratorIgnore()]
        public new IEnumerable<SchDesignatorDataObject> DataObjects
        {
            get
            {
                // Cast is deferred, so an element of another type throws only when enumerated. A
                // null store yields null rather than an empty sequence.
                return base.DataObjectsInternal?.Cast<SchDesignatorDataObject>();
            }
            set
            {
                // This is a reference comparison: reassigning the same instance raises no
                // notification, while a new sequence with equal contents still does.
                if(this.DataObjectsInternal != value)
                {
                    this.DataObjectsInternal = value;
                    OnPropertyChanged(nameof(DataObjects));
                }
            }
        }

        [ViewGeneratorIgnore()]
        public override string DataObjectTypeDisplayName
        {
            get
            {
                return "Designator";
            }
        }
    }
}
