// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.UI.Models.SplitEntries.ModuleEntryComponent: a part or pin of an entry, checked to split it off.
using System;
using Melnotro.Designer.SystemDesign.Common.Infrastructure.Models;

namespace Melnotro.Designer.SystemDesign.UI.Models.SplitEntries
{
    public class ModuleEntryComponent : ObservableObject
    {
        private bool canCheck = true;
        private bool isChecked;

        public int Id { get; set; }
        public string ComponentName { get; set; }
        public string MatedComponentName { get; set; }
        public ModuleEntryComponentType ComponentType { get; set; }

        public bool CanCheck
        {
            get { return canCheck; }
            set { SetAndNotify(ref canCheck, value); }
        }

        /// <summary>Raises IsCheckedChanged with the new value when it changes.</summary>
        public bool IsChecked
        {
            get { return isChecked; }
            set
            {
                if (SetAndNotify(ref isChecked, value))
                    IsCheckedChanged?.Invoke(this, value);
            }
        }

        public event EventHandler<bool> IsCheckedChanged;
    }
}
