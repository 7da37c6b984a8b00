/*
 * Writes a schematic sheet in the version 5 layout, choosing a header that matches the serializer
 * type. It also adds reuse block data when the sheet has any. Reuse block info not marked
 * dissolved is packed into a binary blob in memory, wrapped in an embedded object and written into
 * its own named stream. When no undissolved info remains, nothing extra is written.
 */
using Melnotro.Sch.DataModel.Iterator;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.DataModel.ImportExport.EventHandlers;
using RT_SchDataModel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Melnotro.Sch.DataModel.ImportExport
{
    public class SchDataExporterSheetV5 : SchDataExporterDocumentV5
    {
        /// <summary>
        /// Null when the document passed in is not a sheet.
        /// </summary>
        private ISchDataSheet Sheet { get; }

        public SchDataExporterSheetV5(ISchDataDocument document, string fileName,
            ISchDataSerializer serializer, IDataModelEventHandler eventHandler)
            : base(document, fileName, serializer, eventHandler)
        {
            Sheet = document as ISchDataSheet;
        }

        /// <summary>
        /// Serializer types without a case here throw, so no header is produced for them.
        /// </summary>
        protected override string GetHeader()
        {
            switch (Serializer.GetSerializerType())
            {
                case TSerializerType.cBinary:
                    return "Cylelor for Windows - Schematic Capture Binary File Version 5.0";
                case TSerializerType.cAscii:
                    return "Cylelor for Windows - Schematic Capture Ascii File Version 5.0";
                case TSerializerType.cJson:
                    return "Melnotro Designer - Schematic Capture Json File Version 5.0";
                default:
                    throw new ApplicationException($"Serializer type {Serializer.GetSerializerType()} is not supported");
            }
        }

        /// <summary>
        /// Dissolved blocks are dropped first; if none remain, no ReuseBlocks stream is started at
        /// all.
        /// </summary>
        protected override void PrepareAndWriteReuseBlockInfoList()
        {
            var undissolvedInfo = Sheet.GetReuseBlockInfoList().Where(info => !info.IsDissolved).ToList();
            if (undissolvedInfo.Count == 0)
                return;
            // ASCII encoding turns characters outside its range into '?'.
            var dataObject = PrepareReuseBlocksData(undissolvedInfo, Encoding.ASCII);
            WriteReuseBlocksData(dataObject);
        }

        /// <summary>
        /// Layout: an int 1, the block count, then for each block seven length-prefixed strings,
        /// its part count and two strings per part. The ints come from BitConverter, so they use
        /// the machine's byte order.
        /// </summary>
        private SchDataEmbeddedObject PrepareReuseBlocksData(List<ISchDataReuseBlockInfo> infoList, Encoding encoding)
        {
            SchDataEmbeddedObject dataObject = new SchDataEmbeddedObject();
            using (MemoryStream memoryStream = new MemoryStream())
            {
                WriteInt(memoryStream, 1);
                WriteInt(memoryStream, infoList.Count);
                void WriteInt(MemoryStream stream, int data)
                {
                    byte[] dataArray = BitConverter.GetBytes(data);
                    stream.Write(dataArray, 0, dataArray.Length);
                }
                // The length prefix is the encoded byte count, not the character count; for
                // example "B1" in ASCII becomes a 4-byte 2 followed by 2 bytes.
                void WriteString(MemoryStream stream, Encoding dataEncoding, string data)
                {
                    byte[] dataArray = dataEncoding.GetBytes(data);
                    byte[] lengthArray = BitConverter.GetBytes(dataArray.Length);
                    stream.Write(lengthArray, 0, lengthArray.Length);
                    stream.Write(dataArray, 0, dataArray.Length);
                }
                foreach (ISchDataReuseBlockInfo info in infoList)
                {
                    WriteString(memoryStream, encoding, info.GetId());

                    WriteString(memoryStream, encoding, info.GetBlockVaultGuid());
                    WriteString(memoryStream, encoding, info.GetBlockItemGuid());
                    WriteString(memoryStream, encoding, info.GetBlockItemRevisionGuid());

                    WriteString(memoryStream, encoding, info.GetSchSnippetVaultGuid());
                    WriteString(memoryStream, encoding, info.GetSchSnippetItemGuid());
                    WriteString(memoryStream, encoding, info.GetSchSnippetItemRevisionGuid());

                    List<ISchDataReuseBlockPartInfo> partInfos = info.GetPartInfoList();
                    WriteInt(memoryStream, partInfos.Count);
                    foreach (ISchDataReuseBlockPartInfo partInfo in partInfos)
                    {
                        WriteString(memoryStream, encoding, partInfo.GetUniqueId());
                        WriteString(memoryStream, encoding, partInfo.GetUniqueIdInReuseBlock());
                    }
                }
                // Data and name are set while the stream is still open; ToArray copies out every
                // byte written.
                dataObject.SetData(memoryStream.ToArray());
                dataObject.SetName("ReuseBlocks");
            }
            return dataObject;
        }

        private void WriteReuseBlocksData(SchDataEmbeddedObject dataObject)
        {
            // The blob gets its own stream, framed by a header record and a binary instruction,
            // and closed with a zero record before EndStream.
            Serializer.StartStream(String.Empty, "ReuseBlocks");
            Serializer.Export_Instruction(0, "RECORD");
            Serializer.Export_String("ReuseBlocks", "HEADER");
            Serializer.Export_Instruction(208, "BINARY");
            dataObject.ExportToFile(Serializer);
            Serializer.Export_Instruction(0, "RECORD");
            Serializer.EndStream();
        }
    }
}
