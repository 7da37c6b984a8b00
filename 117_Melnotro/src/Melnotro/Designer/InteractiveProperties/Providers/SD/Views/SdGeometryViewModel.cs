/*
 * Exposes the line style of selected geometry primitives: null when nothing is selected, otherwise
 * the first selected object's line style settings, with that object's thickness presets attached
 * when it supplies any.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using InteractiveProperties.Providers.SD.DataModel.Wrappers;
using Rt_SystemDesign;
using System.Linq;

namespace Melnotro.Designer.InteractiveProperties.Providers.SD.Views {

    public class SdGeometryViewModel<T> : SdPrimitiveViewModel<T> where
        T : IDataObject, ISdLineStyleSettings, IDocumentHolder {

        public LineStyleSettings? LineStyleSettings {
            get {
                if (DataObjectsInternal == null || !DataObjectsInternal.Any()) {
                    return null;
                }

                var lineStyleSettings = DataObjects.First().GetLineStyleSettings();
                var presets = DataObjects.First().GetLineThicknessPresets();
                // When presets is null, the settings keep whatever ThicknessPresets they already
                // carried.
                if (presets != null) {
                    lineStyleSettings.ThicknessPresets = presets;
                }
                return lineStyleSettings;
            }
        }
    }
}
