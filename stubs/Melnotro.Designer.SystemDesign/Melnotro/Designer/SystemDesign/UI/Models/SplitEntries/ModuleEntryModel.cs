// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.UI.Models.SplitEntries.ModuleEntryModel: an entry offered for splitting.
using System.Collections.Generic;
using Melnotro.Designer.SystemDesign.Common.Infrastructure.Models;

namespace Melnotro.Designer.SystemDesign.UI.Models.SplitEntries
{
    public class ModuleEntryModel : ObservableObject
    {
        public string EntryName { get; set; }
        public string MatedEntryName { get; set; }
        public IEnumerable<ModuleEntryComponent> Components { get; set; }
    }
}
