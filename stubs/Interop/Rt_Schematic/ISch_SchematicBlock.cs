// Stand-in for the host's interop interface Rt_Schematic.ISch_SchematicBlock.
namespace Rt_Schematic
{
    public interface ISch_SchematicBlock : ISch_ParametrizedGroup
    {
        void SetState_DesignItemId(string value);
        void SetState_Orientation(TRotationBy90 value);
        void SetState_LineWidth(TSize value);
        void SetState_LineStyle(TLineStyle value);
        void SetState_IsSolid(bool value);
        void SetState_Transparent(bool value);
        void SetState_DesignatorLocked(bool value);
        string GetState_BlockDescription();
        void SetState_BlockDescription(string value);
        string GetState_BlockItemGUID();
        void SetState_BlockItemGUID(string value);
        string GetState_BlockItemRevisionGUID();
        void SetState_BlockItemRevisionGUID(string value);
        string GetState_BlockVaultGUID();
        void SetState_BlockVaultGUID(string value);
        string GetState_DesignItemId();
        bool GetState_DesignatorLocked();
        bool GetState_IsSolid();
        TLineStyle GetState_LineStyle();
        TSize GetState_LineWidth();
        TRotationBy90 GetState_Orientation();
        string GetState_PcbSnippetItemGUID();
        string GetState_PcbSnippetItemRevisionGUID();
        ISch_BasicContainer GetState_SchBasicContainer();
        ISch_Parameter GetState_SchDesignator();
        string GetState_SchSnippetItemGUID();
        string GetState_SchSnippetItemRevisionGUID();
        string GetState_SourceLibraryName();
        bool GetState_Transparent();
    }
}
