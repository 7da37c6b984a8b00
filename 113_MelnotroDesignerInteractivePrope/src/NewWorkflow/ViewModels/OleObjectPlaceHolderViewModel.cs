/*
 * Holds the location and rotation entries for selected OLE objects, offering their labels to
 * search, refreshing every binding on Update and notifying no other properties.
 */
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using System;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class OleObjectPlaceHolderViewModel : PropertyViewModelBase<PcbOleObjectDataObject>
    {

        public OleObjectPlaceHolderViewModel(IReadOnlyList<PcbOleObjectDataObject> dataObjects) : base(dataObjects)
        {
        }

        #region Public methods

        public override void Update()
        {
            // An empty property name makes the view re-read all of its bound values.
            RaisePropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            // Only the two labels are searchable; the current values are not returned.
            yield return Resources.OleObject_Location;
            yield return Resources.OleObject_Rotation;
        }

        public override string PropAutomationId => "OleObjectPlaceHolder";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        #endregion
    }
}
