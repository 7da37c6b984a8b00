// Stand-in for the host's interop constants Rt_Schematic.ObjectConsts: object ids under their long host names.
namespace Rt_Schematic
{
    public static class ObjectConsts
    {
        public const TObjectId eSheetSymbol_Object = TObjectId.eSheetSymbol;
        public const TObjectId eCompile_Mask = TObjectId.eCompileMask;
        public const TObjectId eSignalHarness_Object = TObjectId.eSignalHarness;
        public const TObjectId eCrossSheetConnector_Object = TObjectId.eCrossSheetConnector;
        public const TObjectId eParameter_Object = TObjectId.eParameter;
        public const TObjectId eSheetEntry_Object = TObjectId.eSheetEntry;
    }
}
