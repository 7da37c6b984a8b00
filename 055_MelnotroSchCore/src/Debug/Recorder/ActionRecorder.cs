/*
 * When editor recording is enabled, writes the schematic's data as a .schdoc file into a directory
 * derived from the schematic's file path with its extension changed.
 */
using System.IO;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.DesignUtils;
using RT_SchDataModel;

namespace Melnotro.Sch.Core.Debug.Recorder
{
    public static class ActionRecorder
    {
        public static void Record(string actionInfo, string actionInfoMultiple, SchematicData schematic)
        {
            // The two recording flags are independent, so with both on the same data is written
            // twice, once under each name. The action text becomes the file name, and
            // CreateDirectory does nothing when the directory already exists.
            if (DebugAdapter.Instance.EditorRecording)
            {
                var directory = Path.ChangeExtension(schematic.GetFilePath(), "");
                Directory.CreateDirectory(directory);

                var path = Path.Combine(directory, actionInfo) + ".schdoc";
                SchDataModelAccess.WriteSchDoc(path, schematic.SchData, TSerializerType.Schematic, TFileFormatVersion.Version7);
            }

            if (DebugAdapter.Instance.EditorRecordingMultiple)
            {
                var directory = Path.ChangeExtension(schematic.GetFilePath(), "");
                Directory.CreateDirectory(directory);

                var path = Path.Combine(directory, actionInfoMultiple) + ".schdoc";
                SchDataModelAccess.WriteSchDoc(path, schematic.SchData, TSerializerType.Schematic, TFileFormatVersion.Version7);
            }
        }
    }
}
