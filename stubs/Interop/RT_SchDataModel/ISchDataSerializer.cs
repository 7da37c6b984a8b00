// Stand-in for the host's interop interface RT_SchDataModel.ISchDataSerializer: keyed values written to and read from the records of a document's streams.
using Rt_Schematic;

namespace RT_SchDataModel
{
    public interface ISchDataSerializer
    {
        TSerializerType GetSerializerType();
        void StartStream(string sectionName, string streamName);
        void EndStream();
        bool StreamExists(string sectionName, string streamName);
        bool GetBreakLongLines();
        void SetBreakLongLines(bool value);
        void SetUseMBCS(bool value);
        bool GetIsBOC();
        void SetIsBOC(bool value);
        string ExportToSingleString();
        void DoFinalize();

        void Export_Instruction(byte value, string name);
        bool Import_Instruction(ref byte value, string name);
        void Export_InstructionEx(int value, string name);
        bool Import_InstructionEx(ref int value, string name);
        void Export_Boolean(bool value, string name);
        bool Import_Boolean(ref bool value, string name);
        bool Import_Boolean_WithDefault(ref bool value, string name, bool defaultValue);
        void Export_Byte(byte value, string name);
        bool Import_Byte(ref byte value, string name);
        void Export_ShortInt(int value, string name);
        bool Import_ShortInt(ref int value, string name);
        void Export_LongInt(int value, string name);
        bool Import_LongInt(ref int value, string name);
        void Export_Coord(int value, string name);
        bool Import_Coord(ref int value, string name);
        void ExportDistanceFromTop(int value, string name);
        bool ImportDistanceFromTop(ref int value, string name);
        void Export_Color(uint value, string name);
        bool Import_Color(ref uint value, string name);
        void Export_FontID(int value, string name);
        bool Import_FontID(ref int value, string name);
        void Export_String(string value, string name);
        bool Import_String(ref string value, string name);
        void Export_DynamicString(string value, string name);
        bool Import_DynamicString(ref string value, string name);
        void Export_ASCIIOnlyString(string value, string name);
        bool Import_ASCIIOnlyString(ref string value, string name);
        void Export_ASCIIOnlyLongInt(int value, string name);
        bool Import_ASCIIOnlyLongInt(ref int value, string name);
        void Export_ASCIIOnlyByte(byte value, string name);
        bool Import_ASCIIOnlyByte(ref byte value, string name);
        void Export_Size(TSize value, string name);
        bool Import_Size(ref TSize value, string name);
        void Export_RotationBy90(TRotationBy90 value, string name);
        bool Import_RotationBy90(ref TRotationBy90 value, string name);
        void Export_LeftRightSide(TLeftRightSide value, string name);
        bool Import_LeftRightSide(ref TLeftRightSide value, string name);
        void Export_SheetOrientation(TSheetOrientation value, string name);
        bool Import_SheetOrientation(ref TSheetOrientation value, string name);
        void Export_SheetDocumentBorderStyle(TSheetDocumentBorderStyle value, string name);
        bool Import_SheetDocumentBorderStyle(ref TSheetDocumentBorderStyle value, string name);
        void Export_HarnessLayoutConnectionPointStyle(THarnessLayoutConnectionPointStyle value, string name);
        bool Import_HarnessLayoutConnectionPointStyle(ref THarnessLayoutConnectionPointStyle value, string name);
        bool Import_DisplayUnit(ref TUnit value, string name, TUnit defaultValue);
        bool Import_ReferenceZoneStyle(ref TSheetReferenceZoneStyle value, string name, TSheetReferenceZoneStyle defaultValue);
    }
}
