/*
 * Extends ApertureInfo with the option lists that an aperture editing view binds to for choosing
 * shape, usage and hole type. The constructor first attaches the parent settings view model, then
 * takes each list from a static name table on the matching converter.
 */
using System.Collections.Generic;
using Melnotro.Common.Dialogs.FabricationDialog.Converters;
using Melnotro.PCB.Dialogs.FabricationDialog.Models;

namespace Melnotro.PCB.Dialogs.FabricationDialog.ViewModels
{
    public class GerberApertureViewModel : ApertureInfo
    {
        private List<string> shapeNamesSource;
        private List<string> useForSource;
        private List<string> holeTypeSource;

        /// <summary>
        /// A null parentViewModel is accepted here as is. Nothing in this constructor reads the
        /// parent.
        /// </summary>
        public GerberApertureViewModel(GerberSettingsViewModelBase<GerberSettingsBase> parentViewModel)
        {
            ParentViewModel = parentViewModel;
            ShapeNamesSource = ShapeToStringConverter.ShapeNames;
            UseForSource = UsageToStringConverter.UseForNames;
            HoleTypeSource = HoleTypeToStringConverter.HoleTypeNames;
        }

        /// <summary>
        /// Each list setter goes through the base Set, so the constructor's assignments use the
        /// same path as any later replacement.
        /// </summary>
        public List<string> ShapeNamesSource
        {
            get { return shapeNamesSource; }
            set { Set(ref shapeNamesSource, value); }
        }

        public List<string> UseForSource
        {
            get { return useForSource; }
            set { Set(ref useForSource, value); }
        }

        public List<string> HoleTypeSource
        {
            get { return holeTypeSource; }
            set { Set(ref holeTypeSource, value); }
        }
    }
}
