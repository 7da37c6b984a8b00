/*
 * Copies the product's schematic feature switches and library sheet sizes once, when the object is
 * built, and answers every query from those copies. The constructor runs Init, which reads
 * EDP.GlobalVars.ProductFeatures through GetSchematicFeatures. If either of these is null,
 * construction throws an AccessViolationException and no object is made. A later change in the
 * product features is not seen by an object already built.
 */
using System;

namespace Melnotro.Sch.DataModel.Utils
{
    public class SchematicFeatures : RT_ProductFeatureInterfaces.ISchematicFeatures
    {
        /// <summary>
        /// Library sheet width and height, copied from the product features in Init.
        /// </summary>
        private int schLibSheetSizeX;
        private int schLibSheetSizeY;

        /// <summary>
        /// Eighteen switches, each set once in Init and then only read by the getter of the same
        /// name.
        /// </summary>
        private bool dialogsInInteractiveProcesses;
        private bool pauseInteractiveProcesses;
        private bool useNewRouter;
        private bool useAutomaticCrossReferences;
        private bool extraPerformanceOptimizations;
        private bool useAutomaticSheetNumbering;
        private bool calculateFormulasInTextFrame;
        private bool showRecursiveParametersInIPP;
        private bool newIndexingOfSheetSymbols;
        private bool internalPullUpDownResistorsExist;
        private bool componentClassesAndEnhancementParameterSet;
        private bool customNamesForMultifunctionalPins;
        private bool sheetSymbolDesignatorAsSpecialString;
        private bool liveReferencesToDesignatorsAndNetsInTextFrames;
        private bool customDiffPairNaming;
        private bool supportForAlternatePartsInMultichannels;
        private bool accessibilityOfObjectsOutsideTheOutlineOfSchematicPage;
        private bool forceLoadDynamicParametersInIPP;

        /// <summary>
        /// Requires EDP.GlobalVars.ProductFeatures to be set before construction, because Init
        /// throws otherwise.
        /// </summary>
        public SchematicFeatures()
        {
            Init();
        }

        private void Init()
        {
            // The null-conditional call yields null both when ProductFeatures is missing and when
            // it returns no schematic features, and both cases go to the throw below.
            var features = EDP.GlobalVars.ProductFeatures?.GetSchematicFeatures();
            if (features != null)
            {
                // Each value is read once here; the getters below never query the product features
                // again.
                schLibSheetSizeX = features.SchLibSheetSizeX();
                schLibSheetSizeY = features.SchLibSheetSizeY();
                dialogsInInteractiveProcesses = features.DialogsInInteractiveProcesses();
                pauseInteractiveProcesses = features.PauseInteractiveProcesses();
                useNewRouter = features.UseNewRouter();
                useAutomaticCrossReferences = features.UseAutomaticCrossReferences();
                extraPerformanceOptimizations = features.ExtraPerformanceOptimizations();
                useAutomaticSheetNumbering = features.UseAutomaticSheetNumbering();
                calculateFormulasInTextFrame = features.CalculateFormulasInTextFrame();
                showRecursiveParametersInIPP = features.ShowRecursiveParametersInIPP();
                newIndexingOfSheetSymbols = features.NewIndexingOfSheetSymbols();
                internalPullUpDownResistorsExist = features.InternalPullUpDownResistorsExist();
                componentClassesAndEnhancementParameterSet = features.ComponentClassesAndEnhancementParameterSet();
                customNamesForMultifunctionalPins = features.CustomNamesForMultifunctionalPins();
                sheetSymbolDesignatorAsSpecialString = features.SheetSymbolDesignatorAsSpecialString();
                liveReferencesToDesignatorsAndNetsInTextFrames = features.LiveReferencesToDesignatorsAndNetsInTextFrames();
                customDiffPairNaming = features.CustomDiffPairNaming();
                supportForAlternatePartsInMultichannels = features.SupportForAlternatePartsInMultichannels();
                accessibilityOfObjectsOutsideTheOutlineOfSchematicPage = features.AccessibilityOfObjectsOutsideTheOutlineOfSchematicPage();
                forceLoadDynamicParametersInIPP = features.ForceLoadDynamicParametersInIPP();
            }
            else
            {
                // Thrown before any field is set, so a failed construction leaves no half-filled
                // object behind.
                throw new System.AccessViolationException("SystemFeatures initialization failed");
            }
        }

        /// <summary>
        /// Returns the width cached by Init, which can differ from the live product value if that
        /// changed after construction.
        /// </summary>
        public int SchLibSheetSizeX()
        {
            return schLibSheetSizeX;
        }

        /// <summary>
        /// Returns the height cached by Init, paired with SchLibSheetSizeX.
        /// </summary>
        public int SchLibSheetSizeY()
        {
            return schLibSheetSizeY;
        }

        public bool DialogsInInteractiveProcesses()
        {
            return dialogsInInteractiveProcesses;
        }

        public bool PauseInteractiveProcesses()
        {
            return pauseInteractiveProcesses;
        }

        /// <summary>
        /// Like every bool getter here, returns the stored copy.
        /// </summary>
        public bool UseNewRouter()
        {
            return useNewRouter;
        }

        public bool UseAutomaticCrossReferences()
        {
            return useAutomaticCrossReferences;
        }

        public bool ExtraPerformanceOptimizations()
        {
            return extraPerformanceOptimizations;
        }

        public bool UseAutomaticSheetNumbering()
        {
            return useAutomaticSheetNumbering;
        }

        public bool CalculateFormulasInTextFrame()
        {
            return calculateFormulasInTextFrame;
        }

        /// <summary>
        /// Cached value; the product features are not consulted on each call.
        /// </summary>
        public bool ShowRecursiveParametersInIPP()
        {
            return showRecursiveParametersInIPP;
        }

        public bool NewIndexingOfSheetSymbols()
        {
            return newIndexingOfSheetSymbols;
        }

        public bool InternalPullUpDownResistorsExist()
        {
            return internalPullUpDownResistorsExist;
        }

        public bool ComponentClassesAndEnhancementParameterSet()
        {
            return componentClassesAndEnhancementParameterSet;
        }

        public bool CustomNamesForMultifunctionalPins()
        {
            return customNamesForMultifunctionalPins;
        }

        public bool SheetSymbolDesignatorAsSpecialString()
        {
            return sheetSymbolDesignatorAsSpecialString;
        }

        public bool LiveReferencesToDesignatorsAndNetsInTextFrames()
        {
            return liveReferencesToDesignatorsAndNetsInTextFrames;
        }

        public bool CustomDiffPairNaming()
        {
            return customDiffPairNaming;
        }

        public bool SupportForAlternatePartsInMultichannels()
        {
            return supportForAlternatePartsInMultichannels;
        }

        public bool AccessibilityOfObjectsOutsideTheOutlineOfSchematicPage()
        {
            return accessibilityOfObjectsOutsideTheOutlineOfSchematicPage;
        }

        /// <summary>
        /// Last of the copied switches; the value is fixed for the life of the object.
        /// </summary>
        public bool ForceLoadDynamicParametersInIPP()
        {
            return forceLoadDynamicParametersInIPP;
        }
    }
}
