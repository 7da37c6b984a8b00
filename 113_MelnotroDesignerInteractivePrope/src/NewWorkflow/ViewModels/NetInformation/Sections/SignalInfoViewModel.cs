/*
 * Shows the signal and signal classes shared by the selected PCB primitives, and offers commands
 * that navigate the board to that signal or to a class. UpdateState caches the class computation
 * and the same-signal flag, then refreshes every binding, so it has to be called again after the
 * objects change. Values that differ or are not computed read N/A, and in that case nothing is
 * offered for search. Navigation is enabled only in multi-net display mode.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.NetInformation.Sections
{
    internal class SignalInfoViewModel : ViewModelBase<PcbPrimitiveDataObject>
    {
        private readonly PcbPropertiesSharedData propertiesSharedData;

        private bool isClassesComputed;
        private bool allDataObjectsHaveSameSignal;
        private string searchText;

        public SignalInfoViewModel(
            IReadOnlyList<PcbPrimitiveDataObject> dataObjects,
            PcbPropertiesSharedData propertiesSharedData)
            : base(dataObjects)
        {
            this.propertiesSharedData = propertiesSharedData;

            UpdateState();

            this.NavigateToSignalCommand = new SimpleCommand(NavigateToSignal, GetCanNavigate);
            this.NavigateToSignalClassCommand = new RelayCommand<string>(NavigateToSignalClass, _ => GetCanNavigate());
        }

        public System.Windows.Input.ICommand NavigateToSignalCommand { get; }
        public System.Windows.Input.ICommand NavigateToSignalClassCommand { get; }

        /// <summary>
        /// Compares by reference with the N/A literal that SignalName returns when signals differ.
        /// Equal literals in one assembly share an instance, but a separately built string reading
        /// N/A still counts as defined.
        /// </summary>
        public bool IsSignalDefined => !ReferenceEquals(SignalName, "N/A");

        public string SignalName
        {
            get
            {
                if (!allDataObjectsHaveSameSignal)
                {
                    return "N/A";
                }

                return GetFromFirstObjectChecked(f => f.SignalName);
            }
        }

        /// <summary>
        /// Counts the distinct classes from SignalClasses and enumerates them again on every read.
        /// </summary>
        public bool IsMultipleSignalClasses => SignalClasses.Count() > 1;

        public string SignalClassName
        {
            get
            {
                if (!isClassesComputed || !GetIsPropertyValueDefined(primitive => primitive.SignalClassName))
                {
                    return "N/A";
                }

                return GetFromFirstObjectChecked(f => f.SignalClassName);
            }
        }

        public IEnumerable<string> SignalClasses
        {
            get
            {
                if (!isClassesComputed)
                {
                    return Enumerable.Empty<string>();
                }

                // Skips objects whose class list is null, and removes duplicates across objects.
                return DataObjectsChecked
                    .Where(o => o.SignalClasses != null)
                    .SelectMany(o => o.SignalClasses)
                    .Distinct();
            }
        }

        public IEnumerable<string> GetSearchableStrings()
        {
            // When the signal is not defined, no strings are produced at all, not even the section
            // label.
            if (IsSignalDefined)
            {
                yield return Resources.NetInfoEditor_xSignal;
                yield return SignalName;

                foreach (string signalClass in SignalClasses)
                {
                    yield return signalClass;
                }
            }
        }

        public string SearchText
        {
            get { return searchText; }
            set { Set(ref searchText, value); }
        }

        public void UpdateState()
        {
            isClassesComputed = PcbHelper.ComputePrimitiveClasses(DataObjectsUnchecked.OfType<PcbPrimitiveDataObject>());

            // The result is cached here, so SignalName keeps its value until UpdateState runs
            // again.
            allDataObjectsHaveSameSignal = GetIsPropertyValueDefined(n => n.SignalName);
            OnPropertyChanged(string.Empty);
        }

        /// <summary>
        /// This is public and narrower than the net view: net-and-signal mode does not enable
        /// signal navigation.
        /// </summary>
        public bool GetCanNavigate() =>
            propertiesSharedData.DisplayMode == InteractiveProperties.Contracts.DataObjects.PropertiesPanelDisplayMode.MultiNet;

        private void NavigateToSignal()
        {
            // Passes N/A in place of a class name, together with the displayed SignalName.
            PcbHelper.NavigateToxSignal(FirstObjectUnchecked.CurrentBoard, "N/A", SignalName, false);
        }

        private void NavigateToSignalClass(string className)
        {
            if (string.IsNullOrEmpty(className))
            {
                className = SignalClassName;
            }

            PcbHelper.NavigateToxSignalClass(FirstObjectUnchecked.CurrentBoard, className);
        }

    }

}
