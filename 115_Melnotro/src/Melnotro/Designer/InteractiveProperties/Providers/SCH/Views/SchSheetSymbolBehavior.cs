/*
 * Shows or hides sheet-symbol source rows according to the SymbolType value: the vault source row
 * for managed sheets, FullPath for file symbols, and FileName for sheet or file symbols, with
 * FileName also subject to the search filter. All properties stay enabled, and a SymbolType change
 * refreshes the three dependent rows.
 */
using Melnotro.Designer.InteractiveProperties.Views;

using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    public class SchSheetSymbolBehavior : SchBaseBehavior
    {
        public SchSheetSymbolBehavior(BaseViewModel viewModel) : base(viewModel)
        {
        }

        public override bool GetPropertyEnabled(string propertyName)
        {
            return true;
        }

        public override bool GetPropertyVisible(string propertyName)
        {
            var isVisible = true;
            switch (propertyName)
            {
                case nameof(SchSheetSymbolViewModel.IsVisibleVaultSource):
                {
                    var sheetSymbolType = GetSource();
                    if (sheetSymbolType != null)
                    {
                        // When SymbolType is missing or null the check is skipped, so the row
                        // stays visible.
                        isVisible &= sheetSymbolType == TSheetSymbolType.ssManagedSheet;
                    }
                    break;
                }
                case nameof(SchSheetSymbolViewModel.FullPath):
                {
                    var sheetSymbolType = GetSource();
                    if (sheetSymbolType != null)
                    {
                        isVisible &= sheetSymbolType == TSheetSymbolType.ssFile;
                    }
                    break;
                }
                case nameof(SchSheetSymbolViewModel.FileName):
                {
                    // A searchable FileName hidden by the search is returned hidden at once,
                    // without looking at the symbol type.
                    if (IsSearchableProperty(propertyName))
                    {
                        isVisible &= IsVisibleProperty(propertyName);
                        if (!isVisible)
                        {
                            break;
                        }
                    }

                    var sheetSymbolType = GetSource();
                    if (sheetSymbolType != null)
                    {
                        // Example: ssManagedSheet hides FileName, while ssSheet or ssFile keep it
                        // visible.
                        isVisible &= sheetSymbolType == TSheetSymbolType.ssSheet || sheetSymbolType == TSheetSymbolType.ssFile;
                    }
                    break;
                }
            }

            return isVisible;
        }

        private TSheetSymbolType? GetSource()
        {
            var propSource = ViewModel.GetPropertyByName(nameof(SchSheetSymbolViewModel.SymbolType));
            // Returns null when the view model has no SymbolType property.
            return (TSheetSymbolType?)propSource?.Value;
        }

        public override void UpdateDependentProperties(string propertyName)
        {
            if (propertyName == nameof(SchSheetSymbolViewModel.SymbolType))
            {
                UpdatePropertyVisible(nameof(SchSheetSymbolViewModel.IsVisibleVaultSource));
                UpdatePropertyVisible(nameof(SchSheetSymbolViewModel.FullPath));
                UpdatePropertyVisible(nameof(SchSheetSymbolViewModel.FileName));
            }
        }

        public override void SetInitialState()
        {
            // Replays the SymbolType case so all three rows match the initial symbol type.
            UpdateDependentProperties(nameof(SchSheetSymbolViewModel.SymbolType));
        }
    }
}
