/*
 * Lists the wizard's steps, each tagged with a Name attribute whose text matches its member name.
 */
using SDKImporter.Common;

namespace SDKImporter.Zuken.CR5000
{
    internal enum WizardStepEnum
    {
        /// <summary>
        /// Unassigned is first, so it has value zero and is the default for unset fields.
        /// </summary>
        [Name("Unassigned")]
        Unassigned,
        [Name("Intro")]
        Intro,
        [Name("DesignFiles")]
        DesignFiles,
        [Name("LibraryFiles")]
        LibraryFiles,
        [Name("OptionsGeneral")]
        OptionsGeneral,
        [Name("OptionsSchematic")]
        OptionsSchematic,
        [Name("OptionsPCB")]
        OptionsPCB,
        [Name("Log")]
        Log,
        [Name("LoadProgress")]
        LoadProgress,
        [Name("Project")]
        Project,
        [Name("BoardLayerMap")]
        BoardLayerMap,
        [Name("FootprintLayerMap")]
        FootprintLayerMap,
        [Name("ImportProgress")]
        ImportProgress,
        /// <summary>
        /// Values count up from zero, so Finish is 13, and reordering members changes every later
        /// number.
        /// </summary>
        [Name("Finish")]
        Finish,
    }
}
