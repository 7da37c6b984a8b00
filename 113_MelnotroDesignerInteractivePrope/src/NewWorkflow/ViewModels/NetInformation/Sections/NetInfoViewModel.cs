/*
 * Shows the net and net classes shared by the selected data objects, and offers commands that
 * navigate the board to that net or to a class. UpdateState computes the class data and the
 * same-net flag, then refreshes every binding. The constructor runs it first, and it has to run
 * again after the objects change, because the getters only read these cached flags. Values that
 * differ or are not computed show as N/A. Navigation is enabled only in multi-net or
 * net-and-signal display mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.NetInformation.Sections
{
    internal class NetInfoViewModel : ViewModelBase<INetInformationDataObject>
    {
        private readonly PcbPropertiesSharedData propertiesSharedData;

        /// <summary>
        /// Holds the result of ComputePrimitiveClasses. While it is false, the class name reads N/A
        /// and the class list is empty.
        /// </summary>
        private bool isClassesComputed;
        private string searchText;

        public NetInfoViewModel(
            IReadOnlyList<INetInformationDataObject> dataObjects,
            PcbPropertiesSharedData propertiesSharedData)
            : base(dataObjects)
        {
            this.propertiesSharedData = propertiesSharedData;

            UpdateState();

            this.NavigateToNetCommand = new SimpleCommand(NavigateToNet, GetCanNavigate);
            this.NavigateToNetClassCommand = new RelayCommand<string>(NavigateToNetClass, _ => GetCanNavigate());
        }

        public bool AllDataObjectsHaveSameNet { get; private set; }

        public ICommand NavigateToNetCommand { get; }

        public ICommand NavigateToNetClassCommand { get; }

        public string NetName
        {
            get
            {
                if (!AllDataObjectsHaveSameNet)
                {
                    return "N/A";
                }

                return GetFromFirstObjectChecked(f => f.NetName);
            }
        }

        /// <summary>
        /// Enumerates the distinct class list on every read. With classes {A, B} and {B, C} the
        /// count is 3, so this returns true.
        /// </summary>
        public bool IsMultipleNetClasses => NetClasses.Count() > 1;

        public string NetClassName
        {
            get
            {
                if (!isClassesComputed || !GetIsPropertyValueDefined(primitive => primitive.NetClassName))
                {
                    return "N/A";
                }

                return GetFromFirstObjectChecked(f => f.NetClassName);
            }
        }

        public IEnumerable<string> NetClasses
        {
            get
            {
                if (!isClassesComputed)
                {
                    return Enumerable.Empty<string>();
                }

                // Objects with a null class list are skipped, and duplicates across objects are
                // removed.
                return DataObjectsChecked
                    .Where(o => o.NetClasses != null)
                    .SelectMany(o => o.NetClasses)
                    .Distinct();
            }
        }

        public IEnumerable<string> GetSearchableStrings()
        {
            yield return Resources.NetInfoEditor_Net;
            yield return NetName;

            foreach (string netClass in NetClasses)
            {
                yield return netClass;
            }
        }

        public string SearchText
        {
            get { return searchText; }
            set { Set(ref searchText, value); }
        }

        public void UpdateState()
        {
            // Only objects that are PcbPrimitiveDataObject take part in the class computation; all
            // others are filtered out.
            isClassesComputed = PcbHelper.ComputePrimitiveClasses(DataObjectsUnchecked.OfType<PcbPrimitiveDataObject>());

            AllDataObjectsHaveSameNet = GetIsPropertyValueDefined(n => n.NetName);
            OnPropertyChanged(string.Empty);
        }

        private bool GetCanNavigate() =>
            propertiesSharedData.DisplayMode == InteractiveProperties.Contracts.DataObjects.PropertiesPanelDisplayMode.MultiNet ||
            propertiesSharedData.DisplayMode == InteractiveProperties.Contracts.DataObjects.PropertiesPanelDisplayMode.NetAndSignal;

        private void NavigateToNet()
        {
            // Navigates with the first object's own board, class and net, even when NetName shows
            // N/A.
            PcbHelper.NavigateToNet(FirstObjectUnchecked.CurrentBoard, FirstObjectUnchecked.NetClassName, FirstObjectUnchecked.NetName, false);
        }

        private void NavigateToNetClass(string className)
        {
            // A null or empty argument falls back to NetClassName, which may itself be N/A.
            if (string.IsNullOrEmpty(className))
            {
                className = NetClassName;
            }

            PcbHelper.NavigateToNetClass(FirstObjectUnchecked.CurrentBoard, className);
        }
    }
}
