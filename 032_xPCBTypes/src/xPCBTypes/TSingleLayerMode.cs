/*
 * Byte enum with fixed values; default(TSingleLayerMode) is eGrayScaleOtherLayers, not
 * eNotSingleLayerMode.
 */
namespace xPCBTypes;

public enum TSingleLayerMode : byte
{
    eGrayScaleOtherLayers = 0,
    eMonochromeOtherLayers = 1,
    eHideOtherLayers = 2,
    eNotSingleLayerMode = 3,
}
