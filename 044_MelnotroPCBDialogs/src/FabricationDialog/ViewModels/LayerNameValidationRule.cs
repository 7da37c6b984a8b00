/*
 * WPF validation rule for a layer's output file name, configured through its properties before
 * use. It tests for a name clash first and for the file extension second.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Controls;
using Basic;
using Melnotro.Common.Dialogs.FabricationDialog.Repositories;
using RT_GerberOutputs;

namespace Melnotro.PCB.Dialogs.FabricationDialog.ViewModels
{
    /// <summary>
    /// Refuses a file name that another layer already has or whose extension does not fit the file.
    /// </summary>
    public class LayerNameValidationRule : ValidationRule
    {
        public IEnumerable<TV7_Layer> ExistingLayers { get; set; }

        public object TargetLayerObject { get; set; }

        public TGerberFileKind TargetFileKind { get; set; }

        public IGerberSettingsRepository Repository { get; set; }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // A value that is not a string becomes null and is still passed to both checks.
            var name = value as string;
            if (!TreeListDataHelper.ValidateNewLayerName(Repository, Repository.GetBoard(), TargetLayerObject, TargetFileKind, ExistingLayers, name))
            {
                // A clash fails with no error content; only the extension check supplies a hint.
                return new ValidationResult(false, null);
            }

            string hint;
            // The helper fills hint through out, and it is shown only when the extension is
            // refused.
            return TreeListDataHelper.IsValidFileExtension(Repository, TargetLayerObject, TargetFileKind, name, out hint)
                ? ValidationResult.ValidResult
                : new ValidationResult(false, hint);
        }
    }
}
