/*
 * Base toolbar view model for a harness selection, holding the property provider passed in at
 * construction; derived classes can override Initialize to read from a server document.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using InteractiveProperties.Providers.Harness.DataModel.Contracts;
using RT_ClientServerInterface;

namespace InteractiveProperties.Providers.Harness.Views.ViewModels
{
    public class
        HarnessSelectionToolBarViewModel : BaseToolBarViewModel
    {
        /// <summary>
        /// Set only by the constructor, with no null check.
        /// </summary>
        protected IHarnessPropertyProvider PropertyProvider { get; }

        public HarnessSelectionToolBarViewModel(IHarnessPropertyProvider propertyProvider)
        {
            PropertyProvider = propertyProvider;
        }

        /// <summary>
        /// Does nothing here.
        /// </summary>
        public virtual void Initialize(IServerDocument document)
        {
        }
    }
}
