/*
 * Base view model for one library category: subclasses supply texts, a location, a feature list
 * and the library item choices through virtual members, and the base builds the lists lazily on
 * first read. Reading Items fills the backing field through CreateItems and selects the first
 * entry, and Command then sends the selected item's document kind to create a library.
 */
using Melnotro.Controls.Wpf;
using Melnotro.WSM.Dialogs.LibraryDialog.Enums;
using Melnotro.WSM.Dialogs.LibraryDialog.Interfaces;
using Melnotro.WSM.Dialogs.LibraryDialog.Services;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Input;

namespace Melnotro.WSM.Dialogs.LibraryDialog.ViewModels
{

    public class BaseFileBasedLibraryViewModel : NotifyPropertyChangedBase, IBaseViewModel
    {
        private ILibraryItem selectedItem;
        private ICommand learnMoreCommand;
        private ObservableCollectionEx<ILibraryItem> items;

        #region Abstracts

        public virtual bool IsValid => true;

        public virtual string Title { get; }

        public virtual string Name { get; }

        public virtual string Description { get; }

        public virtual string ServerDescription { get; }

        public virtual string LearnMore { get; }

        public virtual LocationType LocationType { get; }

        #endregion

        public void Refresh()
        {
        }

        public ILibraryItem SelectedItem
        {
            get => selectedItem;
            set
            {
                // Description is raised as well, so views bound to it refresh on a selection
                // change, but only when Set reports that the value changed.
                if (this.Set(ref selectedItem, value))
                {
                    RaisePropertyChanged(nameof(Description));
                }
            }
        }

        public ICommand LearnMoreCommand => learnMoreCommand ?? (learnMoreCommand = new SimpleCommand(() =>
        {
            Process.Start(LearnMore);
        }));

        public void Command()
        {
            // Requires a selected item, and SelectedItem is set only when Items is first read.
            if (!IsValid) return;
            ModuleCommandSender.CreateLibrary(SelectedItem.DocumentKind);
        }

        protected List<LibraryFeature> LibraryFeatureList { get; set; }

        protected virtual void CreateLibraryFeatureList()
        {
        }

        public List<LibraryFeature> LibraryFeatureTextList
        {
            get
            {
                // The empty list is assigned before CreateLibraryFeatureList runs because subclass
                // overrides add straight to LibraryFeatureList.
                if (LibraryFeatureList == null)
                {
                    LibraryFeatureList = new List<LibraryFeature>();
                    CreateLibraryFeatureList();
                }
                return LibraryFeatureList;
            }
        }


        protected ObservableCollectionEx<ILibraryItem> ItemsInternal
        {
            get => items;
            set => items = value;
        }

        public ObservableCollectionEx<ILibraryItem> Items
        {
            get
            {
                // CreateItems is expected to assign ItemsInternal here, and the first entry, or
                // null when the list is empty, becomes the selection.
                if (items == null)
                {
                    CreateItems();
                    SelectedItem = ItemsInternal.FirstOrDefault();

                }
                return items;
            }
        }

        protected virtual void CreateItems()
        {
        }
        public virtual bool Visible { get; set; } = true;
    }
}
