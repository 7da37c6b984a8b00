/*
 * Represents one named parameter of an embedded board array, whose visibility is read from and
 * written to a PcbEmbeddedBoardArrayDataObject. Writes go through the injected IUpdateStrategy
 * rather than straight to the data object.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.BoardArrayParameters
{
    internal class BoardArrayParameterViewModel : NotifyPropertyChangedBase
    {
        private readonly IUpdateStrategy updateStrategy;
        private PcbEmbeddedBoardArrayDataObject dataObject;

        public const string NameFieldName = "Name";

        public BoardArrayParameterViewModel(string name, IUpdateStrategy updateStrategy, PcbEmbeddedBoardArrayDataObject dataObject)
        {
            this.Name = name;
            this.dataObject = dataObject;
            this.updateStrategy = updateStrategy;
        }

        public string Name { get; }

        public bool IsVisible
        {
            get
            {
                // Reads false once the data object is released or was null.
                return dataObject?.GetVisibleParameter(Name) ?? false;
            }
            set
            {
                if (dataObject != null)
                {
                    // The single data object is wrapped in an array and the change is keyed by the
                    // BoardArrayParametersViewModel type GUID; after release, only the change
                    // notification is raised.
                    updateStrategy.ExecuteUpdate(new[] { dataObject }, (boardArray) =>
                    {
                        boardArray.SetVisibleParameter(Name, value);
                    }, typeof(BoardArrayParametersViewModel).GUID, string.Empty, true);
                }
                this.RaisePropertyChanged(nameof(IsVisible));
            }
        }

        public void ReleaseDataObject()
        {
            this.dataObject = null;
        }
    }
}
