/*
 * Adapts a board parameter data object for property binding, passing reads straight through and
 * raising change notifications on writes. The constructor hands the object to the base wrapper and
 * also keeps the typed reference in DataObject.
 */
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.DataObjects.Documents;
using Melnotro.Designer.InteractiveProperties.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Wrappers
{
    public class BoardParameterWrapper : BaseWrapper
    {
        public BoardParameterWrapper(BoardParameterDataObject dataObject) : base(dataObject)
        {
            DataObject = dataObject;
        }

        public BoardParameterDataObject DataObject { get; }

        /// <summary>
        /// Display name and description come back null when DataObject is null, while the other
        /// members read it directly.
        /// </summary>
        public string DisplayName => DataObject?.DisplayName;
        public string Description => DataObject?.Description;

        public string Name
        {
            get => DataObject.Name;
            // Null or empty input is ignored, but the notification still fires, so bound views
            // re-read and show the unchanged stored name.
            set { if (!string.IsNullOrEmpty(value)) DataObject.Name = value; NotifyPropertyChanged(nameof(Name)); }
        }

        public string Value
        {
            get => DataObject.Value;
            // Same rule as Name: empty input leaves Value untouched yet still notifies.
            set { if (!string.IsNullOrEmpty(value)) DataObject.Value = value; NotifyPropertyChanged(nameof(Value)); }
        }

        public BoardParameters.ParameterGroup Group => DataObject.Group;

        public bool CanEdit => DataObject.CanEdit;
    }
}
