/*
 * Stands in when there are no objects to display. It reports zero objects and offers a command
 * that asks the panel's post-selection filter to display all objects.
 */
using System;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Views
{
    public class EmptyFilteredViewModel : StrictlyTypedViewModel
    {
        private readonly IViewRepresentationService viewRepresentationService;

        public EmptyFilteredViewModel(IViewRepresentationService viewRepresentationService)
        {
            this.viewRepresentationService = viewRepresentationService;
        }

        /// <summary>
        /// A new command object is built on every read of this property.
        /// </summary>
        public ICommand DisplayAllObjectCommand => new SimpleCommand(DisplayAllObjectHandler);

        private void DisplayAllObjectHandler()
        {
            var toolBarViewModel = viewRepresentationService.GetPanelToolBar(this);
            // Does nothing when the view has no toolbar or the toolbar has no filter.
            toolBarViewModel?.PostSelectionFilter?.DisplayAllObject();
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => "No objects to display";

        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(EmptyFilteredDataObject);

        [ViewGeneratorIgnore]
        public override int ObjectCount => 0;
    }
}
