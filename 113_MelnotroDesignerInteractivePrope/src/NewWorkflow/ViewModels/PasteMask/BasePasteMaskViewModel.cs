/*
 * Abstract base view model for the paste mask expansion settings of a list of PCB primitive data
 * objects. Reads come from the checked objects, while setting the enabled flag writes to the
 * unchecked list through the injected update strategy. After that write it raises change
 * notifications for its own dependent properties and the owner's. Subclasses supply the expansion
 * text, the search strings and the complexity flag.
 */
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using System.Collections.Generic;
using System.Linq;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.PasteMask
{
    internal abstract class BasePasteMaskViewModel : ViewModelBase<PcbPrimitiveDataObject>
    {
        public BasePasteMaskViewModel(
            IReadOnlyList<PcbPrimitiveDataObject> dataObjects,
            LengthValueConverter lengthFormatter,
            IUpdateStrategy updateStrategy,
            PropertyViewModelBase<PcbPrimitiveDataObject> owner)
            : base(dataObjects)
        {
            Owner = owner;
            this.lengthFormatter = lengthFormatter;
            this.updateStrategy = updateStrategy;
        }

        public PropertyViewModelBase<PcbPrimitiveDataObject> Owner { get; }
        public abstract IEnumerable<string> GetSearchableStrings();

        public void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        public void Update()
        {
            // An empty property name marks every property as changed, so bound views re-read all
            // values.
            RaisePropertyChanged(string.Empty);
        }

        public bool IsDefinedEnabled => GetIsPropertyValueDefined(primitive => primitive.PasteMaskExpansionEnabled);

        public bool IsEnabled
        {
            // Takes the first checked object's flag; IsDefinedEnabled reports whether all objects
            // agree.
            get => GetFromFirstObjectChecked(f => f.PasteMaskExpansionEnabled);

            set
            {
                // Writes go through the strategy with the owner's property id, then notifications
                // follow because IsDefinedEnabled and IsExpansionReadOnly both depend on the
                // enabled flag.
                updateStrategy.ExecuteUpdate(
                    DataObjectsUnchecked,
                    primitive => primitive.PasteMaskExpansionEnabled = value,
                    Owner.PropertyId,
                    "PasteMaskExpansionEnabled",
                    true);
                OnPropertyChanged(nameof(IsEnabled));
                OnPropertyChanged(nameof(IsDefinedEnabled));
                OnPropertyChanged(nameof(IsExpansionReadOnly));
                Owner.InvokeNotifyDependentProperties();
            }
        }

        /// <summary>
        /// True only when every checked primitive is in manual mode; an empty selection yields
        /// true, since All on an empty sequence is true.
        /// </summary>
        public bool IsEnabledAvailable => DataObjectsChecked.All(primitive => primitive.PasteMaskExpansionMode == TMaskExpansionMode.eMaskExpansionMode_Manual);

        public abstract bool IsDefinedMaskExpansionComplex { get; }

        /// <summary>
        /// Read-only when any checked primitive is disabled or not in manual mode; an empty
        /// selection yields false.
        /// </summary>
        public bool IsExpansionReadOnly => DataObjectsChecked.Any(
            primitive => !primitive.PasteMaskExpansionEnabled
            || primitive.PasteMaskExpansionMode != TMaskExpansionMode.eMaskExpansionMode_Manual);

        public bool IsDefinedMaskExpansion => GetIsPropertyValueDefined(primitive => primitive.PasteMaskExpansion);

        public abstract string PasteMaskExpansionString { get; set; }

        protected readonly LengthValueConverter lengthFormatter;
        protected readonly IUpdateStrategy updateStrategy;
    }
}
