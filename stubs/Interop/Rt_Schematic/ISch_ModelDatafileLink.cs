// Stand-in for the host's interop interface Rt_Schematic.ISch_ModelDatafileLink.
using RT_Library;
namespace Rt_Schematic
{
    public interface ISch_ModelDatafileLink
    {
        string GetState_EntityName();
        string GetState_FileKind();
        string GetState_Location();
        string GetState_LibraryIdentifier();
        TLibIdentifierKind GetState_LibIdentifierKind();
        void SetState_EntityName(string argValue);
        void SetState_FileKind(string argValue);
        void SetState_Location(string argValue);
    }
}
