/*
 * Shows and edits the text content of one or more selected PCB text objects, and offers a list of
 * special strings to choose from. The Text setter sends one value to every data object through the
 * injected update strategy, raises change notifications for Text and TextIsDefined, and then asks
 * the owning TextTypeViewModel to notify its dependent properties. The special-string list is
 * filled once in the constructor from the board of the first data object. Choosing an entry
 * replaces Text and closes the list.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Melnotro.Common.Wpf;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class TextStringViewModel : ViewModelBase<PcbTextDataObject>, ITextTypeContentViewModel
    {
        private readonly IUpdateStrategy updateStrategy;
        public ObservableCollectionEx<string> SpecialStrings { get; } = new ObservableCollectionEx<string>();

        public TextStringViewModel(IReadOnlyList<PcbTextDataObject> dataObjects, TextTypeViewModel owner, IUpdateStrategy updateStrategy)
        :
            base(dataObjects)
        {
            Owner = owner;
            this.updateStrategy = updateStrategy;

            // Calls the owner through a null-conditional, so the command does nothing when no
            // owner was supplied.
            ShowSpecialStringFormCommand = new SimpleCommand(
                () => Owner?.ShowSpecialStringForm()
            );

            // A null or empty parameter becomes string.Empty. The value goes through the full Text
            // setter, so the choice replaces the whole text rather than appending to it, and then
            // the list is closed.
            AddSpecialStringCommand = new RelayCommand<string>(param =>
            {
                Text = string.IsNullOrEmpty(param) ? string.Empty : param;
                IsOpenSpecialStrings = false;
            });
            
            // Only the board of dataObjects[0] is read, so the constructor needs at least one data
            // object. The items are added inside the block returned by
            // DeclareSuppressChangeEventsBlock, which ends with the loop.
            using (SpecialStrings.DeclareSuppressChangeEventsBlock())
                foreach (string special in PcbHelper.GetSpecialStrings(dataObjects[0].GetBoard()))
                    SpecialStrings.Add(special);       
        }

        private bool isOpenSpecialStrings;

        public bool IsOpenSpecialStrings
        {
            get => isOpenSpecialStrings;
            set => Set(ref isOpenSpecialStrings, value);
        }

        public ICommand ShowSpecialStringFormCommand { get; }
        
        public ICommand AddSpecialStringCommand { get; }

        public bool TextIsDefined => GetIsPropertyValueDefined(text => text.Text);

        public string Text
        {
            // The displayed value comes from the first data object only.
            get => GetFromFirstObjectChecked(f => f.Text);
            set
            {
                // Update the text content
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, text =>
                {
                    text.Text = value;
                }, Owner.PropertyId, nameof(Text), reportStartChanging: true);
                
                // These notifications follow the write so the view rereads both the text and
                // whether it is defined. Owner then refreshes the properties that depend on the
                // text.
                RaisePropertyChanged(nameof(Text));
                RaisePropertyChanged(nameof(TextIsDefined));
                
                Owner.InvokeNotifyDependentProperties();
            }
        }

        public void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        /// <summary>
        /// Writes nothing and only raises a change for Text, so the view rereads the value from the
        /// first data object.
        /// </summary>
        public void UpdateText()
        {
            RaisePropertyChanged(nameof(Text));
        }

        /// <summary>
        /// Yields the localized label and then the current text, so a search can match either one.
        /// </summary>
        public IEnumerable<string> GetSearchableStrings()
        {
            yield return Properties.Resources.Text;
            yield return Text;
        }

        public TextTypeViewModel Owner { get; }
    }
}
