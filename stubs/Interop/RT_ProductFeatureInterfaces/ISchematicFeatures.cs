// Stand-in for the host's interop interface RT_ProductFeatureInterfaces.ISchematicFeatures.
namespace RT_ProductFeatureInterfaces
{
    public interface ISchematicFeatures
    {
        bool NewIndexingOfSheetSymbols();
        bool AccessibilityOfObjectsOutsideTheOutlineOfSchematicPage();
        bool CalculateFormulasInTextFrame();
        bool ComponentClassesAndEnhancementParameterSet();
        bool CustomDiffPairNaming();
        bool CustomNamesForMultifunctionalPins();
        bool DialogsInInteractiveProcesses();
        bool ExtraPerformanceOptimizations();
        bool InternalPullUpDownResistorsExist();
        bool LiveReferencesToDesignatorsAndNetsInTextFrames();
        bool PauseInteractiveProcesses();
        int SchLibSheetSizeX();
        int SchLibSheetSizeY();
        bool SheetSymbolDesignatorAsSpecialString();
        bool ShowRecursiveParametersInIPP();
        bool UseAutomaticCrossReferences();
        bool UseAutomaticSheetNumbering();
        bool UseNewRouter();
        bool SupportForAlternatePartsInMultichannels();
        bool ForceLoadDynamicParametersInIPP();
    }
}
