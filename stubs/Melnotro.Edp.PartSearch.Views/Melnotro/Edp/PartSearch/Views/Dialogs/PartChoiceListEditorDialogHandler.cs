// Stand-in for the part search views' part choice list editor of a vault component: opens the editor dialog through the modal dialog service.
using System.Collections.Generic;
using System.Threading.Tasks;
using DevExpress.Mvvm;
using Melnotro.Edp.PartSearch.Views.Common.Infrastructure;
using Melnotro.Edp.PartSearch.Views.Dialogs.ViewModels;

namespace Melnotro.Edp.PartSearch.Views.Dialogs
{
    public class PartChoiceListEditorDialogHandler
    {
        private readonly string itemGuid;
        private readonly string vaultGuid;

        public PartChoiceListEditorDialogHandler(string itemGuid, string vaultGuid)
        {
            this.itemGuid = itemGuid;
            this.vaultGuid = vaultGuid;
        }

        public bool EditPartChoiceList(IDictionary<string, string> componentParameters) =>
            ServiceContainer.Default.GetService<IModalDialogService>()?.Open(EditPartChoiceListDialogViewModel.Create(new Melnotro.Edp.PartSearch.Interfaces.Models.PartChoiceModel[0], EditPartChoiceListDialogViewModel.Mode.OrderChoice, componentParameters)) ?? false;

        public Task<bool> EditPartChoiceListAsync(IDictionary<string, string> componentParameters) => Task.FromResult(EditPartChoiceList(componentParameters));
    }
}
